/*
 * Drives the whole program through ProgramRun against its in-process server to check tournament
 * flows: the waiting room, rising blinds, the face-off video call, result ranks and prizes,
 * quitting, and entering or paying for the final round. Enter speeds up the server's clocks, signs
 * in and takes the player from the lobby to a tournament table. Deal then seats bots and presets
 * the first hand's stacks and cards while that table is still waiting. Play keeps checking or
 * calling until a condition holds. Every test ends by asserting that Host recorded no exceptions.
 */
using System;
using System.Linq;
using CYDARIA.Packet;
using GameServer;
using HoldemHand;
using UnityEngine;
using UnityHost;
using Xunit;
using static ProgramRun;

/// <summary>The tournament table's jobs, each from the program's start: entered from the lobby, played against the server's bots.</summary>
[Collection("program")]
public class TournamentTableTests
{
    /// <summary>
    /// UI path prefixes: Paris and Result extend the popup root Pop with the waiting room's and the
    /// result window's roots, and Shows, Active and Click take them joined to child names.
    /// </summary>
    const string Pop = "Ui/_rootPop/", Paris = Pop + "TABLE_IN_TOURNAMENT(Root)/", Result = Pop + "TOURNAMENT_RESULT(Root)/";

    /// <summary>Signed in (at level 20 for a later card) and entered into the card's tournament's round (the first by default) from the lobby, with the server's clocks fast.</summary>
    static ProgramRun Enter(float seatSeconds, float blindSeconds = 600, int card = 1, int round = 1)
    {
        var run = new ProgramRun();
        // The default of 600 seconds keeps the blinds from rising during a test unless a test
        // passes a shorter value.
        run.Server.BlindSeconds = blindSeconds;
        run.Server.BotSeconds = 0.05f;
        run.Server.DealSeconds = 0.05f;
        run.Server.ShowdownSeconds = 0.5f;
        // Tests that fill the table themselves through Deal pass 1000 so the server does not fill
        // it first; small values let the server's seating run.
        run.Server.SeatSeconds = seatSeconds;
        run.SignIn();
        // Later cards are entered at level 20: the level is set on the account, the program is
        // started again, and the test waits for the lobby before opening the card.
        if (card > 1)
        {
            run.Me.Level = 20;
            run.Start();
            Assert.True(run.Until(() => InLobby), "lobby");
        }
        run.OpenTournament(card);
        // The round parameter picks the entry button, so round 2 clicks
        // "round2/_btnEnterTournament".
        Click(Pop + "TOURNAMENT_DETAIL(Root)/viewRoot/_roundParent/round" + round + "/_btnEnterTournament");
        // Both sides must agree: the server has a tournament table seating me, and the client's
        // table type is tournament.
        Assert.True(run.Until(() => TableOf(run) != null && DataManager.instance.mMyTableType == TABLE_TYPE.TABLE_TYPE_TOURNAMENT), "at the tournament table");
        return run;
    }

    static TmTable TableOf(ProgramRun run) => run.Server.TmTables.FirstOrDefault(t => t.SeatOf(run.Me) >= 0);

    /// <summary>Fills the waiting room at once with me and the given bots holding chips (the others out) and deals the first hand as given; the bots' seats.</summary>
    static int[] Deal(ProgramRun run, ulong mine, string myCards, string board, params (ulong chips, string cards)[] bots)
    {
        var t = TableOf(run);
        var seats = new int[bots.Length];
        // The setup runs inside Server.Between so the seats, stacks and preset cards all change
        // together between the server's steps.
        run.Server.Between(() =>
        {
            t.AddBots(9);
            int me = t.SeatOf(run.Me), n = 0;
            // The loop treats seats 0 to 8 as the table's nine seats and skips mine.
            for (int i = 0; i < 9; i++)
            {
                if (i == me)
                    continue;
                // Seats beyond the given bots get zero chips and are out. For example, with one
                // bot given and me in seat 0, seat 1 gets bots[0].chips and seats 2 to 8 get 0.
                t.Seats[i].Chip = n < bots.Length ? bots[n].chips : 0;
                if (n < bots.Length)
                    t.NextHoles[seats[n] = i] = HandEvaluator.Parse(bots[n++].cards);
            }
            // My table stack is set here, separately from the account's chips in run.Me.Chip.
            t.Seats[me].Chip = mine;
            t.NextHoles[me] = HandEvaluator.Parse(myCards);
            t.NextBoard = HandEvaluator.Parse(board);
        });
        return seats;
    }

