/*
 * Drives the whole program through ProgramRun against its in-process server. Each test signs in,
 * or through Returning edits the server's user record and starts again, then clicks scene objects
 * by path and polls with Until until the screen lines from Host.Screen, the server's User record
 * and DataManager.instance agree. Shows, Active and Click come in through the static import of
 * ProgramRun. Host and DataManager.instance are process-wide, and the "program" collection keeps
 * xUnit from running these tests in parallel with others in that collection. Most tests end by
 * requiring Host.Exceptions to be empty, so any exception the host recorded fails them.
 */
using System;
using System.Linq;
using CYDARIA.Packet;
using GameServer;
using UnityHost;
using Xunit;
using static ProgramRun;

/// <summary>The lobby's bonus, mission and ranking jobs, each from the program's start, and the rules they rest on.</summary>
[Collection("program")]
public class BonusTests
{
    /// <summary>
    /// Scene paths of the popups under the popup root; each test appends a child path and, where
    /// Shows is used, ": " and the expected text.
    /// </summary>
    const string Pop = "Ui/_rootPop/";
    const string TimeBonus = Pop + "DAILY_TIME_BONUS(Root)/";
    const string Missions = Pop + "DAILY_MISSION(Root)/bg_popup/dataRoot/_scrollviewParent/";
    const string Rank = Pop + "DAILY_RANKING(Root)/";

    /// <summary>
    /// Whole days of Server.Now counted in seconds: 172800 / 86400 gives day 2. The server's Wins
    /// and the ranking's daily_ranking_uid are both compared against this number.
    /// </summary>
    static ulong Today => Server.Now / 86400;
    /// <summary>
    /// Matches by prefix, for texts such as a countdown whose tail changes every second.
    /// </summary>
    static bool ShowsStart(string line) => Host.Screen().Any(l => l.StartsWith(line));
    /// <summary>
    /// The header's chip line, formatted with MoneyFormatter.ToStringComma(chips, true), so tests
    /// compare the exact text shown rather than a number.
    /// </summary>
    static string Chips(ulong chips) => "UiLobby/_textChip: " + MoneyFormatter.ToStringComma(chips, true);

    /// <summary>Signs in, lets the server state be set for the user, then starts the program again (signing in automatically).</summary>
    static ProgramRun Returning(Action<User> state)
    {
        var run = new ProgramRun();
        run.SignIn();
        // Runs after the first sign-in, so run.Me already exists to be edited; Start then signs in
        // again and the lobby is built from the edited record.
        state(run.Me);
        run.Start();
        // Every test built on Returning begins in the lobby; the message names the step that timed
        // out.
        Assert.True(run.Until(() => InLobby), "lobby");
        return run;
    }

    /// <summary>Until the header has counted up to the server's balance, having shown less after the claim.</summary>
    static void AssertCountsUpTo(ProgramRun run, ulong chips)
    {
        // Must be called right after a claim: the server balance has already risen while the
        // header still shows less, so the final text appearing at once would mean no count-up took
        // place.
        Assert.False(Shows(Chips(chips)));
        Assert.True(run.Until(() => Shows(Chips(chips))), "count-up to " + chips);
    }

    [Fact]
    public void TheDailyBonusOpensByItselfAndClaimingCountsTheHeaderUp()
    {
        using (var run = new ProgramRun())
        {
            run.SignIn();
            // A new user gets this window once the lobby loads, with no click.
            Assert.True(run.Until(() => Active(Pop + "DAILY_BONUS(Root)")), "daily bonus window");
            Assert.True(Shows(Pop + "DAILY_BONUS(Root)/_textTitle: WELCOME BONUS - DAY 1"));
            ulong before = run.Me.Chip;
            Click(Pop + "DAILY_BONUS(Root)/_btnConfirm");
            Assert.True(run.Until(() => !Active(Pop + "DAILY_BONUS(Root)")));
            // Day 1 pays 10000 chips. This is checked on the server's record, because the header
            // is still counting up.
            Assert.Equal(before + 10000, run.Me.Chip);
            AssertCountsUpTo(run, run.Me.Chip);
            // The server now records day 1 as claimed.
            Assert.Equal(1, run.Me.DailyBonusDay);
            Assert.Empty(Host.Exceptions);
        }
    }

