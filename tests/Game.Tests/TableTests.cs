/*
 * Drives the game client end to end through screen paths and checks it against the server model
 * that ProgramRun hosts. Each test starts a run, clicks UI objects by their hierarchy path, and
 * polls with run.Until until the server's table state and the shown UI agree. The helpers build on
 * each other: OpenBuyIn leads to Sit, and Sit leads to SitForAQuietHand, while
 * BustWithAutoRebuyOff builds on OpenBuyIn. Server.Between rigs the next hand's hole cards and
 * board before that hand is dealt. Start shortens the server's timings, and single tests retune
 * BotSeconds, DealSeconds or ShowdownSeconds mid-run to slow or freeze the action. The class
 * belongs to the "program" xunit collection, so its tests run one at a time and share static state
 * such as GameData and DataManager.instance.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using CYDARIA.Packet;
using GameServer;
using HoldemHand;
using UnityEngine;
using UnityHost;
using Xunit;
using static ProgramRun;

/// <summary>The cash table's jobs, each from the program's start against the stand-in server's bots.</summary>
[Collection("program")]
public class TableTests
{
    /// <summary>
    /// Select and BuyIn end in a slash so a control name can be appended directly, as in BuyIn +
    /// "_btnBuyIn".
    /// </summary>
    const string Pop = "Ui/_rootPop/", Select = Pop + "HOLDEM_TABLE_SELECT(Root)/", BuyIn = Pop + "HOLDEM_TABLE_BUYIN(Root)/", Bar = "ActionBar/Buttons/";

    /// <summary>
    /// Slot 0 on screen is always the user; the other slots hold server seats rotated by the user's
    /// seat number (see SeatsAreTurnedSoTheUserSitsInSlotZero).
    /// </summary>
    internal static string Slot(int slot) => "TableManager/_playerListParent/Player" + slot + "/Main/";

    /// <summary>A program run whose server's bots and streets move fast; the user's turn lasts turnSeconds.</summary>
    internal static ProgramRun Start(float turnSeconds = 60)
    {
        var run = new ProgramRun();
        run.Server.BotSeconds = 0.05f;
        run.Server.DealSeconds = 0.05f;
        run.Server.ShowdownSeconds = 0.5f;
        // The user's turn defaults to 60 seconds so it does not run out while a test reads the
        // screen; ThreeTimedOutFoldsTakeTheUserToTheLobby passes 1 to force timeouts.
        run.Server.TurnSeconds = turnSeconds;
        return run;
    }

    /// <summary>
    /// Asks every table for the user's seat and treats a value below zero as not seated, so null
    /// means the user sits nowhere.
    /// </summary>
    internal static Table TableOf(ProgramRun run) => run.Server.Tables.FirstOrDefault(t => t.SeatOf(run.Me) >= 0);
    /// <summary>
    /// The null-conditional makes this null when the user has no table; TableOf is evaluated a
    /// second time only when the first call found one.
    /// </summary>
    internal static Seat MySeat(ProgramRun run) => TableOf(run)?.Seats[TableOf(run).SeatOf(run.Me)];

    /// <summary>Signs in, opens the stakes window at the lowest level and the buy-in window.</summary>
    static void OpenBuyIn(ProgramRun run, int level = 0, bool signIn = true)
    {
        if (signIn) run.SignIn();
        Click("UiLobby/_btnTableSelect");
        // The stakes text appearing is the sign that the select window has opened and will take
        // clicks.
        Assert.True(run.Until(() => Host.Screen().Any(l => l.StartsWith(Select + "_textStakes: "))), "stakes");
        // Thirteen decrements push the selection down to level 0 from wherever it opened, relying
        // on the level stopping at its lowest bound, so the increments that follow count levels up
        // from 0.
        for (int i = 0; i < 13; i++) Click(Select + "_btnDecre");
        for (int i = 0; i < level; i++) Click(Select + "_btnIncre");
        Click(Select + "_btnPlay");
        Assert.True(run.Until(() => Active(BuyIn + "_btnBuyIn")), "buy-in");
    }

    internal static Seat Sit(ProgramRun run, int level = 0, bool signIn = true)
    {
        OpenBuyIn(run, level, signIn);
        Click(BuyIn + "_btnBuyIn");
        // Waits for both sides: the server seat has chips, and slot 0 shows exactly that amount as
        // MoneyFormatter prints it, so the UI has caught up before the test goes on.
        Assert.True(run.Until(() => MySeat(run) is Seat s && s.Chip > 0 && Shows(Slot(0) + "Infor/_userObject/_textMoney: " + MoneyFormatter.ToString(s.Chip)), 60), "seated");
        // Returns the server's live Seat object, so later asserts on it see the server's updates
        // as they happen.
        return MySeat(run);
    }

    /// <summary>Menu, LOBBY, and the leave confirmation when it is asked.</summary>
    internal static void ToLobby()
    {
        Click("TopBar/_btnMenu");
        Click(Pop + "MENU_OPTION(Root)/_btnLobby");
        // The exit confirmation comes up only in some states (during a hand, for instance), so it
        // is clicked only when it is shown.
        if (Active(Pop + "TABLE_EXIT(Root)/_btnConfirm")) Click(Pop + "TABLE_EXIT(Root)/_btnConfirm");
    }

    /// <summary>The user's turn ring and action guide are up.</summary>
    static bool MyRing() => Active(Slot(0) + "Infor/profile/_spriteLimit") && Active("ActionBar/Guide");

    /// <summary>Waits for the user's turn as the user sees it: the server waits on their seat and the turn ring and action guide are up.</summary>
    static void MyTurn(ProgramRun run) =>
        Assert.True(run.Until(() => TableOf(run) is Table t && t.Turn == t.SeatOf(run.Me) && MyRing(), 300), "my turn");

    /// <summary>
    /// Index 0, 1 and 2 pick the fold, call and raise buttons, and the result is the text after ":
    /// " on the button's title line. A button that is not shown gives null.
    /// </summary>
    static string Title(int button) => Host.Screen().FirstOrDefault(l => l.StartsWith(Bar + new[] { "btnFold", "btnCall", "btnRaise" }[button] + "/textTitle: "))?.Split(": ")[1];

    /// <summary>Plays check or call on every turn until the condition holds.</summary>
    static void CallUntil(ProgramRun run, Func<bool> done, float seconds = 600) =>
        Assert.True(run.Until(() =>
        {
            // Clicks only while the server waits on the user and the ring is up, and never when
            // the call title starts with CALL ANY. done() is checked on every poll, so the loop
            // ends as soon as the condition holds, even between turns.
            if (TableOf(run) is Table t && t.Turn == t.SeatOf(run.Me) && MyRing() && Title(1) != null && !Title(1).StartsWith("CALL ANY"))
                Host.Click(Bar + "btnCall");
            return done();
        }, seconds));

    /// <summary>
    /// Turns card text such as "Ah Ad" into the list form that NextHoles, NextBoard and Seat.Cards
    /// all use.
    /// </summary>
    static List<int> Cards(string text) => HandEvaluator.Parse(text);

    [Fact]
    public void PlayNowSeatsTheUserAtTheTableTheServerChose()
    {
        using (var run = Start())
        {
            run.SignIn();
            Click("UiLobby/_btnPlayNow");
            Click(Pop + "PLAY_NOW(Root)/_btnConfirm");
            Assert.True(run.Until(() => MySeat(run) is Seat s && s.Chip > 0, 60));
            // The server table's Code is one above its stakes level, so Code 1 is level 0; the
            // client's selected stakes must match the table the server chose.
            int level = TableOf(run).Code - 1;
            Assert.Equal(level, GameData.CurrentSelectedTableStakes);
            // Play now buys in at the chosen level's minimum.
            Assert.Equal((ulong)DataDIc.GetBuyInMoney(level).BuyinMin, MySeat(run).Chip);
            Assert.True(run.Until(() => Shows(Pop + "TABLE_IN_NORMAL(Root)/_textStake: " + MoneyFormatter.ToString(DataDIc.GetBuyInMoney(level).StakeMin) + " / " + MoneyFormatter.ToString(DataDIc.GetBuyInMoney(level).StakeMax))));
        }
    }

    [Fact]
    public void StakesRunOverThirteenLevels_RedAndTheStoreWhenChipsFallShort()
    {
        using (var run = Start())
        {
            run.SignIn();
            Click("UiLobby/_btnTableSelect");
            Assert.True(run.Until(() => Host.Screen().Any(l => l.StartsWith(Select + "_textStakes: "))));
            // Twenty increments overshoot the thirteen levels (0 to 12), so the selection must
            // stop at 12.
            for (int i = 0; i < 20; i++) Click(Select + "_btnIncre");
            var top = DataDIc.GetBuyInMoney(12);
            Assert.Equal(12, GameData.CurrentSelectedTableStakes);
            Assert.True(Shows(Select + "_textStakes: " + MoneyFormatter.ToString(top.StakeMin) + " / " + MoneyFormatter.ToString(top.StakeMax)));
            // At the top level the buy-in range turns red and Play is hidden; _btnGetChip then
            // opens the store.
            Assert.Equal(Color.red, Host.Find(Select + "_textBuyinRange").GetComponent<UnityEngine.UI.Text>().color);
            Assert.False(Active(Select + "_btnPlay"));
            Click(Select + "_btnGetChip");
            Assert.True(run.Until(() => Active(Pop + "STORE_ALL(Root)")));
        }
    }

    [Fact]
    public void BuyInWithAutoTopUpMovesTheChipsFromTheAccountToTheTable()
    {
        using (var run = Start())
        {
            OpenBuyIn(run);
            // The window opens at the midpoint (BuyinMin + BuyinMax) / 2, and one increment adds
            // StakeMax. With min 100, max 300 and StakeMax 2, that gives 200 + 2 = 202, the value
            // computed into buyIn.
            Click(BuyIn + "_btnIncre");
            // The top-up toggle starts off and is switched on here. AutoRebuy is asserted true
            // without being clicked, so it starts on.
            Click(BuyIn + "_toggleAutoTopOff");
            ulong chips = run.Me.Chip, buyIn = (ulong)((DataDIc.GetBuyInMoney(0).BuyinMin + DataDIc.GetBuyInMoney(0).BuyinMax) / 2 + DataDIc.GetBuyInMoney(0).StakeMax);
            Click(BuyIn + "_btnBuyIn");
            Assert.True(run.Until(() => MySeat(run) is Seat s && s.Chip == buyIn, 60));
            Assert.True(MySeat(run).AutoTopUp);
            Assert.True(MySeat(run).AutoRebuy);
            // The account must drop by exactly the buy-in, with nothing else taken.
            Assert.Equal(chips - buyIn, run.Me.Chip);
            Assert.True(run.Until(() => Shows(Slot(0) + "Infor/_userObject/_textMoney: " + MoneyFormatter.ToString(buyIn))));
            // Dealt in counts only when the server seat holds two cards and the client's slot-0
            // ViewPlayer also holds two.
            Assert.True(run.Until(() => MySeat(run).Cards.Count == 2 && TableManagerCards(0) == 2, 300), "dealt in");

            // A second table in the same run: back to the lobby, then play now; the seat starts without the last buy-in and is bought in and dealt.
            ToLobby();
            // Both must hold: the lobby is shown and the server no longer seats the user.
            Assert.True(run.Until(() => InLobby && MySeat(run) == null, 60), "lobby");
            Click("UiLobby/_btnPlayNow");
            Click(Pop + "PLAY_NOW(Root)/_btnConfirm");
            Assert.True(run.Until(() => Host.ActiveScene == "Game"), "the second table");
            // A money line left over from the first table must not still show on slot 0.
            Assert.False(Shows(Slot(0) + "Infor/_userObject/_textMoney: " + MoneyFormatter.ToString(buyIn)));
            Assert.True(run.Until(() => MySeat(run) is Seat s && s.Chip > 0 && s.Cards.Count == 2 && TableManagerCards(0) == 2, 300), "dealt in at the second table");
        }
    }

    [Fact]
    public void AHandIsDealtBetAndShownDown_TheWinnerGetsThePotAndTheWinLine()
    {
        using (var run = Start())
        {
            var me = Sit(run);
            var table = TableOf(run);
            int seat = table.SeatOf(run.Me);
            // Between applies the rig between hands, so a deal already in progress is not changed.
            // The seat after the user gets aces, the other bots get seven-deuce and the user gets
            // three-eight. The board pairs the ace into trips. (seat + 1) % 9 wraps, so a user in
            // seat 8 gives seat 0 the aces.
            run.Server.Between(() =>
            {
                foreach (int i in Enumerable.Range(0, 9).Where(i => table.Seats[i] != null && i != seat))
                    table.NextHoles[i] = Cards(i == (seat + 1) % 9 ? "Ah Ad" : "2c 7d");
                table.NextHoles[seat] = Cards("3c 8d");
                table.NextBoard = Cards("As Kd 9h 5s 4h");
            });
            bool dealt = false;
            CallUntil(run, () =>
            {
                // dealt latches once the rigged hand is seen in play: the user's cards, two cards
                // in the user's view, and a card back on slot 1, the seat after the user. The |=
                // keeps it set after the hand ends, so only a hand that began rigged can finish
                // the loop.
                dealt |= table.InHand && me.Cards.SequenceEqual(Cards("3c 8d")) && TableManagerCards(0) == 2 && Shows(Slot(1) + "Cards/_cardTargetFirst/_cardTemplet(Clone) [image]: card_back");
                // Ends when the hand is over and the chat mini line names the seat after the user
                // as winner, with the trips rank text inside the colour tag.
                return dealt && !table.InHand && Host.Screen().Any(l => l.StartsWith("ViewChat/MiniLine/_textUserName: " + table.Seats[(seat + 1) % 9].Name + " wins $") && l.EndsWith(" with <color=#44D4FFFF>" + DataDIc.GetRankText(HandEvaluator.Trips, true) + "</color> "));
            });
            // Counts the board positions that hold a card; all five must be filled.
            Assert.True(run.Until(() => Host.Find("TableManager/_communitiCardParent").transform.Cast<Transform>().Count(t => t.childCount > 0) == 5), "the board");
            var winner = table.Seats[(seat + 1) % 9];
            // Slot 1's money must reach the winner's updated server chips once the pot is paid.
            Assert.True(run.Until(() => Shows(Slot(1) + "Infor/_userObject/_textMoney: " + MoneyFormatter.ToString(winner.Chip))));
            Assert.True(Shows(Slot(1) + "_userActionParent/action#11: WIN"));
            // The winner's two hole-card images appear in its showdown targets.
            Assert.True(run.Until(() => Shows(Slot(1) + "_showdownObject/_cardTarShowdownFirst/_cardTemplet(Clone) [image]: card_h_01") && Shows(Slot(1) + "_showdownObject/_cardTarShowdownSecond/_cardTemplet(Clone) [image]: card_d_01")), "the winner's cards open");
            // The host logged no exception during the whole hand.
            Assert.Empty(Host.Exceptions);
        }
    }

    /// <summary>
    /// Takes a screen slot, not a seat number, and counts the cards its ViewPlayer holds.
    /// </summary>
    static int TableManagerCards(int slot) => Host.Find("TableManager/_playerListParent/Player" + slot).GetComponent<ViewPlayer>().GetCard.Count;

    [Fact]
    public void OnMyTurnIRaiseWithThePanelsPotAndSteps_ThenGoAllInWithTheSlider()
    {
        using (var run = Start())
        {
            var me = Sit(run);
            MyTurn(run);
            // Before the panel opens the first button reads FOLD. Opening the panel turns the
            // raise button into CONFIRM.
            Assert.Equal("FOLD", Title(0));
            Click(Bar + "btnRaise");
            Assert.True(Active("ActionBar/ViewRaise"));
            Assert.Equal("CONFIRM", Title(2));
            Click("ActionBar/ViewRaise/_btnBetPot");
            Click("ActionBar/ViewRaise/_btnBetInc");
            Click("ActionBar/ViewRaise/_btnBetInc");
            Click("ActionBar/ViewRaise/_btnBetDec");
            // The amount is read from ViewRaise after pot, two steps up and one step down, before
            // confirming, so it can be compared with what the server recorded.
            ulong raise = Host.Find("ActionBar/ViewRaise").GetComponent<ViewRaise>().GetRaiseMoney;
            Click(Bar + "btnRaise");
            // RAISE or BET are both accepted, because which one is sent depends on whether a bet
            // stands before the user.
            Assert.True(run.Until(() => me.LastState == (int)BET_STATE.BET_STATE_RAISE || me.LastState == (int)BET_STATE.BET_STATE_BET, 60));
            Assert.Equal(raise, me.LastChip);

            MyTurn(run);
            Click(Bar + "btnRaise");
            // The slider set to 1 makes the confirm title ALLIN, and confirming must send the
            // all-in state.
            Host.Find("ActionBar/ViewRaise/_sliderBetMoney").GetComponent<UnityEngine.UI.Slider>().value = 1f;
            Assert.Equal("ALLIN", Title(2));
            Click(Bar + "btnRaise");
            Assert.True(run.Until(() => me.LastState == (int)BET_STATE.BET_STATE_ALLIN, 60));
        }
    }

    [Fact]
    public void FoldAndCheckOrCallAreSentAsTheServerOffersThem()
    {
        using (var run = Start())
        {
            var me = Sit(run);
            var table = TableOf(run);
            MyTurn(run);
            // Records whether CHECK or CALL was offered, so the expected server state follows what
            // the button said.
            string second = Title(1);
            Click(Bar + "btnCall");
            Assert.True(run.Until(() => me.LastState == (second == "CHECK" ? (int)BET_STATE.BET_STATE_CHECK : (int)BET_STATE.BET_STATE_CALL), 60), second);
            MyTurn(run);
            Click(Bar + "btnFold");
            Assert.True(run.Until(() => me.Folded || !table.InHand, 60));
            // IsActionOnMyTurn still reads true and TimeOuts stays 0, showing both actions came
            // from clicks and not from the turn running out.
            Assert.True(GameData.IsActionOnMyTurn);
            Assert.Equal(0, me.TimeOuts);
        }
    }

    [Fact]
    public void APreSelectedCallAnyIsSentWhenMyTurnComes()
    {
        using (var run = Start())
        {
            var me = Sit(run);
            var table = TableOf(run);
            // Slower bots leave time to arm a preselection while others act.
            run.Server.BotSeconds = 0.5f;
            // Waits for a preflop moment when it is not the user's turn, the user is in the hand
            // and has not acted, and the raise button offers CALL ANY.
            Assert.True(run.Until(() => table.InHand && table.Board.Count == 0 && table.Turn != table.SeatOf(run.Me) && me.InHand && !me.Acted && Title(2) == "CALL ANY", 600));
            Click(Bar + "btnRaise");
            // _activeObj shows the preselection is armed.
            Assert.True(Active(Bar + "btnRaise/_activeObj"));
            Assert.True(run.Until(() => me.LastState == (int)BET_STATE.BET_STATE_CALL || me.LastState == (int)BET_STATE.BET_STATE_CHECK, 300));
            Assert.Equal(0, me.TimeOuts);

            // A FOLD chosen in advance by a seat that is not a blind, facing only the big blind, folds.
            bool PreFold(Func<bool> hand)
            {
                // Whenever it is the user's own turn the loop folds to move on to a later hand. It
                // then waits for a preflop moment off the user's turn, with the user not yet acted
                // (LastState 0), CALL ANY offered, and hand() true.
                bool ready = run.Until(() =>
                {
                    if (table.Turn == table.SeatOf(run.Me) && MyRing()) Host.Click(Bar + "btnFold");
                    return table.InHand && table.Board.Count == 0 && table.Turn != table.SeatOf(run.Me) && me.InHand && me.LastState == 0 && Title(2) == "CALL ANY" && hand();
                }, 600);
                Click(Bar + "btnFold");
                // The result is false if the wait timed out, the fold preselection did not arm, or
                // the server never recorded an action for the user.
                return ready && Active(Bar + "btnFold/_activeObj") && run.Until(() => me.LastState != 0, 300);
            }
            // A bet of 0 means the user posted no blind in this hand.
            Assert.True(PreFold(() => me.Bet == 0), "a preselected fold");
            Assert.Equal((int)BET_STATE.BET_STATE_FOLD, me.LastState);

            // The big blind's own preselected fold checks when nobody raised (the bots slow down for the hand that makes the user the big blind).
            run.Server.BotSeconds = 0.05f;
            Assert.True(PreFold(() =>
            {
                int seat = DataManager.instance.mMyGameInfo.bb_seat_no;
                // Steps round from the current big blind, skipping empty seats, to the seat that
                // will be big blind next hand. With the big blind in 8, seat 0 empty and the user
                // in 1, it goes 8, 0, 1. If that seat is the user's, the bots slow down so the
                // preselection can be made.
                do seat = (seat + 1) % 9; while (table.Seats[seat] == null);
                if (seat == table.SeatOf(run.Me)) run.Server.BotSeconds = 0.5f;
                // Holds only once the user is the big blind.
                return DataManager.instance.mMyGameInfo.bb_seat_no == table.SeatOf(run.Me);
            }), "the big blind's preselected fold");
            // Nobody raised, so the preselected fold was sent as a check and the user stays in.
            Assert.Equal((int)BET_STATE.BET_STATE_CHECK, me.LastState);
            Assert.False(me.Folded);
        }
    }

    /// <summary>Buys in at the stakes' minimum, below the bots' stacks.</summary>
    static void BuyInMinimum()
    {
        // Fifty decrements reach BuyinMin, since the window stops at its lower bound; the next
        // line checks it. This window prints amounts with ToStringComma.
        for (int i = 0; i < 50; i++) Click(BuyIn + "_btnDecre");
        Assert.True(Shows(BuyIn + "_textBuyin: " + MoneyFormatter.ToStringComma((ulong)DataDIc.GetBuyInMoney(0).BuyinMin)));
        Click(BuyIn + "_btnBuyIn");
    }

    /// <summary>Deals the user seven-deuce against a bot's aces and goes all in, so the user busts at the showdown.</summary>
    static void BustMe(ProgramRun run)
    {
        var table = TableOf(run);
        int seat = table.SeatOf(run.Me);
        run.Server.Between(() =>
        {
            table.NextHoles[seat] = Cards("7c 2d");
            // Only the seat after the user is rigged with aces; the board gives them trips against
            // the user's ace high.
            table.NextHoles[(seat + 1) % 9] = Cards("Ah Ad");
            table.NextBoard = Cards("As Kd 9h 5s 4h");
        });
        Assert.True(run.Until(() => table.InHand && MySeat(run).Cards.SequenceEqual(Cards("7c 2d")) && table.Turn == seat && MyRing(), 600));
        Click(Bar + "btnRaise");
        // When the raise panel opens, the slider goes to 1 and is confirmed; otherwise the single
        // raise click is the action.
        if (Active("ActionBar/ViewRaise"))
        {
            Host.Find("ActionBar/ViewRaise/_sliderBetMoney").GetComponent<UnityEngine.UI.Slider>().value = 1f;
            Click(Bar + "btnRaise");
        }
        // Busted means the seat holds no chips and the hand has ended.
        Assert.True(run.Until(() => MySeat(run).Chip == 0 && !table.InHand, 300));
    }

    /// <summary>Sits at the minimum with auto re-buy off and busts; the buy-in window comes up.</summary>
    static void BustWithAutoRebuyOff(ProgramRun run)
    {
        OpenBuyIn(run);
        // Auto re-buy starts on, so this click turns it off.
        Click(BuyIn + "_toggleAutoRebuy");
        BuyInMinimum();
        Assert.True(run.Until(() => MySeat(run) is Seat s && s.Chip > 0, 60));
        BustMe(run);
        // With re-buy off, losing the stack brings the buy-in window back.
        Assert.True(run.Until(() => Active(BuyIn + "_btnBuyIn"), 60));
    }

    [Fact]
    public void BustedWithAutoRebuyOff_TheBuyInWindowSeatsChipsAgain()
    {
        using (var run = Start())
        {
            BustWithAutoRebuyOff(run);
            // The window has no back button here, so it can only be used to buy in or be left to
            // run out.
            Assert.False(Active(BuyIn + "_btnBack"));
            Click(BuyIn + "_btnBuyIn");
            Assert.True(run.Until(() => MySeat(run).Chip > 0 && !Active(BuyIn + "_btnBuyIn"), 60));
        }
    }

    [Fact]
    public void TheBuyInWindowLeftOpenSixtySecondsTakesTheUserOutOfTheTable()
    {
        using (var run = Start())
        {
            BustWithAutoRebuyOff(run);
            // The 65-second wait gives the 60-second window a margin.
            Assert.True(run.Until(() => MySeat(run) == null && InLobby, 65));
        }
    }

    [Fact]
    public void BustedWithoutChipsForABuyIn_TheSpecialOfferCountsDownToTheLobby()
    {
        using (var run = Start())
        {
            run.SignIn();
            // The account is set low so that, once the minimum buy-in is lost, the rest cannot pay
            // for another.
            run.Me.Chip = 3000;
            OpenBuyIn(run, 0, false);
            BuyInMinimum();
            Assert.True(run.Until(() => MySeat(run) is Seat s && s.Chip > 0, 60));
            BustMe(run);
            const string offer = Pop + "STORE_SPECIAL_OFFER(Root)/";
            Assert.True(run.Until(() => Active(offer + "_btnOffer"), 60));
            Click(offer + "_btnOffer");
            Assert.True(run.Until(() => Active(offer + "_offerStore/_btnFrist")));
            ulong chips = run.Me.Chip;
            Click(offer + "_offerStore/_btnFrist");
            // An Until whose condition is always false is a plain two-second wait. Within it, the
            // offer button alone must not change the account's chips.
            run.Until(() => false, 2);
            Assert.Equal(chips, run.Me.Chip);
            Click(offer + "_offerStore/_btnClose");
            // After the store closes, the offer's countdown must show 30s within 40 seconds and
            // then lead to the lobby.
            Assert.True(run.Until(() => Shows(offer + "_textTime: 30s"), 40));
            Assert.True(run.Until(() => InLobby, 60));
            Assert.Null(MySeat(run));
        }
    }

    [Fact]
    public void LeavingDuringAHandAsksFirst_ThenTheStackGoesBackToTheAccount()
    {
        using (var run = Start())
        {
            var me = Sit(run);
            var table = TableOf(run);
            // Waits until the server is in a hand and the client's game_state equals 2 before
            // starting to leave.
            Assert.True(run.Until(() => table.InHand && DataManager.instance.mMyGameInfo.game_state == 2, 300));
            Click("TopBar/_btnMenu");
            Click(Pop + "MENU_OPTION(Root)/_btnLobby");
            Assert.True(run.Until(() => Active(Pop + "TABLE_EXIT(Root)/_btnConfirm")));
            Click(Pop + "TABLE_EXIT(Root)/_btnConfirm");
            Assert.True(run.Until(() => InLobby, 60));
            Assert.Null(MySeat(run));
            // The lobby's chip line must show the account's balance once the stack has returned. A
            // TableUid of 0 means the account is no longer tied to a table.
            Assert.True(run.Until(() => Shows("UiLobby/_textChip: " + MoneyFormatter.ToStringComma(run.Me.Chip, true))));
            Assert.Equal(0UL, run.Me.TableUid);
        }
    }

    [Fact]
    public void InAiModeTheUsersSeatIsPlayedForThem()
    {
        using (var run = Start())
        {
            // AI_MODE is set before sitting. The seat then acts with no clicks and never times
            // out.
            SceneLoader.Instance.AI_MODE = true;
            var me = Sit(run);
            Assert.True(run.Until(() => GameData.IsActionOnMyTurn && me.Acted, 600));
            Assert.Equal(0, me.TimeOuts);
        }
    }

    [Fact]
    public void MaintenanceDueWithinTenMinutesAfterAShowdownTakesTheUserToTheLobby()
    {
        // The run is built without starting, so the maintenance entry exists before run.Start()
        // brings the client up.
        using (var run = new ProgramRun(false))
        {
            run.Server.BotSeconds = run.Server.DealSeconds = 0.05f;
            run.Server.ShowdownSeconds = 0.5f;
            // begin lies 604 seconds ahead, so the ten-minute window opens about four seconds
            // after the run starts; the loop below sleeps until then.
            ulong begin = Server.Now + 600 + 4;
            run.Server.Maintenances.Add(new MAINTENANCE_INFO { begin_datetime = begin, end_datetime = begin + 3600 });
            run.Start();
            Sit(run);
            while (Server.Now + 600 < begin) System.Threading.Thread.Sleep(100);
            // Once inside the window, the client returns to the lobby after a showdown.
            Assert.True(run.Until(() => InLobby, 600));
            Assert.Null(MySeat(run));
        }
    }

    [Fact]
    public void ThreeTimedOutFoldsTakeTheUserToTheLobby()
    {
        // One-second turns make every turn of the user time out, and 1200 seconds leaves room for
        // three of them.
        using (var run = Start(1))
        {
            Sit(run);
            Assert.True(run.Until(() => InLobby, 1200));
            Assert.True(run.Until(() => Active("UiAlert/pop_sys_alert(Root)")), "the alert");
            AssertAlert("AUTO_FOLD_THREE_COUNT");
            // The alert shows the AUTO_FOLD_THREE_COUNT contents with each #### replaced by the
            // escaped line break the screen text prints.
            Assert.True(Shows("UiAlert/pop_sys_alert(Root)/_textContents: " + DataDIc.GetUiDescriptin("AUTO_FOLD_THREE_COUNT").contents.Replace("####", "\\n")));
            // The timed-out fold count is reset once the user is sent out.
            Assert.Equal(0, GameData.TimeOutFoldCount);
            Assert.Null(MySeat(run));
        }
    }

    [Fact]
    public void AFullTableOnEntrySendsTheUserBackToTheLobby()
    {
        using (var run = Start())
        {
            // Adding bots to table 0 leaves the user no seat there.
            run.Server.Tables[0].AddBots(5);
            OpenBuyIn(run);
            Click(BuyIn + "_btnBuyIn");
            // The client enters the Game scene first and is only then sent back to the lobby.
            Assert.True(run.Until(() => SceneLoader.Instance.CurrentSene() == TypeScene.Game));
            Assert.True(run.Until(() => InLobby, 60));
            Assert.Null(MySeat(run));
        }
    }

    [Fact]
    public void JoiningMidHandShowsThePotTheCardsInPlayAndTheBoard()
    {
        using (var run = Start())
        {
            // The test relies on the level-0 buy-in seating the user at Tables[0], the table
            // watched here.
            var table = run.Server.Tables[0];
            OpenBuyIn(run);
            Assert.True(run.Until(() => table.InHand && table.Board.Count >= 3, 600), "flop");
            // The bots now think for ever, so the hand stands still past the flop while the user comes in.
            run.Server.BotSeconds = 1000;
            // Half a second without progress confirms the hand stands still before the user buys
            // in.
            System.Threading.Thread.Sleep(500);
            Assert.True(table.InHand && table.Board.Count >= 3, "still in the hand");
            Click(BuyIn + "_btnBuyIn");
            Assert.True(run.Until(() => MySeat(run) != null && DataManager.instance.mMySeatNo >= 0 && DataManager.instance.mMyGameInfo.players[DataManager.instance.mMySeatNo].uid == run.Me.Uid, 60), "entered");
            // Another half-second wait gives the client time to draw the table it joined.
            run.Until(() => false, 0.5f);
            Assert.Equal(table.Board.Count, Host.Find("TableManager/_communitiCardParent").transform.Cast<Transform>().Count(t => t.childCount > 0));
            // The pot is every seat's Total plus its current Bet. For example, Totals of 40 and 40
            // with one Bet of 10 give 90.
            ulong pot = table.Seats.Where(s => s != null).Aggregate(0UL, (sum, s) => sum + s.Total + s.Bet);
            Assert.True(Shows("TableManager/_pot/Text: " + MoneyFormatter.ToString((double)pot)));
            int inHand = table.Seats.Count(s => s != null && s.InHand);
            // Slots 1 to 8 are the other seats. Each seat still in the hand must show two cards,
            // and the user joining mid-hand in slot 0 is left out of the count.
            Assert.Equal(inHand, Enumerable.Range(1, 8).Count(slot => TableManagerCards(slot) == 2));
        }
    }

    /// <summary>A Facebook user's friend list (Alice first) once the friend sits at the table; SIT on her row.</summary>
    static void SitWithAlice(ProgramRun run, Table table)
    {
        run.SignIn("Init/_btns/_btnFacebook");
        // Seats the friend bot directly on the server table before the friend list is opened.
        Assert.True(table.Sit(run.Server.FindUser("bot:Alice")));
        const string window = Pop + "FRIEND_PLAY_TOGETHER(Root)", row = window + "/_objViewFfiend/_friendsList/_itemController/1/_objNormal/";
        // Waits up to two seconds for the daily bonus popup and closes it if it came up, so it
        // does not cover the friend opener.
        run.Until(() => Active(Pop + "DAILY_BONUS(Root)"), 2);
        if (Active(Pop + "DAILY_BONUS(Root)/_btnClose")) Click(Pop + "DAILY_BONUS(Root)/_btnClose");
        Click("UiOpenerFriend/_btnFriendHighlight");
        // The im_join sprite on the friend's row marks the table as joinable.
        Assert.True(run.Until(() => Shows(row + "_textUsername: Alice") && Host.Find(row + "_btnUserAction").GetComponent<UnityEngine.UI.Image>().sprite.name == "im_join"), "SIT");
        Click(row + "_btnUserAction");
    }

    [Fact]
    public void JoinAFriendsTableFromTheFriendList()
    {
        using (var run = Start())
        {
            var table = run.Server.Tables[0];
            SitWithAlice(run, table);
            Assert.True(run.Until(() => MySeat(run) is Seat s && s.Chip > 0, 60));
            Assert.Same(table, TableOf(run));
            // Joining a friend at Tables[0] buys in at the level-0 minimum.
            Assert.Equal((ulong)DataDIc.GetBuyInMoney(0).BuyinMin, MySeat(run).Chip);
        }
    }

    [Fact]
    public void AFriendsTableBeyondMyChipsIsUnableToJoin_GetChipsOpensTheStore()
    {
        using (var run = Start())
        {
            // Tables[12] is the top stakes level, which the account cannot afford.
            SitWithAlice(run, run.Server.Tables[12]);
            Assert.True(run.Until(() => Active(Pop + "FRIEND_UNABLE_TO_JOIN(Root)/_btnGetChips")));
            Assert.Null(MySeat(run));
            Click(Pop + "FRIEND_UNABLE_TO_JOIN(Root)/_btnGetChips");
            Assert.True(run.Until(() => Active(Pop + "STORE_ALL(Root)")));
        }
    }

    [Fact]
    public void AnInvitationToAFriendsTableSeatsTheUserThere()
    {
        using (var run = Start())
        {
            run.SignIn();
            var table = run.Server.Tables[1];
            // The server pushes an invitation naming table 1's Uid; confirming it must seat the
            // user at that exact table.
            run.Server.Send(run.Me.Uid, new INVITE_FRIEND_TO_TABLE_NOTI { err = 0, user_info = new USER_BRIEF_INFO { uid = 999, name = "Alice", face_url = "", country_code = "US", joined_table_uid = table.Uid } });
            Assert.True(run.Until(() => Shows(Pop + "FRIEND_INVITATION(Root)/_textInvite: Alice invites you.\\nJoin now?")));
            Click(Pop + "FRIEND_INVITATION(Root)/_btnConfirm");
            Assert.True(run.Until(() => MySeat(run) is Seat s && s.Chip > 0, 60));
            Assert.Same(table, TableOf(run));
            // Table 1 buys in at the level-1 minimum.
            Assert.Equal((ulong)DataDIc.GetBuyInMoney(1).BuyinMin, MySeat(run).Chip);
        }
    }

    /// <summary>Deals nobody a pair or better on a dry board, so the bots limp in and check after the flop.</summary>
    static void DealNothing(Table table, int mySeat)
    {
        // Eight hands cover every other seat of nine. Each occupied seat takes the next hand in
        // seat order, and the user always gets three-four.
        var holes = new Queue<string>(new[] { "3c 4d", "7c 8d", "Jc 5d", "Tc Ac", "3d 4c", "7d 8c", "Jd 5c", "Td Ad" });
        for (int i = 0; i < 9; i++)
            if (table.Seats[i] != null) table.NextHoles[i] = Cards(i == mySeat ? "3h 4s" : holes.Dequeue());
        table.NextBoard = Cards("Ks Qd 9h 6s 2c");
    }

    /// <summary>Sits, rigs the next hand with DealNothing and waits for the user's first turn in it.</summary>
    static Seat SitForAQuietHand(ProgramRun run)
    {
        var me = Sit(run);
        var table = TableOf(run);
        // The rig is applied between hands, and the wait below finds the hand that was dealt those
        // cards.
        run.Server.Between(() => DealNothing(table, table.SeatOf(run.Me)));
        Assert.True(run.Until(() => table.InHand && me.Cards.SequenceEqual(Cards("3h 4s")), 600));
        MyTurn(run);
        return me;
    }

    [Fact]
    public void TheButtonsFollowTheOfferedActions_CallOrTheBigBlindsCheckThenCheckAndBet()
    {
        using (var run = Start())
        {
            var me = SitForAQuietHand(run);
            var table = TableOf(run);
            // The big blind checks and bets (the bots only call), then folds for the next hand, dealt alike, until the user faces the big blind.
            while (DataManager.instance.mMyGameInfo.bb_seat_no == table.SeatOf(run.Me))
            {
                Assert.Equal("CHECK", Title(1));
                Assert.Equal("BET", Title(2));
                // The next hand is rigged before folding, so the hand after the fold is dealt the
                // same quiet cards.
                run.Server.Between(() => DealNothing(table, table.SeatOf(run.Me)));
                Click(Bar + "btnFold");
                Assert.True(run.Until(() => me.Folded, 60));
                Assert.True(run.Until(() => table.InHand && !me.Folded && me.Cards.SequenceEqual(Cards("3h 4s")), 600));
                MyTurn(run);
            }
            var game = DataManager.instance.mMyGameInfo;
            // What the user owes is the table's call_chip less the user's current bet. With a call
            // of 20 and 10 already posted, the button reads CALL and then 10, formatted by
            // ToStringActionBtns.
            ulong owed = game.call_chip - game.players[DataManager.instance.mMySeatNo].current_bet_chip;
            Assert.Equal("FOLD", Title(0));
            Assert.Equal("CALL\\n" + owed.ToStringActionBtns(), Title(1));
            Assert.Equal("RAISE", Title(2));
            Click(Bar + "btnCall");
            // After calling, the flop comes with nothing bet, so the buttons offer CHECK and BET.
            Assert.True(run.Until(() => table.Board.Count == 3 && table.Turn == table.SeatOf(run.Me) && MyRing() && Title(1) == "CHECK", 300));
            Assert.Equal("BET", Title(2));
        }
    }

    [Fact]
    public void TheRaisePanelStartsAtTheMinimumRaise_PotHalfAndStepsOfABigBlindStayWithinTheStack()
    {
        using (var run = Start())
        {
            var me = SitForAQuietHand(run);
            var table = TableOf(run);
            Click(Bar + "btnCall");
            Assert.True(run.Until(() => table.Board.Count == 3 && table.Turn == table.SeatOf(run.Me) && MyRing(), 300));
            // On the flop the bets have been swept into each seat's Total, so the pot is the sum
            // of Totals.
            ulong bb = table.BigBlind, pot = table.Seats.Where(s => s != null).Aggregate(0UL, (sum, s) => sum + s.Total);
            Click(Bar + "btnRaise");
            const string raise = "ActionBar/ViewRaise/";
            string RaiseTo() => Host.Find(raise + "_textRaiseTo").GetComponent<UnityEngine.UI.Text>().text;
            Assert.Equal(MoneyFormatter.ToString(bb), RaiseTo());
            // The third preset is bb plus half of the stack above bb, floored to whole big blinds
            // by integer division. With bb 10 and 995 chips: 985 / 10 * 10 = 980, half is 490,
            // plus 10 gives 500.
            Assert.Equal(MoneyFormatter.ToString((int)(bb + (me.Chip - bb) / bb * bb / 2)), Host.Find(raise + "_textThree").GetComponent<UnityEngine.UI.Text>().text);
            Click(raise + "_btnBetDec");
            // Stepping down cannot go below the minimum raise of one big blind.
            Assert.Equal(MoneyFormatter.ToString(bb), RaiseTo());
            Click(raise + "_btnBetInc");
            Assert.Equal(MoneyFormatter.ToString(2 * bb), RaiseTo());
            Click(raise + "_btnBetPot");
            Assert.Equal(MoneyFormatter.ToString(pot), RaiseTo());
            Click(raise + "_btnBetHalf");
            Assert.Equal(MoneyFormatter.ToString(pot / 2), RaiseTo());
            for (int i = 0; i < 200; i++) Click(raise + "_btnBetInc");
            // Two hundred steps overshoot the stack, so the raise stops at the user's chips and
            // the all-in marker shows.
            Assert.Equal(MoneyFormatter.ToString(me.Chip), RaiseTo());
            Assert.True(Active(raise + "_objAllin"));
        }
    }

    [Fact]
    public void APreSelectedCheckFoldChecksWhenNothingIsOwed()
    {
        using (var run = Start())
        {
            var me = SitForAQuietHand(run);
            var table = TableOf(run);
            // A one-second deal leaves time to see the check/fold preselect before the user's flop
            // turn.
            run.Server.DealSeconds = 1;
            Click(Bar + "btnCall");
            Assert.True(run.Until(() => table.Board.Count == 3, 300));
            // With nothing owed, the fold button offers CHECK / FOLD, and using it sends a check.
            Assert.True(run.Until(() => Title(0) == "CHECK\\n/ FOLD"));
            Click(Bar + "btnFold");
            Assert.True(run.Until(() => me.LastState == (int)BET_STATE.BET_STATE_CHECK, 300));
            Assert.False(me.Folded);
        }
    }

    [Fact]
    public void TheBuyInStartsMidRangeAndStepsByTheBigBlindBetweenTheStakesBounds()
    {
        using (var run = Start())
        {
            OpenBuyIn(run, 2);
            var stakes = DataDIc.GetBuyInMoney(2);
            Assert.True(Shows(BuyIn + "_textBuyin: " + MoneyFormatter.ToStringComma((ulong)((stakes.BuyinMin + stakes.BuyinMax) / 2))));
            Click(BuyIn + "_btnIncre");
            // One step up from the midpoint adds StakeMax.
            Assert.True(Shows(BuyIn + "_textBuyin: " + MoneyFormatter.ToStringComma((ulong)((stakes.BuyinMin + stakes.BuyinMax) / 2 + stakes.StakeMax))));
            for (int i = 0; i < 200; i++) Click(BuyIn + "_btnIncre");
            Assert.True(Shows(BuyIn + "_textBuyin: " + MoneyFormatter.ToStringComma((ulong)stakes.BuyinMax)));
            for (int i = 0; i < 200; i++) Click(BuyIn + "_btnDecre");
            Assert.True(Shows(BuyIn + "_textBuyin: " + MoneyFormatter.ToStringComma((ulong)stakes.BuyinMin)));
            // TrimEnd drops the trailing slash to reach the window object itself, whose selected
            // buy-in must match the displayed minimum.
            Assert.Equal((ulong)stakes.BuyinMin, (ulong)Host.Find(BuyIn.TrimEnd('/')).GetComponent<TableSelectBuyinPre>().GetSelectedBuyin);
        }
    }

    [Fact]
    public void SeatsAreTurnedSoTheUserSitsInSlotZero()
    {
        using (var run = Start())
        {
            Sit(run);
            var table = TableOf(run);
            int mine = table.SeatOf(run.Me);
            // A seat other than 0 is required, or the rotation would not be tested.
            Assert.NotEqual(0, mine);
            for (int seat = 0; seat < 9; seat++)
            {
                // slot = (seat - mine + 9) % 9. With the user in seat 3, seat 3 goes to slot 0,
                // seat 1 to slot 7 and seat 8 to slot 5.
                int slot = (seat - mine + 9) % 9;
                if (table.Seats[seat] != null && seat != mine)
                    Assert.True(run.Until(() => Shows(Slot(slot) + "Infor/_userObject/_textUsername: " + table.Seats[seat].Name)), "seat " + seat);
                // Every slot's ViewPlayer, empty seats included, records the server seat it stands
                // for.
                Assert.Equal(seat, Host.Find("TableManager/_playerListParent/Player" + slot).GetComponent<ViewPlayer>()._mSeatNo);
            }
        }
    }

    [Fact]
    public void ATiedShowdownSplitsThePotAndEachWinnerIsShownWithTheirShare()
    {
        using (var run = Start())
        {
            var me = Sit(run);
            var table = TableOf(run);
            // A five-second showdown keeps the win marks on screen long enough to be read.
            run.Server.ShowdownSeconds = 5;
            run.Server.Between(() =>
            {
                DealNothing(table, table.SeatOf(run.Me));
                // A royal flush on the board means every live player plays the board and ties.
                table.NextBoard = Cards("As Ks Qs Js Ts");
            });
            Assert.True(run.Until(() => table.InHand && me.Cards.SequenceEqual(Cards("3h 4s")), 600));
            // The user's stack is captured with any posted blind added back, so it counts what the
            // user had before the hand.
            ulong before = me.Chip + me.Bet;
            CallUntil(run, () => !table.InHand);
            var live = table.Seats.Where(s => s != null && s.LastState != (int)BET_STATE.BET_STATE_FOLD).ToList();
            Assert.True(live.Count >= 2);
            Assert.True(run.Until(() => Shows(Slot(0) + "_userActionParent/action#11: WIN"), 120));
            Assert.True(run.Until(() => Shows(Slot(0) + "Infor/_userObject/_textMoney: " + MoneyFormatter.ToString(me.Chip))));
            // The check expects the user's share of the split to equal exactly what the user put
            // into the pot.
            Assert.Equal(before, me.Chip);
        }
    }
}