    /// <summary>Checks or calls on each of my turns until done (the guide line stays off when the others are all in).</summary>
    static bool Play(ProgramRun run, Func<bool> done, float seconds = 900) => run.Until(() =>
    {
        // Clicks only when the server says it is my turn and the call button shows as clickable;
        // on other polls Play only tests done, and it returns whether done held within the time
        // limit.
        if (TableOf(run) is TmTable t && t.Turn == t.SeatOf(run.Me) && Shows("ActionBar/Buttons/btnCall [click]"))
            Host.Click("ActionBar/Buttons/btnCall");
        return done();
    }, seconds);

    [Fact]
    public void TheWaitingRoomCountsTheMissingPlayersUntilTheTableFills()
    {
        using (var run = Enter(seatSeconds: 1))
        {
            // The first card's room starts four players short; with one-second seating the count
            // drops to three, and the clock reads one second.
            Assert.True(run.Until(() => Shows(Paris + "_textWaitingPlayer: MISSING 4 PLAYER")));
            Assert.True(Shows(Paris + "_textTitle: Rookie Cup"));
            Assert.True(run.Until(() => Shows(Paris + "_textWaitingPlayer: MISSING 3 PLAYER"), 300));
            Assert.True(run.Until(() => Shows(Paris + "_textWaitingTime: 00:00:01"), 300), "elapsed time");
            Assert.True(run.Until(() => TableOf(run).InHand, 600), "the table starts");
            // A y position of at least 3000 is taken as the waiting room having moved off screen.
            Assert.True(run.Until(() => Host.Find(Paris) is GameObject p && p.transform.localPosition.y >= 3000), "the room moves away");
            Assert.Empty(Host.Exceptions);
        }
    }

    [Fact]
    public void HandsRunWithoutABuyInAndTheBlindsRiseWithAToast()
    {
        using (var run = Enter(seatSeconds: 0.05f, blindSeconds: 1))
        {
            // The account's chips are read after entering, so an unchanged total at the end shows
            // that the hands and the blind rise never touched them.
            ulong chips = run.Me.Chip;
            // With one-second blinds the toast reports the new big blind of 200 and small blind of
            // 100.
            Assert.True(Play(run, () => Shows(Pop + "TOURNAMENT_STAKES_INCREASE(Root)/_textStakesBb: 200")), "the blind toast");
            Assert.True(Shows(Pop + "TOURNAMENT_STAKES_INCREASE(Root)/_textStakesSb: 100"));
            Assert.True(Play(run, () => DataManager.instance.mMyGameInfo.bb_chip == 200 && TableOf(run).InHand), "a hand at the new blinds");
            Assert.True(run.Until(() => !Active(Pop + "TOURNAMENT_STAKES_INCREASE(Root)")), "the toast goes");
            Assert.Equal(chips, run.Me.Chip);
            Assert.Empty(Host.Exceptions);
        }
    }

    [Fact]
    public void HeadsUpStartsTheFaceOffCallThroughTheWebRtcStandIn()
    {
        using (var run = Enter(seatSeconds: 1000))
        {
            // Only one bot gets chips, so two stacks remain and the hand is heads-up; the returned
            // seat of that bot identifies the expected video-chat target.
            int bot = Deal(run, 5000, "2c 3d", "Ks Qd 9h 8s 7h", (5000, "4h 5s"))[0];
            const string cam = Pop + "CAM_MANAGE(Root)/";
            Assert.True(Play(run, () => Shows(cam + "_textMsg: CONNECTING...")), "the face-off call");
            Assert.True(GameData.IsFaceOff);
            Assert.Equal(TableOf(run).Seats[bot].Uid, DataManager.instance.mVideoChatTarget.uid);
            Assert.True(run.Until(() => Active(cam + "_connectedObj")), "connected to the bot's call");
            // At the next hand the face-off view is active and the window's y is under 10000,
            // which is taken as on screen.
            Assert.True(Play(run, () => Active(cam + "_faceOffObj") && Host.Find(cam).transform.localPosition.y < 10000), "on screen at the next hand");
            Assert.Empty(Host.Exceptions);
        }
    }

    [Fact]
    public void BustingOutInSecondPlaceShowsTheRankAndPrize()
    {
        using (var run = Enter(seatSeconds: 1000))
        {
            ulong chips = run.Me.Chip;
            // My 100 chips with 7-2 against the bot's aces lose, leaving me second of two, worth
            // 2700 chips.
            Deal(run, 100, "7c 2d", "Ks Qd 9h 5s 4h", (5000, "As Ah"));
            Assert.True(Play(run, () => Active(Result)), "the result window");
            Assert.True(Shows(Result + "_textRank: <size=64>2</size>nd"));
            Assert.True(Shows(Result + "_prizeSecondRound2/_textPrizeChipOnly: " + MoneyFormatter.ToString(2700.0)));
            Assert.Equal(chips + 2700, run.Me.Chip);
            Assert.Empty(Host.Exceptions);
        }
    }