    [Fact]
    public void CollectingTheTimeBonusCreditsChipsAndRestartsTheCountdown()
    {
        using (var run = new ProgramRun())
        {
            run.SignIn();
            // A new user's time bonus is ready at once, so the timer shows the collect prompt
            // instead of a countdown.
            Assert.True(run.Until(() => Shows("ViewTimeBonusTimer/_textTimeBonus: Collect Free Chips!")));
            ulong before = run.Me.Chip;
            Click("ViewTimeBonusTimer/_btnSelf");
            // Opening the window is itself the claim: the client's mMyInfo.Chip reaches the old
            // balance plus 5000 before any close click.
            Assert.True(run.Until(() => DataManager.instance.mMyInfo.Chip == before + 5000), "claimed on opening");
            Assert.True(Shows(TimeBonus + "_timeBonusPop/_rootTImeBonus/_textMoney: " + MoneyFormatter.ToString(5000.0)));
            Click(TimeBonus + "_timeBonusPop/_rootTImeBonus/_btnClose");
            // Checked without Until: closing hides the root at once.
            Assert.False(Active(TimeBonus));
            AssertCountsUpTo(run, run.Me.Chip);
            // The next bonus is 10000 chips, and its time left begins with 0.
            Assert.True(run.Until(() => ShowsStart("ViewTimeBonusTimer/_textTimeBonus: " + MoneyFormatter.ToString(10000.0) + " chips in 0")), "countdown to the next");
            Assert.Empty(Host.Exceptions);
        }
    }

    [Fact]
    public void TheMegaBonusWheelStopsOnTheServersSegmentAndPaysIt()
    {
        // At TimeBonusIndex 4 the timer offers the Mega Bonus instead of free chips.
        using (var run = Returning(me => me.TimeBonusIndex = 4))
        {
            Assert.True(run.Until(() => Shows("ViewTimeBonusTimer/_textTimeBonus: Collect Mega Bonus!")));
            ulong before = run.Me.Chip;
            Click("ViewTimeBonusTimer/_btnSelf");
            // Host.Click returns false while the spin button can't take a click, so Until repeats
            // the click until it succeeds.
            Assert.True(run.Until(() => Host.Click(TimeBonus + "_viewMegaonus/_btnSpinNow")), "spin button ready");
            Assert.True(run.Until(() => Active(TimeBonus + "_timeBonusPop/_btnConfirm")), "wheel stopped");
            // The prize is taken from the server's balance change, not from the screen.
            ulong prize = run.Me.Chip - before;
            int index = DataManager.instance.mMegaBonusSpinIndex.spin_index;
            // spin_index is 1-based: index 3 must have paid mMegaBonusWheelInfo[2].chip.
            Assert.Equal(prize, DataManager.instance.mMegaBonusWheelInfo[index - 1].chip);
            Assert.True(Shows(TimeBonus + "_timeBonusPop/_btnConfirm/_textPrize: " + MoneyFormatter.ToString((double)prize)));
            float angle = Host.Find(TimeBonus + "_viewMegaonus/_wheelTrans").transform.localRotation.eulerAngles.z;
            // Segment index sits at 30 * index degrees. The difference is folded into -180..180
            // before the ±15 check. Angle 95 with index 3 gives 5 % 360 = 5, then 545 % 360 = 185,
            // then 5. Angle 2 with index 12 gives -358 (C#'s % keeps the sign), then 182, then 2,
            // so the wrap at 360 still passes.
            Assert.InRange(((angle - 30 * index) % 360 + 540) % 360 - 180, -15, 15);
            Click(TimeBonus + "_timeBonusPop/_btnConfirm");
            AssertCountsUpTo(run, run.Me.Chip);
            // Collecting the Mega Bonus resets the server's bonus step to 0.
            Assert.Equal(0, run.Me.TimeBonusIndex);
            Assert.Empty(Host.Exceptions);
        }
    }

