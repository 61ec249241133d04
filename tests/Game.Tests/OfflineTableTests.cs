/*
 * Plays the offline Hold'em prototype through its UI: Start loads the seat-count scene, clicks a
 * size and runs the host in fixed 1/20 s steps until the table shows, then each test clicks bar
 * buttons and polls widgets by hierarchy path. Private fields of Prototype and PlayerCommandUI are
 * read by reflection, so the tests can follow the current hand and whose turn it is.
 * OfflineTableRulesTests works without a scene, building Holdem.Table, Pot, Player and AIPlayer
 * directly with stacked decks, so that blinds, raises, showdowns and AI choices come out the same
 * on every run.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Holdem;
using Player;
using UnityEngine;
using UnityEngine.UI;
using UnityHost;
using Xunit;
using State = PlayerCommandUI.State;

/// <summary>The offline table's jobs, each from the seat-count choice, through player's builders in fixed-step frames.</summary>
[Collection("program")]
public class OfflineTableTests : IDisposable
{
    /// <summary>
    /// Path prefixes: the table root, the action bar holding Btn_01..Btn_03, and my own seat's
    /// info.
    /// </summary>
    const string Table = "Porker_in/", Bar = "Porker_in/Down_UI/bg_btn/", Me = "Porker_in/uiRoot/MyInfo/Main/";
    /// <summary>
    /// Used to read the private fields pokerTable, state and reservedCommand.
    /// </summary>
    const BindingFlags Private = BindingFlags.Instance | BindingFlags.NonPublic;

    /// <summary>
    /// xUnit builds a new instance for each test and disposes it afterward, so each test's scene is
    /// torn down.
    /// </summary>
    public void Dispose() => Host.TearDown();

    static void Start(string seats = "4")
    {
        // Tearing down first lets one test call Start several times, as the seat-count test does
        // for 4, 5 and 9.
        Host.TearDown();
        OfflineScenes.Register();
        Host.UseFixedStep(1f / 20);
        Host.LoadScene(OfflineScenes.Start);
        // One frame runs before the click, so the start scene's buttons exist.
        Host.Frame();
        Click("StartProto/root/Btn_" + seats);
        // Up to 2 seconds for the table scene to load and my seat to show.
        Assert.True(Host.RunUntil(() => Host.ActiveScene == "Porker_in" && Active(Me + "Info/Player"), 2));
    }

    /// <summary>
    /// Asserting here makes a missing path fail with the path in the message.
    /// </summary>
    static void Click(string path) => Assert.True(Host.Click(path), "nothing to click at " + path);
    /// <summary>
    /// A path that Find does not resolve fails the pattern, so it counts as inactive.
    /// </summary>
    static bool Active(string path) => Host.Find(path) is GameObject go && go.activeInHierarchy;
    /// <summary>
    /// The 600-second default leaves room for whole hands to be played out.
    /// </summary>
    static bool Until(Func<bool> done, float seconds = 600) => Host.RunUntil(done, seconds);
    static string Text(string path) => Host.Find(path).GetComponent<Text>().text;
    static string Sprite(GameObject go) => go.GetComponent<Image>().sprite?.name;
    /// <summary>
    /// Read on every access; a new hand puts a new Table in pokerTable, so the tests compare
    /// references to see that a hand has started.
    /// </summary>
    static Holdem.Table Game => (Holdem.Table)typeof(Prototype).GetField("pokerTable", Private).GetValue(Host.Find(Table).GetComponent<Prototype>());
    static PlayerCommandUI Command => Host.Find(Bar).GetComponent<PlayerCommandUI>();
    static State Now => (State)typeof(PlayerCommandUI).GetField("state", Private).GetValue(Command);
    /// <summary>
    /// My turn covers both states, whether or not there is a bet to face.
    /// </summary>
    static bool MyTurn => Now == State.MyTurnBet || Now == State.MyTurnNoBet;
    /// <summary>
    /// True while a command chosen out of turn is waiting for my turn.
    /// </summary>
    static bool Reserved => (PlayerCommandUI.ReservedCommand)typeof(PlayerCommandUI).GetField("reservedCommand", Private).GetValue(Command) != PlayerCommandUI.ReservedCommand.None;
    /// <summary>
    /// The first action tag image active under the seat's popup, or null when none is shown.
    /// </summary>
    static string Tag(string seat) => new[] { "fold", "check", "call", "bet", "raise", "allin" }.FirstOrDefault(t => Active(seat + "Popup/im/" + t));

    [Fact]
    public void TheChosenSizeSeatsTheUserAndTheAIPlayers_TheRestInvite()
    {
        foreach (int seats in new[] { 4, 5, 9 })
        {
            Start(seats.ToString());
            Assert.Equal(seats, Game.getPlayers().Count);
            Assert.Equal("Alvinix", Text(Me + "Info/im_Player_info/Player_Name"));
            for (int i = 1; i < 9; i++)
            {
                // Seat 0 is me; PlayerInfo1..8 show Main when occupied and invitefriend otherwise,
                // e.g. with 5 seats PlayerInfo1..4 are seated and 5..8 invite.
                Assert.Equal(i < seats, Active(Table + "uiRoot/PlayerInfo" + i + "/Main"));
                Assert.Equal(i >= seats, Active(Table + "uiRoot/PlayerInfo" + i + "/invitefriend"));
            }
        }
    }

    [Fact]
    public void RaiseThroughThePanelThenCall_AIActs_StreetsToTheShowdown_ANewHandFollows_FoldThenPlayOn()
    {
        Start();
        bool raised = false, aiActed = false;
        Assert.True(Until(() =>
        {
            // Any of seats 1..3 showing an action tag counts as the AI having acted.
            aiActed |= Enumerable.Range(1, 3).Any(i => Tag(Table + "uiRoot/PlayerInfo" + i + "/Main/") != null);
            if (MyTurn && !raised)
            {
                // The first Btn_03 opens the raise panel; Plus must raise the amount above the
                // shown minimum; the second Btn_03 commits it and closes the panel.
                Click(Bar + "Btn_03");
                Assert.True(Active(Table + "Down_UI/bg_raise"));
                string least = Text(Table + "Down_UI/bg_raise/Raise_Money");
                Click(Table + "Down_UI/bg_raise/Plus");
                Assert.NotEqual(least, Text(Table + "Down_UI/bg_raise/Raise_Money"));
                Click(Bar + "Btn_03");
                Assert.Contains(Tag(Me), new[] { "raise", "bet", "allin" });
                Assert.False(Active(Table + "Down_UI/bg_raise"));
                raised = true;
            }
            else if (MyTurn) Click(Bar + "Btn_02");
            return Active(Table + "Board/Result");
        }), "a showdown");
        Assert.True(raised && aiActed);

        // The board's five cards stay up; the winner is named with the hand.
        var board = Game.getCommunityCards();
        Assert.Equal(5, board.Count());
        // Active children of Instances show the board in deal order, and their sprites must match
        // the cards' file names.
        var shown = Host.Find(Me + "Instances").transform.Cast<Transform>().Where(t => t.gameObject.activeSelf).Select(t => Sprite(t.gameObject));
        Assert.Equal(Enumerable.Range(0, 5).Select(i => board[i].GetFileName()), shown);
        // Seats 0..3 whose Winner mark is shown; at least one must head the "wins $" text and hold
        // the hand that is named.
        var winners = Enumerable.Range(0, 4).Where(i => Active((i == 0 ? Me : Table + "uiRoot/PlayerInfo" + i + "/Main/") + "Showdown/Winner")).Select(i => Game[i]);
        string made = Text(Table + "Down_UI/Bg_Minipop/Three of a kind");
        Assert.Contains(winners, p => Text(Table + "Down_UI/Bg_Minipop/Username wins").StartsWith(p.Name + " wins $")
            && HandCombination.getBestHand(new Hand(p.getHand())).ToString() == made);
        Assert.Equal(made, Text(Table + "Board/Result/result"));

        var old = Game;
        // A new Table with the pot at $1,500 means the next hand has posted its blinds (500 +
        // 1000), within 8 seconds.
        Assert.True(Until(() => Game != old && Text(Table + "Board/pot") == "$1,500", 8), "a new hand");
        Assert.True(Until(() => MyTurn));
        Click(Bar + "Btn_01");
        Assert.Equal("fold", Tag(Me));
        old = Game;
        // After my fold the hand goes on without me, so this waits for the next hand's turn.
        Assert.True(Until(() => Game != old && MyTurn), "my turn in the hand after the fold");
        Click(Bar + "Btn_02");
        Assert.Contains(Tag(Me), new[] { "call", "check" });
    }

    [Fact]
    public void AnActionReservedWhileTheAIActs_IsDoneOnMyTurn()
    {
        Start();
        bool came = false;
        Assert.True(Until(() =>
        {
            // Reaching my turn with a command still reserved marks the reservation as having come
            // due.
            if (MyTurn && Reserved) came = true;
            else if (MyTurn) Click(Bar + "Btn_02");
            else if ((Now == State.WaitBet || Now == State.WaitNoBet) && !Reserved)
            {
                // Clicking Btn_03 while the AI acts reserves the command, and its highlight must
                // show.
                Click(Bar + "Btn_03");
                Assert.True(Active(Bar + "Btn_03/btn_high_s"));
            }
            // Next is awaited after the reservation came due, so the reserved action has been
            // carried out.
            return came && Now == State.Next;
        }), "the reserved call any");
        Assert.Contains(Tag(Me), new[] { "call", "check", "allin" });
        Click(Bar + "Btn_01");
        Click(Bar + "Btn_03");
        // The clicks after my action must raise no exception in the host.
        Assert.Empty(Host.Exceptions);
    }

    [Fact]
    public void AnEmoticonPlaysOnMySeatThenHides()
    {
        Start();
        Click(Table + "Down_UI/Bg_Minipop/Ic_emoticon");
        Assert.True(Active(Table + "Down_UI/bg_minipop_emoticon"));
        Click(Table + "Down_UI/bg_minipop_emoticon/Item1");
        Assert.False(Active(Table + "Down_UI/bg_minipop_emoticon"));
        var emo = Host.Find("Porker_in/uiRoot/MyInfo/Emo/Image");
        Assert.True(emo.activeInHierarchy);
        Assert.Equal("FINAL_smile00", Sprite(emo));
        // After half a second the sprite must have changed, so the emoticon animates before it
        // hides within 2 seconds.
        Host.Run(0.5f);
        Assert.NotEqual("FINAL_smile00", Sprite(emo));
        Assert.True(Until(() => !emo.activeInHierarchy, 2));
    }

    [Fact]
    public void TheChatPanelOpensAndCloses()
    {
        Start();
        Click(Table + "Down_UI/Bg_Minipop/Chat");
        Assert.True(Active(Table + "Down_UI/bg_minipop_chat"));
        Click(Table + "Down_UI/bg_minipop_chat/bg_minipop_title/Close");
        Assert.False(Active(Table + "Down_UI/bg_minipop_chat"));
    }

    [Fact]
    public void TheGaugeShowsMyHandsKind_OnTheDealAndOnTheFlop()
    {
        Start();
        string[] names = { "High Card", "One Pair", "Two Pair", "Triple", "Straight", "Flush", "Full House", "Poker", "Flush", "Flush" };
        // Both arrays are indexed by hand kind minus one, with the fill stepping by 1/8; a pair
        // (kind 2) gives "One Pair" and 0.25, and kinds 9 and 10 show "Flush" at 0.75.
        float[] fill = { 0.125f, 0.25f, 0.375f, 0.5f, 0.625f, 0.75f, 0.875f, 1f, 0.75f, 0.75f };
        const string Strength = Table + "Down_UI/Hand Strength/";
        Func<int, bool> shows = cards =>
        {
            var hand = Game[0].getHand();
            // False until my hand holds the expected number of cards (2 on the deal, 5 with the
            // flop) and the label is filled in; the fill is compared exactly.
            if (hand.Count() != cards || Text(Strength + "Text") == "") return false;
            int kind = hand.getValue()[0] - 1;
            return Text(Strength + "Text") == names[kind] && Host.Find(Strength + "Strength_Gauge/Gauge Back/Gauge").GetComponent<Image>().fillAmount == fill[kind];
        };
        Assert.True(Until(() => shows(2), 10), "the gauge on the deal");
        Assert.True(Until(() =>
        {
            // Calling or checking on my turns carries the hand to the flop.
            if (MyTurn) Click(Bar + "Btn_02");
            return shows(5);
        }), "the gauge on the flop");
    }
}

/// <summary>The rules the offline table rests on: hand ranking, blinds and turns, the minimum raise, the pot, the AI's choices.</summary>
public class OfflineTableRulesTests
{
    /// <summary>
    /// Ranks map to 2..14 and suits to their index in "cdhs", e.g. "Kd" gives rank 13 and SUIT 1.
    /// </summary>
    static CardOrigin Card(string c) => new CardOrigin("23456789TJQKA".IndexOf(c[0]) + 2, (SUIT)"cdhs".IndexOf(c[1]));

    static Hand Cards(string cards)
    {
        var hand = new Hand();
        foreach (string c in cards.Split(' ')) hand.Add(Card(c));
        return hand;
    }

    /// <summary>A table with the hole cards given by seat ("As Kd") and the deck stacked with the board; the hole cards dealt.</summary>
    static Holdem.Table Deal(PlayerList players, string board, params string[] holes)
    {
        var table = new Holdem.Table(players);
        table.startNextMatch();
        int n = players.Count, sb = table.getSmallBlindPosition();
        var deck = new List<CardOrigin>();
        // The deck is laid out seat by seat from the small blind, first cards, then second cards,
        // then the board; with 3 seats and sb = 1 it runs holes[1][0], holes[2][0], holes[0][0],
        // holes[1][1], holes[2][1], holes[0][1].
        for (int round = 0; round < 2; round++)
            for (int k = 0; k < n; k++) deck.Add(Card(holes[(sb + k) % n].Split(' ')[round]));
        deck.AddRange(board.Split(' ').Select(Card));
        // This replaces the deck that startNextMatch set up, before any card is dealt.
        table.deck = deck;
        table.DealHoleCards();
        return table;
    }

    static PlayerList Seats(params int[] buyIns)
    {
        var players = new PlayerList();
        // Names come from the count before the add: P0, P1 and so on.
        foreach (int b in buyIns) players.Add(new Holdem.Player("P" + players.Count, b));
        return players;
    }

    static void DealBoard(Holdem.Table t) { t.DealFlop(); t.DealTurn(); t.DealRiver(); }

    [Fact]
    public void HandsRankByKindThenKickers_EqualRanksTie_TheBestFiveLeadWithTheCardsThatMakeIt()
    {
        var kinds = new[] { "Ah Kd 9c 7s 4h 3d 2c", "8h 8d Ac Ks 4h 3d 2c", "8h 8d 4c 4s Ah 3d 2c", "8h 8d 8c Ks 4h 3d 2c",
            "Ah 2d 3c 4s 5h Kd Kc", "Ah Kh 2h 7h 9h 9d 9c", "Kh Kd Kc 4s 4h 4d 2c", "9h 9d 9c 9s 4h 3d 2c", "9h 8h 7h 6h 5h Ah Ad", "As Ks Qs Js Ts 9s 2d" };
        var names = new[] { "High card", "Pair", "Two pair", "Three of a kind", "Straight", "Flush", "Full house", "Four of a kind", "Straight flush", "Royal flush" };
        for (int i = 0; i < kinds.Length; i++)
        {
            Hand best = HandCombination.getBestHand(Cards(kinds[i]));
            Assert.Equal(names[i], best.ToString());
            // Kind i takes value i + 1, and the best hand always holds five cards.
            Assert.Equal(i + 1, best.getValue()[0]);
            Assert.Equal(5, best.Count());
        }
        // A pair of kings with an ace outranks one with a queen on the second value, and suits do
        // not change it.
        Assert.True(Cards("Kh Kd Ac 7s 4h").getValue()[1] > Cards("Kc Ks Qc 7d 4d").getValue()[1]);
        Assert.Equal(Cards("Kh Kd Ac 7s 4h").getValue()[1], Cards("Kc Ks Ad 7d 4d").getValue()[1]);
        // The pair of eights leads, then the kickers A, K, 4 from high to low.
        Assert.Equal("8h 8d Ac Ks 4h", HandCombination.getBestHand(Cards("Ac 8h 4h 3d 8d 2c Ks")).getCardString(true));
    }

    [Fact]
    public void BlindsSitLeftOfTheDealer_TurnsSkipFoldedSeats_ThePreflopRoundEndsOnTheBigBlindsOption()
    {
        var t = new Holdem.Table(Seats(50000, 50000, 50000, 50000));
        t.startNextMatch();
        int d = t.getDealerPosition(), sb = (d + 1) % 4, bb = (d + 2) % 4, utg = (d + 3) % 4;
        Assert.Equal(sb, t.getSmallBlindPosition());
        Assert.Equal(bb, t.getBigBlindPosition());
        // The indexer wraps around, so utg + 4 is the same seat.
        Assert.Same(t[utg], t[utg + 4]);
        t.PaySmallBlind();
        t.PayBigBlind();
        Assert.Equal(49500, t[sb].ChipStack);
        Assert.Equal(49000, t[bb].ChipStack);
        // The blinds are 500 and 1000: 50000 - 500 = 49500, 50000 - 1000 = 49000, pot 1500.
        Assert.Equal(1500, t.getPot().Amount);

        var pot = t.getPot();
        Assert.True(t.beginNextTurn());
        Assert.Equal(utg, t.incrementIndex(bb));
        t[utg].Call(pot);
        t[d].Fold(pot);
        // With the dealer folded, the turn after utg skips to the small blind.
        Assert.Equal(sb, t.incrementIndex(utg));
        t[sb].Call(pot);
        Assert.True(t.beginNextTurn()); // the big blind has its option
        t[bb].Check(pot);
        Assert.False(t.beginNextTurn());
        // Three seats have put in 1000 each in this round; the folded dealer added nothing.
        Assert.Equal(3000, pot.PotAmountInCycle);
        Assert.Equal(0, t[bb].getAmountToCall(pot));
    }

    [Fact]
    public void ABetOrRaiseIsAtLeastTheBigBlindOrTheLastRaise_MoreThanTheStackIsAllIn()
    {
        var t = new Holdem.Table(Seats(50000, 50000, 4000));
        t.startNextMatch();
        var pot = t.getPot();
        // The minimum raise starts at the big blind.
        Assert.Equal(1000, pot.MinimumRaise);
        t[0].Bet(300, pot, 2);                      // below the big blind: a bet of 1000
        Assert.Equal(1000, t[0].AmountInPot);
        t[1].Raise(2500, pot, 0);                   // call 1000, raise 2500
        Assert.Equal(3500, t[1].AmountInPot);
        Assert.Equal(2500, pot.MinimumRaise);
        Assert.Equal("raise", t[1].LastAction);
        t[2].Raise(2500, pot, 1);                   // 4000 is all it has
        Assert.Equal("allin", t[2].LastAction);
        Assert.Equal(4000, t[2].AmountInPot);
        // Its 4000 tops 3500 by only 500, less than the minimum raise, so the minimum stays 2500.
        Assert.Equal(2500, pot.MinimumRaise);
        t[0].Raise(2000, pot, 2);                   // call 3000, and the raise is taken as 2500
        Assert.Equal(6500, t[0].AmountInPot);
        // 6500 + 3500 + 4000 = 14000 in the pot.
        Assert.Equal(6500 + 3500 + 4000, pot.Amount);
    }

    [Fact]
    public void TheShowdownPaysTheBestHand_SplitsTies_AShortAllInWinsOnlyWhatItMatched()
    {
        // The board plays a straight for all: the pot is split.
        var t = Deal(Seats(10000, 10000, 10000), "5c 6d 7h 8s 9c", "2c 2d", "3c 3d", "Kh Qh");
        t.PaySmallBlind();
        t.PayBigBlind();
        foreach (var p in t) p.Call(t.getPot());
        DealBoard(t);
        var won = t.ShowDown().ToList();
        Assert.Equal(3, won.Count);
        // ShowDown returns the winners' seat indices; each of the three gets back its 10000 and
        // the pot is emptied.
        Assert.All(won, i => Assert.Equal(10000, t[i].ChipStack));
        Assert.Equal(0, t.getPot().Amount);

        // The short stack's aces take the main pot (3 x 2000); the kings take the rest.
        t = Deal(Seats(2000, 10000, 10000), "Jd 7c 5h 3s 2d", "As Ah", "Ks Kh", "Qs Qh");
        var pot = t.getPot();
        t[0].Bet(2000, pot, 0);
        // The second seat calls 2000 and raises 3000, putting in 5000; the third calls all 5000.
        t[1].Raise(3000, pot, 1);
        t[2].Call(pot);
        Assert.Equal("allin", t[0].LastAction);
        DealBoard(t);
        Assert.Equal(new[] { 0, 1 }, t.ShowDown().OrderBy(i => i));
        Assert.Equal(6000, t[0].ChipStack);
        // 10000 - 5000 + 6000 (the side pot, 2 x 3000) = 11000; PrevChipStack shows the 6000 won.
        Assert.Equal(5000 + 6000, t[1].ChipStack);
        Assert.Equal(6000, t[1].ChipStack - t[1].PrevChipStack);
        Assert.Equal(5000, t[2].ChipStack);
    }

    [Fact]
    public void EachAIKindChoosesByItsStyle_OnAKnownHand()
    {
        // styles 0 bluffer, 1 tight, 2 aggressive, heads-up on the river
        var checkedTo = new[] { "bet", "check", "check" };     // 7-high: only the bluffer bets
        var facingABet = new[] { "call", "fold", "raise" };    // a small pair facing a pot-sized bet (57% to win)
        for (int style = 0; style < 3; style++)
        {
            // Seat 0 holds aces against the AI, so only the AI's style changes between rounds.
            var players = new PlayerList { new Holdem.Player("me", 50000), new AIPlayer(50000, 0, style) };
            var t = Deal(players, "Ks 9d 5c 3h 4s", "Ac Ad", "7h 2c");
            DealBoard(t);
            var ai = (AIPlayer)t[1];
            ai.MakeADecision(t.getPot(), 0);
            Assert.Equal(checkedTo[style], ai.LastAction);

            t = Deal(new PlayerList { new Holdem.Player("me", 50000), new AIPlayer(50000, 0, style) }, "Qs 8d 6c 4h 2s", "Ac Ad", "5s 5h");
            DealBoard(t);
            ai = (AIPlayer)t[1];
            t[0].Bet(2000, t.getPot(), 1);
            ai.MakeADecision(t.getPot(), 0);
            Assert.Equal(facingABet[style], ai.LastAction);
        }
    }
}