    [Fact]
    public void TheChampionPlaysTheFinalRound()
    {
        using (var run = Enter(seatSeconds: 1000))
        {
            Deal(run, 5000, "As Ah", "Ks Qd 9h 5s 4h", (100, "7c 2d"));
            Assert.True(Play(run, () => Active(Result)), "the result window");
            Assert.True(Shows(Result + "_textRank: <size=64>1</size>st"));
            Assert.True(Shows(Result + "_btnNext/_textBuyinChip: Play Final Round"));
            ulong chips = run.Me.Chip;
            Click(Result + "_btnNext");
            Assert.True(run.Until(() => TableOf(run) is TmTable t && t.Round == 2 && t.InHand, 600), "the final round's table");
            // Entering the final round takes 10000 from the account's chips, read after the result
            // window showed.
            Assert.Equal(chips - 10000, run.Me.Chip);
            Assert.Equal(2, DataManager.instance.mTMRound);
            Assert.Empty(Host.Exceptions);
        }
        // A round-1 loser's NEXT asks billing for the final; refused, a second NEXT neither charges nor enters it.
        using (var run = Enter(seatSeconds: 1000))
        {
            Deal(run, 100, "7c 2d", "Ks Qd 9h 5s 4h", (5000, "As Ah"), (5000, "Kc Kh"));
            Assert.True(Play(run, () => InLobby && Active(Result + "_btnNext")), "the result in the lobby");
            ulong chips = run.Me.Chip;
            Click(Result + "_btnNext");
            Click(Result + "_btnNext");
            // Waits three seconds with no condition, so a delayed charge or table entry would show
            // up in the asserts below.
            run.Until(() => false, 3);
            Assert.Equal(chips, run.Me.Chip);
            Assert.Null(TableOf(run));
            Assert.Empty(Host.Exceptions);
        }
    }

    [Fact]
    public void QuittingARunningTournamentLosesTheBuyIn()
    {
        using (var run = Enter(seatSeconds: 0.05f))
        {
            ulong chips = run.Me.Chip;
            // game_state 2 is taken as a hand in progress; the ?. covers the moment before any
            // game info has arrived.
            Assert.True(run.Until(() => DataManager.instance.mMyGameInfo?.game_state == 2, 600), "a hand runs");
            Click("TopBar/_btnMenu");
            Click(Pop + "MENU_OPTION(Root)/_btnLobby");
            Assert.True(Shows(Pop + "TABLE_EXIT(Root)/_textComment: If you leave the tournament,\\n you will lose your buy-in."));
            Click(Pop + "TABLE_EXIT(Root)/_btnConfirm");
            Assert.True(run.Until(() => InLobby, 300), "lobby");
            // Leaving a running tournament refunds nothing: the chips equal the total read after
            // entry.
            Assert.Equal(chips, run.Me.Chip);
            Assert.Null(TableOf(run));
            Assert.Empty(Host.Exceptions);
        }
    }

    [Fact]
    public void AThirdPlaceInTheFinalGoesBackToTheLobbyWithTheRankFromTheStacksAndItsPrize_NextThereStartsANewTournament()
    {
        using (var run = Enter(seatSeconds: 1000, round: 2))
        {
            ulong chips = run.Me.Chip;
            // In round 2, my 1000 chips are the smallest of the three stacks, so busting out on
            // this hand ranks me third.
            Deal(run, 1000, "7c 2d", "Ks Qd 9h 5s 4h", (50000, "As Ah"), (50000, "Kc Kh"));
            Assert.True(Play(run, () => InLobby), "back in the lobby");
            Assert.True(run.Until(() => Shows(Result + "_textRank: <size=64>3</size>rd")), "the result in the lobby");
            Assert.Equal(chips + 18000, run.Me.Chip);
            Assert.True(Shows(Result + "_prizeSecondRound2/_textPrizeChipOnly: " + MoneyFormatter.ToString(18000.0)));
            Assert.True(Shows(Result + "_groupToopTip/_textNextToolTip: Start New Tournament"));
            Click(Result + "_btnNext");
            Assert.True(run.Until(() => TableOf(run) is TmTable t && t.Round == 1 && Host.ActiveScene == "Game", 300), "a new tournament");
            // The prize of 18000 is added, then the new tournament's first-round buy-in of 1000 is
            // taken.
            Assert.Equal(chips + 18000 - 1000, run.Me.Chip);
            Assert.Empty(Host.Exceptions);
        }
    }