    [Fact]
    public void TheDailyMissionsShowTitlesRewardsProgressAndTimeLeft()
    {
        using (var run = new ProgramRun())
        {
            run.SignIn();
            // Opens the daily missions window from the lobby opener.
            Click("UiOpenerMission/_btnMissionNormal");
            // Waiting on the row named with #2, the second clone, means both rows exist before the
            // first one is read.
            Assert.True(run.Until(() => Shows(Missions + "_viewMissionTemplet(Clone)#2/_textTitle: Win 3 hands today")), "mission rows");
            Assert.True(Shows(Missions + "_viewMissionTemplet(Clone)/_textTitle: Reach level 5"));
            // The level mission reads the new user's level 1 against the target of 5.
            Assert.True(Shows(Missions + "_viewMissionTemplet(Clone)/_textPrograss: 1/5"));
            Assert.True(Shows(Missions + "_viewMissionTemplet(Clone)/_textRewardChip: " + MoneyFormatter.ToStringActionBtns(50000)));
            Assert.True(Shows(Missions + "_viewMissionTemplet(Clone)/gem/_textRewardGem: ×5"));
            Assert.True(Shows(Missions + "_viewMissionTemplet(Clone)#2/_textPrograss: 0/3"));
            Assert.True(ShowsStart(Missions + "_viewMissionTemplet(Clone)#2/_textTimeLeft: "), "time left");
            // At 0/3 the claim button stays hidden.
            Assert.False(Active(Missions + "_viewMissionTemplet(Clone)#2/_btnClaim"));
            Assert.Empty(Host.Exceptions);
        }
    }

    [Fact]
    public void ClaimingACompletedMissionRefreshesTheListAndRaisesTheBalance()
    {
        // Three wins today meet the "Win 3 hands today" target, so the returning user starts with
        // a claimable mission.
        using (var run = Returning(me => me.Wins[Today] = 3))
        {
            // With a claimable mission the opener shows its highlighted button instead of the
            // normal one.
            Assert.True(run.Until(() => Active("UiOpenerMission/_btnMissionHightLight")), "opener lit");
            Click("UiOpenerMission/_btnMissionHightLight");
            string claim = Missions + "_viewMissionTemplet(Clone)#2/_btnClaim";
            Assert.True(run.Until(() => Active(claim)), "claim button");
            ulong before = run.Me.Chip;
            Click(claim);
            // After the claim the row is rebuilt without its claim button but still reads 3/3.
            Assert.True(run.Until(() => !Active(claim) && Shows(Missions + "_viewMissionTemplet(Clone)#2/_textPrograss: 3/3")), "list refreshed");
            Assert.Equal(before + 20000, run.Me.Chip);
            // The client keeps a total of claimed chips in ClaimChips. The header count-up below
            // follows the closing of the window.
            Assert.Equal(20000UL, DataManager.instance.mMission.ClaimChips);
            Click(Pop + "DAILY_MISSION(Root)/_btnClose");
            AssertCountsUpTo(run, run.Me.Chip);
            // With nothing left to claim, the opener returns to its normal button.
            Assert.True(Active("UiOpenerMission/_btnMissionNormal"));
            Assert.Empty(Host.Exceptions);
        }
    }

    [Fact]
    public void AMissionUpdatePushedByTheServerLightsTheOpenerAndAtATableShowsTheToast()
    {
        // TableTests.Start builds a run for table play; sign-in is a separate step here.
        using (var run = TableTests.Start())
        {
            run.SignIn();
            Assert.True(run.Until(() => Active("UiOpenerMission/_btnMissionNormal")));
            // The server counts two wins and pushes the mission change without any request from
            // the client.
            for (int i = 0; i < 2; i++)
                run.Server.CountWin(run.Me);
            // Index 1 of the client's mission list is the wins mission; the wait ends when the
            // pushed value 2 has arrived.
            Assert.True(run.Until(() => DataManager.instance.mMission.GetMissionCount() > 1 && DataManager.instance.mMission.GetMissions[1].value == 2), "pushed");
            // In the lobby the push updates the data only, and no toast appears.
            Assert.False(Active("Ui/ViewToastMission"));

            // At a table the first hand dealt levels the user up: the level mission's toast shows the new level.
            run.Me.Exp = DataDIc.GetNextExp(1) - 1;
            // signIn: false because this run is already signed in.
            TableTests.Sit(run, signIn: false);
            const string Toast = "Ui/ViewToastMission/";
            Assert.True(run.Until(() => Shows(Toast + "progress/_textPrograss: 2/5"), 300), "level toast");
            Assert.True(Shows(Toast + "_textLevel: LV.2") && Shows(Toast + "gem/_textRewardGem: ×5"));
            // The wins mission's toast after it shows no gem reward.
            run.Server.CountWin(run.Me);
            Assert.True(run.Until(() => Shows(Toast + "_textTitle: Win 3 hands today")), "toast");
            Assert.False(Active(Toast + "gem"));
            // The toast hides by itself, with no click.
            Assert.True(run.Until(() => !Active("Ui/ViewToastMission")), "toast hides");
            // A win past the target changes no progress ("3/3", never "4/3").
            run.Server.CountWin(run.Me);
            // Until is expected to give false: over the whole wait the wins mission's value must
            // stay at 3.
            Assert.False(run.Until(() => DataManager.instance.mMission.GetMissions[1].value > 3, 2));
            TableTests.ToLobby();
            // Back in the lobby the opener is lit, because the wins mission reached 3/3 at the
            // table.
            Assert.True(run.Until(() => InLobby && Active("UiOpenerMission/_btnMissionHightLight"), 300), "opener lit");
            Assert.Empty(Host.Exceptions);
        }
    }

    [Fact]
    public void AUserInfoPushUpdatesChipsGemsLevelNameAndCountryWhereTheyShow()
    {
        using (var run = new ProgramRun())
        {
            run.SignIn();
            Click("UiOpenerMission/_btnMissionNormal");
            // Waiting on LV.1 ensures the missions window is built, so the later level change has
            // a row to update.
            Assert.True(run.Until(() => Shows(Missions + "_viewMissionTemplet(Clone)/_textLevel: LV.1")));
            Click("UiLobby/_btnMyProfile");
            string profile = Pop + "USERINFO_MINE(Root)/InforProfile/userInfo/_textUsername: ";
            Assert.True(run.Until(() => ShowsStart(profile)), "my profile");
            var me = run.Me;
            me.Chip = 4321000;
            me.Gem = 77;
            me.Level = 3;
            me.Name = "Renamed";
            me.CountryCode = "de";
            // One push carries all five edited fields of the record. The assertions below each
            // check a different place on screen or in the data that the push must reach.
            run.Server.Send(me.Uid, new UPDATE_USER_INFO_NOTI { err = 0, user_info = me.Info() });
            Assert.True(run.Until(() => Shows(Chips(4321000))), "chips");
            Assert.True(Shows("UiLobby/_textGem: 77"));
            Assert.True(run.Until(() => Shows(Missions + "_viewMissionTemplet(Clone)/_textLevel: LV.3")), "level in the missions");
            Assert.True(Shows(profile + "Renamed"));
            // The country is checked in the client data, not on screen.
            Assert.Equal("de", DataManager.instance.mMyInfo.country_code);
            Assert.Empty(Host.Exceptions);
        }
    }