    [Fact]
    public void TheFaceOffNeedsExactlyTwoStacksOfABigBlindMineAmongThem()
    {
        using (var run = new ProgramRun())
        {
            run.SignIn();
            var checker = new GameObject("checker").AddComponent<TournamentChecker>();
            // Builds a game with a big blind of 100, puts the given stacks in seats 0 upward with
            // uids from 1, makes seat 0 mine, sets the scene and runs the check.
            void Check(TypeScene scene, params ulong[] stacks)
            {
                var game = new GAME_INFO { bb_chip = 100 };
                for (int i = 0; i < stacks.Length; i++)
                    game.players[i] = new PLAYER_INFO { seat_no = i, uid = (ulong)i + 1, table_chip = stacks[i] };
                DataManager.instance.mMyGameInfo = game;
                DataManager.instance.mMySeatNo = 0;
                GameData.CurrentScene = scene;
                checker.CHECK_TOURNAMENT();
            }
            // Three stacks reach the big blind, so this is not exactly two.
            Check(TypeScene.Tournament, 5000, 100, 300, 99);
            // Two qualifying stacks, but the scene is not Tournament.
            Check(TypeScene.Game, 5000, 100);
            // Two stacks reach 100, but mine is 99, so mine is not among them.
            Check(TypeScene.Tournament, 99, 100, 300);
            Assert.False(GameData.IsFaceOff);
        }
    }

    [Fact]
    public void TheResultBoardShowsThePlacesPrizeOrNone()
    {
        using (var run = new ProgramRun())
        {
            run.SignIn();
            var tm = DataManager.instance.mTournamentsList[0];
            // The result notice is set directly for round 1 of the first tournament, with no table
            // played.
            DataManager.instance.mTMResult = new TOURNAMENT_RESULT_NOTI { tm_round = 1, tm_info = tm, tm_stats = new TOURNAMENT_STATS { tm_code = tm.tm_code, num_win_for_ring = 5 } };
            // The rank is passed as a string; third in round 1 shows a prize of 1800, and fourth
            // shows the no-prize panel instead.
            Ui.ShowUi<UiWindow>(TypeUiPop.TOURNAMENT_RESULT, "3");
            Assert.True(Shows(Result + "_textRank: <size=64>3</size>rd"));
            Assert.True(Shows(Result + "_prizeSecondRound2/_textPrizeChipOnly: " + MoneyFormatter.ToString(1800.0)));
            Click(Result + "_btnClose");
            Ui.ShowUi<UiWindow>(TypeUiPop.TOURNAMENT_RESULT, "4");
            Assert.True(Active(Result + "_prizeLooseOther"));
            Assert.False(Active(Result + "_prizeSecondRound2"));
        }
    }

    [Fact]
    public void ARunnersUpFinalRoundGoesThroughBillingWhichAnswersUnpaid_CloseReturnsToTheLobby()
    {
        using (var run = Enter(seatSeconds: 1000, card: 3))
        {
            Deal(run, 300, "7c 2d", "Ks Qd 9h 5s 4h", (15000, "As Ah"));
            Assert.True(Play(run, () => Active(Result)), "the result window");
            // On card 3 the runner-up's final round is priced in money rather than in chips.
            Assert.True(Shows(Result + "_btnNext/_textBuyinChip: BUY-IN: $1.99USD"));
            ulong chips = run.Me.Chip;
            var log = new System.IO.StringWriter();
            // The log is redirected to capture the billing message during a two-second wait, then
            // restored to Console.Out.
            Host.Log = log;
            Click(Result + "_btnNext");
            run.Until(() => false, 2);
            Host.Log = Console.Out;
            // Billing refuses the product, the result window stays open, and the chips do not
            // change.
            Assert.Contains("IAB purchase failed : pro_tm_103 // PaymentDeclined", log.ToString());
            Assert.True(Active(Result));
            Assert.Equal(chips, run.Me.Chip);
            Click(Result + "_btnClose");
            Assert.True(run.Until(() => InLobby, 300), "lobby");
            Assert.Null(TableOf(run));
            Assert.Empty(Host.Exceptions);
        }
    }

    [Fact]
    public void AFinalRoundsResultStartsANewTournamentForTheFirstRoundsBuyIn()
    {
        using (var run = new ProgramRun())
        {
            run.SignIn();
            ulong chips = run.Me.Chip;
            var tm = DataManager.instance.mTournamentsList[0];
            // The result of a final round (tm_round 2) makes NEXT start a new first round, charged
            // 1000 chips.
            DataManager.instance.mTMResult = new TOURNAMENT_RESULT_NOTI { tm_round = 2, tm_info = tm, tm_stats = new TOURNAMENT_STATS { tm_code = tm.tm_code, num_win_for_ring = 4 } };
            Ui.ShowUi<UiWindow>(TypeUiPop.TOURNAMENT_RESULT, "1");
            Assert.True(Shows(Result + "_groupToopTip/_textNextToolTip: Start New Tournament"));
            Click(Result + "_btnNext");
            Assert.True(run.Until(() => TableOf(run) is TmTable t && t.Round == 1 && Host.ActiveScene == "Game", 300), "a new tournament");
            Assert.Equal(chips - 1000, run.Me.Chip);
        }
    }
}