    [Fact]
    public void TheDailyRankingShowsTodayAndPastDaysWithTop3MyRankAndTheCountdown()
    {
        // Two wins today give the user points in today's ranking.
        using (var run = Returning(me => me.Wins[Today] = 2))
        {
            Click("UiOpenerRank/_btnRankNormal");
            // Row 0 of the item controller holds the first-ranked name.
            Assert.True(run.Until(() => ShowsStart(Rank + "bg_popup/ranking/_itemController/0/_textname: ")), "today's rows");
            var today = DataManager.instance.mRankDaily.GetRankInforOther.ranking_table;
            // Ranks run 1..Count in list order, with no gap or repeat.
            Assert.Equal(Enumerable.Range(1, today.Count), today.Select(r => r.ranking));
            // More than three rows, so the list goes past the top-three block.
            Assert.True(today.Count > 3);
            Assert.True(Active(Rank + "bg_popup/_viewRankTopUsers/top3/profile"));
            // Single fails if the user is missing from the list or appears twice.
            var mine = today.Single(r => r.user_info.uid == run.Me.Uid);
            Assert.True(Shows(Rank + "bg_popup/_viewRankMyinfor/_textRank: " + mine.ranking));
            // Rich text: the name in white, then a tab and the win count in green.
            Assert.True(Shows(Rank + "bg_popup/_viewRankMyinfor/_textUserInfor: <color=white>" + run.Me.Name + "</color><color=#3dbb00>\tWins 2</color>"));
            Assert.True(Shows(Rank + "_textStart: End in"));
            Assert.True(ShowsStart(Rank + "_textTime: "));

            Click(Rank + "_btnPre");
            // Formatted with the invariant culture: the month has no leading zero but the day
            // does.
            string date = DateTime.Now.AddDays(-1).ToString("yyyy/M/dd", System.Globalization.CultureInfo.InvariantCulture);
            Assert.True(run.Until(() => Shows(Rank + "_textTimePredate: " + date)), "yesterday");
            Assert.Equal(Today - 1, DataManager.instance.mRankDaily.GetRankInforOther.daily_ranking_uid);
            // Reload is hidden on a past day.
            Assert.False(Active(Rank + "_btnReload"));
            // Days 2 to 6 back each load their own ranking, which is matched by daily_ranking_uid.
            for (ulong back = 2; back <= 6; back++)
            {
                Click(Rank + "_btnPre");
                Assert.True(run.Until(() => DataManager.instance.mRankDaily.GetRankInforOther.daily_ranking_uid == Today - back), "day -" + back);
            }
            // At six days back the button takes no click, so that is the furthest day reachable.
            Assert.False(Host.Click(Rank + "_btnPre"));
            Assert.Empty(Host.Exceptions);
        }
    }

    [Fact]
    public void ATop3PlaceOfAFinishedDayIsClaimedFromTheRanking()
    {
        // 1000 wins yesterday put the user first for a finished day whose prize is unclaimed.
        using (var run = Returning(me => me.Wins[Today - 1] = 1000))
        {
            // An unclaimed prize lights the rank opener and leaves its normal button hidden.
            Assert.False(Active("UiOpenerRank/_btnRankNormal"));
            Click("UiOpenerRank/_btnRankHighLight");
            Assert.True(run.Until(() => Shows(Rank + "bg_popup/rankFinished/_textRank: 1st Rank")), "prize day");
            // First place shows $100K; the claim below pays exactly 100000.
            Assert.True(Shows(Rank + "bg_popup/rankFinished/_textPrize: $100K"));
            ulong before = run.Me.Chip;
            Click(Rank + "bg_popup/rankFinished/_btnPrize");
            // Claiming leaves the finished-day view and brings up today's ranking.
            Assert.True(run.Until(() => !Active(Rank + "bg_popup/rankFinished") && Active(Rank + "bg_popup/ranking")), "back to today");
            Assert.Equal(before + 100000, run.Me.Chip);
            // The server records the paid day in RankPrizesClaimed.
            Assert.Contains(Today - 1, run.Me.RankPrizesClaimed);
            Click(Rank + "_btnClose");
            AssertCountsUpTo(run, run.Me.Chip);
            Assert.Empty(Host.Exceptions);
        }
    }

    [Fact]
    public void AMissionIsClaimableOnlyInRewardStateOnceItHasStarted_AndClaimsAddUp()
    {
        using (var run = new ProgramRun())
        {
            run.SignIn();
            var missions = DataManager.instance.mMission;
            Assert.True(run.Until(() => missions.GetMissionCount() == 2));
            // Builds the wins mission for slot 1 with a chosen state and create_datetime. Its
            // value of 3 already meets param_1 of 3, so only the state and the start time decide
            // whether it can be claimed.
            Func<int, ulong, USER_MISSION_INFO> wins = (state, created) => new USER_MISSION_INFO
            {
                mission_slot = 1, state = state, value = 3, create_datetime = created,
                mission_info = new MISSION_INFO { mission_code = 10002, param_1 = 3, reward_chip = 20000, reward_gem = 2 }
            };
            // State 1 is not claimable, even with the target met.
            missions.UpdateMission(wins(1, 0));
            Assert.False(missions.HasCompletedMission());
            // State 2 with a start time an hour past GetDBTimestamp is not claimable yet.
            missions.UpdateMission(wins(2, DataManager.instance.GetDBTimestamp() + 3600));
            Assert.False(missions.HasCompletedMission());
            // State 2 with create_datetime 0 is claimable.
            missions.UpdateMission(wins(2, 0));
            Assert.True(missions.HasCompletedMission());
            // The update for mission_slot 1 sits at index 1 of GetMissions, and it is the only
            // mission in state 2.
            Assert.Same(missions.GetMissions[1], missions.GetMissions.Single(m => m.state == 2));

            // Two claims of the same mission add up: 2 × 20000 = 40000 chips and 2 × 2 = 4 gems.
            missions.ClaimMission(missions.GetMissions[1]);
            missions.ClaimMission(missions.GetMissions[1]);
            Assert.Equal(40000UL, missions.ClaimChips);
            Assert.Equal(4UL, missions.ClaimGems);
            // ClaimRewardReset sets the chip total back to 0.
            missions.ClaimRewardReset();
            Assert.Equal(0UL, missions.ClaimChips);
        }
    }

    [Fact]
    public void APastDaysRankingIsKeptByDayWhileTodayIsAskedForAgain()
    {
        // One win on each day gives 1 point in both today's and yesterday's ranking.
        using (var run = Returning(me => { me.Wins[Today] = 1; me.Wins[Today - 1] = 1; }))
        {
            Click("UiOpenerRank/_btnRankNormal");
            Func<int> myPoints = () => DataManager.instance.mRankDaily.GetRankInforMine.point;
            Assert.True(run.Until(() => Active(Rank + "bg_popup/ranking") && myPoints() == 1));
            Click(Rank + "_btnPre");
            Assert.True(run.Until(() => DataManager.instance.mRankDaily.GetRankInforOther.daily_ranking_uid == Today - 1 && myPoints() == 1));

            // After both days are loaded, the server's wins are cleared. A fresh request now
            // returns 0 points, while a kept copy still holds 1.
            run.Me.Wins.Clear();
            Click(Rank + "_btnNext");
            // Today is requested again, so its points drop to 0.
            Assert.True(run.Until(() => myPoints() == 0), "today asked for again");
            Click(Rank + "_btnPre");
            Assert.True(run.Until(() => DataManager.instance.mRankDaily.GetRankInforOther.daily_ranking_uid == Today - 1));
            // Polls a condition that is never true just to let two units of waiting pass, so a
            // late reply would land before the check.
            run.Until(() => false, 2);
            // Yesterday still shows 1 point, so it came from the kept copy and not from the
            // server, whose wins are now empty.
            Assert.Equal(1, myPoints());
            Assert.True(Shows(Rank + "bg_popup/_viewRankMyinfor/_textRank: " + DataManager.instance.mRankDaily.GetRankInforMine.ranking));
        }
    }

    [Fact]
    public void TheTimeBonusCountdownTurnsIntoTheCollectPromptWhenItRunsOut()
    {
        // At step 1, LastTimeBonus set 14400 - 3 seconds ago leaves 3 seconds of a 14400-second
        // wait.
        using (var run = Returning(me => { me.TimeBonusIndex = 1; me.LastTimeBonus = Server.Now - 14400 + 3; }))
        {
            string timer = "ViewTimeBonusTimer/_textTimeBonus: ";
            // The countdown reads 00:00:0 and then its last digit.
            Assert.True(run.Until(() => ShowsStart(timer + MoneyFormatter.ToString(10000.0) + " chips in 00:00:0")), "countdown");
            // While counting down, the timer button takes no click.
            Assert.False(Host.Click("ViewTimeBonusTimer/_btnSelf"));
            // When the wait runs out, the text turns into the collect prompt with no new sign-in.
            Assert.True(run.Until(() => Shows(timer + "Collect Free Chips!"), 600), "collect prompt");
            Assert.True(Active("ViewTimeBonusTimer/_completSprite"));
            Click("ViewTimeBonusTimer/_btnSelf");
            Assert.True(run.Until(() => Active(TimeBonus)));
        }
    }
}
