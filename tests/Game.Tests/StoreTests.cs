/*
 * Exercises the lobby's store and tournament flows against the in-process server, starting from a
 * signed-in user. Purchases go through a billing layer that pays only for products marked with
 * UnityPurchasing.SetPaidForTest, so each purchase test tries unpaid first and then paid.
 * Tournament tests open a card's detail, press a round's enter button, and check the balance in
 * DataManager against the server user run.Me. They also check which scene the entry leads to. The
 * helpers below build element paths, raise a user's level, and push a server-side balance to the
 * client.
 */
using System;
using System.Collections.Generic;
using CYDARIA.Packet;
using GameServer;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityHost;
using Xunit;
using static ProgramRun;

/// <summary>The store and tournament jobs of the lobby, each from the program's start, and the rules they rest on.</summary>
[Collection("program")]
public class StoreTests
{
    /// <summary>
    /// Every popup is parented under this root, so the store, detail and rule paths all hang off
    /// it.
    /// </summary>
    const string Pop = "Ui/_rootPop/";
    const string Store = Pop + "STORE_ALL(Root)/";
    const string Detail = Pop + "TOURNAMENT_DETAIL(Root)/viewRoot/";
    const string Rule = Pop + "TOURNAMENT_RULE(Root)/";

    /// <summary>
    /// Duplicate card objects are told apart by a "#n" suffix from the second on. Card(1) yields
    /// ".../_templet(Clone)/" and Card(3) yields ".../_templet(Clone)#3/".
    /// </summary>
    static string Card(int n) => "TournamentPre/_parentOfTournament/_templet(Clone)" + (n > 1 ? "#" + n : "") + "/";
    /// <summary>
    /// Builds the screen line a chip label shows, as "bar/_textChip: " followed by the
    /// comma-formatted amount with its currency mark.
    /// </summary>
    static string Chips(string bar, ulong chips) => bar + "/_textChip: " + MoneyFormatter.ToStringComma(chips, true);

    /// <summary>A user of the given level (the cards' locks are set when the lobby opens), signed in again.</summary>
    static ProgramRun AtLevel(int level)
    {
        // Signing in first makes the server hold the user, so its level can be set there.
        var run = new ProgramRun();
        run.SignIn();
        run.Me.Level = level;
        // The restart makes the lobby build the cards' locks again with the new level.
        run.Start();
        Assert.True(run.Until(() => InLobby), "lobby");
        return run;
    }

    /// <summary>The server's balance pushed to the client, as after any change on its side.</summary>
    static void SetBalance(ProgramRun run, ulong chips, ulong gems)
    {
        run.Me.Chip = chips;
        run.Me.Gem = gems;
        // run.Me.Info() carries the new balance. The notice is what makes the client update its
        // copy.
        run.Server.Send(run.Me.Uid, new UPDATE_USER_INFO_NOTI { err = 0, user_info = run.Me.Info() });
        // Waits until both numbers have reached the client's mMyInfo, so callers can rely on the
        // new balance at once.
        Assert.True(run.Until(() => DataManager.instance.mMyInfo.Gem == gems && DataManager.instance.mMyInfo.Chip == chips));
    }

    /// <summary>The n-th card's detail (the face-off notice accepted on the first), loaded.</summary>
    static void OpenDetail(ProgramRun run, int card) => run.OpenTournament(card);

    static void Enter(int round) => Click(Detail + "_roundParent/round" + round + "/_btnEnterTournament");

    /// <summary>A purchase answer reached the client (the request went out and the server took it).</summary>
    static Func<bool> Answered()
    {
        bool answered = false;
        // The handler must be added before the click so the reply cannot be missed. Once true, the
        // flag stays true whatever arrives later.
        ServerManager.instance._eReceiveResData += t => answered |= t == TypeProtocol.STORE_PURCHASE_RES;
        return () => answered;
    }

    [Fact]
    public void TheStoreSellsChipsOnlyWhenBillingAnswersPaid()
    {
        using (var run = new ProgramRun())
        {
            run.SignIn();
            ulong before = run.Me.Chip;
            Click("UiLobby/_btnMyProfile");
            Assert.True(run.Until(() => Active(Pop + "USERINFO_MINE(Root)/InforProfile/userInfo/_btnChip")), "profile");
            Click(Pop + "USERINFO_MINE(Root)/InforProfile/userInfo/_btnChip");
            Assert.True(Shows(Store + "_rootOfProductList/CHIP_5M/Text: $5M CHIPS"));
            Click(Store + "_rootOfProductList/CHIP_5M/btnConfirm");
            // No payment was marked, so after a wait the server's chips are unchanged and the
            // store stays open.
            run.Until(() => false, 1);
            Assert.Equal(before, run.Me.Chip);
            Assert.True(Active(Store));

            // From here on, billing answers this product as paid.
            UnityPurchasing.SetPaidForTest("pro_chip_5m");
            Click(Store + "_rootOfProductList/CHIP_5M/btnConfirm");
            Assert.True(run.Until(() => !Active(Store)), "store closes");
            // A paid 5M chip pack adds exactly 5,000,000 to the server's balance.
            Assert.Equal(before + 5000000, run.Me.Chip);
            // The header does not jump to the new total. It reaches it over following frames.
            Assert.False(Shows(Chips("UiLobby", run.Me.Chip)));
            Assert.True(run.Until(() => Shows(Chips("UiLobby", run.Me.Chip))), "header counts up");
            Assert.Empty(Host.Exceptions);
        }
    }

    [Fact]
    public void TheGemShopAtTheTableSellsGems()
    {
        using (var run = new ProgramRun())
        {
            run.SignIn();
            // With zero gems, the seat's camera button leads to the gem shop instead of opening a
            // camera view.
            SetBalance(run, run.Me.Chip, 0);
            Click("UiLobby/_btnPlayNow");
            Click(Pop + "PLAY_NOW(Root)/_btnConfirm");
            Assert.True(run.Until(() => Host.ActiveScene == "Game" && DataManager.instance.mMyGameInfo != null), "table");
            // Player1 is the first view slot beside the user's own. The test waits for a bot to be
            // seated there.
            Assert.True(run.Until(() => Active("TableManager/_playerListParent/Player1/Main/Infor/_userObject")), "a bot beside me");
            Click("TableManager/_playerListParent/Player1/Main/Infor/_userObject/_btnUserProfile");
            Click(Pop + "CAM_MANAGE(Root)/_btnResult");
            Assert.True(Active(Pop + "STORE_GEM(Root)"));

            // Pressing unpaid leaves the gems at 0. The paid press that follows grants the 11 gems
            // the product carries.
            Click(Pop + "STORE_GEM(Root)/_btnThird");
            run.Until(() => false, 1);
            Assert.Equal(0UL, run.Me.Gem);
            UnityPurchasing.SetPaidForTest("pro_gem_11");
            Click(Pop + "STORE_GEM(Root)/_btnThird");
            Assert.True(run.Until(() => !Active(Pop + "STORE_GEM(Root)")), "gem shop closes");
            Assert.Equal(11UL, run.Me.Gem);
            Assert.True(run.Until(() => Shows("TopBar/_textGem: 11")));
        }
    }

    [Fact]
    public void TheLobbyListsTheTournamentsWithBuyInsAndLevelLocks()
    {
        using (var run = new ProgramRun())
        {
            run.SignIn();
            Assert.True(Shows(Card(1) + "_textTournamentTitleLocal: Rookie Cup"));
            // A tag after the path shows the button's state: "[click]" is pressable and
            // "[blocked]" is locked.
            Assert.True(Shows(Card(1) + "_btnConfirm [click]"));
            Assert.True(Shows(Card(3) + "_textTournamentType: WORLD TOURNAMENT"));
            Assert.True(Shows(Card(3) + "_textTournamentTitleWorld: World Open"));
            // A world tournament shows both a chip and a gem buy-in, and its minimum level locks
            // it for a fresh user.
            Assert.True(Shows(Card(3) + "_textBuyinChip: $3,000"));
            Assert.True(Shows(Card(3) + "_textBuyinGem: ×5"));
            Assert.True(Shows(Card(3) + "_textTournamentMinimumLevel: LEVEL 15"));
            Assert.True(Shows(Card(3) + "_btnConfirm [blocked]"));
        }
    }

    [Fact]
    public void ATournamentsDetailShowsItsRoundsAndPrizesAfterTheFaceOffNoticeOnce()
    {
        using (var run = new ProgramRun())
        {
            run.SignIn();
            Click(Card(1) + "_btnConfirm");
            // The face-off notice comes only on the first opening. The second click at the end
            // goes straight to the detail.
            Assert.True(Active(Pop + "FACEOFF_ALERT(Root)"));
            Click(Pop + "FACEOFF_ALERT(Root)/_btnOk");
            Assert.True(run.Until(() => Shows(Detail + "_textTitle: Rookie Cup")));
            // Round 2 of the first card shows a 10K buy-in, nine players, and a third-place prize
            // of 45K chips plus 20 gems.
            Assert.True(Shows(Detail + "_roundParent/round2/_textBuyinChip: $10K"));
            Assert.True(Shows(Detail + "_roundParent/round2/_textRoundPlayerCount: 9 Player"));
            Assert.True(Shows(Detail + "_roundParent/round2/_objPrize3rd/prize1/_textPrizeChip: $45K"));
            Assert.True(Shows(Detail + "_roundParent/round2/_objPrize3rd/prize1/_textPrizeGem: ×20"));

            Click(Pop + "TOURNAMENT_DETAIL(Root)/btnClose");
            Click(Card(1) + "_btnConfirm");
            Assert.False(Active(Pop + "FACEOFF_ALERT(Root)"));
            Assert.True(Active(Pop + "TOURNAMENT_DETAIL(Root)"));
        }
    }

    [Fact]
    public void TheRulesShowEachRoundsBuyInStackAndBlinds()
    {
        using (var run = new ProgramRun())
        {
            run.SignIn();
            OpenDetail(run, 1);
            Click(Detail + "_btnRules");
            Assert.True(Shows(Rule + "_objPrizeFirst/_viewRoundRuleFirst/_textBuyin: BUY-IN: $1,000"));
            Assert.True(Shows(Rule + "_objPrizeSecond/_viewRoundRuleSecond/_textStartStakes: Starting stake: $100K"));
            // The doubled backslash matches a literal backslash-n, which is how the screen dump
            // shows a line break in a label.
            Assert.True(Shows(Rule + "_objPrizeSecond/_viewRoundRuleSecond/_textBlindsStart: Blinds start on: 100/1000\\nRaised every 3min"));
            Click(Rule + "_toggleFaceOff");
            Assert.True(Active(Rule + "_objFaceoff"));
            Click(Rule + "_btnBack");
            Assert.False(Active(Pop + "TOURNAMENT_RULE(Root)"));
            Assert.Empty(Host.Exceptions);
        }
    }

    [Fact]
    public void EnteringPaysTheBuyInAndLoadsTheTableAsATournament()
    {
        using (var run = new ProgramRun())
        {
            run.SignIn();
            ulong chips = DataManager.instance.mMyInfo.Chip;
            OpenDetail(run, 1);
            Enter(1);
            // The buy-in leaves the client's balance at once, before the table scene loads. The
            // tournament scene type is already set then and still set after the load.
            Assert.Equal(chips - 1000, DataManager.instance.mMyInfo.Chip);
            Assert.Equal(TypeScene.Tournament, GameData.CurrentScene);
            Assert.True(run.Until(() => Host.ActiveScene == "Game"), "table scene");
            Assert.Equal(TypeScene.Tournament, GameData.CurrentScene);
        }
    }

    [Fact]
    public void AnEntryShortOfGemsOpensTheStoreAndSpendsNothing()
    {
        using (var run = AtLevel(20))
        {
            // Four gems is one short of card 3's five-gem buy-in.
            SetBalance(run, run.Me.Chip, 4);
            OpenDetail(run, 3);
            Enter(1);
            Assert.True(Active(Store));
            Assert.Equal(4UL, DataManager.instance.mMyInfo.Gem);
            Assert.Equal(run.Me.Chip, DataManager.instance.mMyInfo.Chip);
            // A shortfall opens the store, takes neither chips nor gems, and leaves the scene type
            // at Lobby.
            Assert.Equal(TypeScene.Lobby, GameData.CurrentScene);
        }
    }

    [Fact]
    public void AWorldTournamentTakesChipsAndGemsTogether()
    {
        using (var run = AtLevel(20))
        {
            OpenDetail(run, 3);
            Enter(1);
            // The expected values come from run.Me as it stands now. The client must show 3000
            // chips and 5 gems less than that, taken together.
            Assert.Equal(run.Me.Chip - 3000, DataManager.instance.mMyInfo.Chip);
            Assert.Equal(run.Me.Gem - 5, DataManager.instance.mMyInfo.Gem);
            Assert.Equal(TypeScene.Tournament, GameData.CurrentScene);
        }
    }

    [Fact]
    public void ACardOpensFromItsMinimumLevel()
    {
        using (var run = AtLevel(10))
        {
            // At level 10 the second card is open and unlocked, while the third still needs 15.
            Assert.True(Shows(Card(2) + "_btnConfirm [click]"));
            Assert.False(Active(Card(2) + "_spriteLock"));
            Assert.True(Shows(Card(3) + "_btnConfirm [blocked]"));
        }
    }

    [Fact]
    public void NoTournamentIsEnteredWithin40MinutesOfMaintenance()
    {
        using (var run = new ProgramRun())
        {
            // Maintenance begins 39 minutes from the server's now, inside the 40-minute block.
            run.Server.Maintenances.Add(new MAINTENANCE_INFO { begin_datetime = Server.Now + 39 * 60, end_datetime = Server.Now + 99 * 60 });
            run.SignIn();
            ulong chips = DataManager.instance.mMyInfo.Chip;
            OpenDetail(run, 1);
            Enter(1);
            run.Until(() => false, 1);
            Assert.Equal(chips, DataManager.instance.mMyInfo.Chip);
            Assert.Equal("Lobby", Host.ActiveScene);
            // Unlike a gem shortfall, a maintenance block opens no store. Chips and scene stay as
            // they were.
            Assert.False(Active(Store));
        }
    }

    [Fact]
    public void APaidRoundEntersOnlyWhenBillingAnswersPaid()
    {
        using (var run = AtLevel(20))
        {
            OpenDetail(run, 3);
            // This round is bought with money, so its buy-in label shows a price instead of chips.
            Assert.True(Shows(Detail + "_roundParent/round2/_textBuyinChip: $1.99 USD"));
            var answered = Answered();
            Enter(2);
            run.Until(() => false, 1);
            // No purchase reply means no purchase request reached the server while billing was
            // unpaid.
            Assert.False(answered());
            Assert.Equal(TypeScene.Lobby, GameData.CurrentScene);
            Assert.Equal(run.Me.Chip, DataManager.instance.mMyInfo.Chip);

            UnityPurchasing.SetPaidForTest("pro_tm_103");
            Enter(2);
            // Once billing pays, the purchase reply arrives and the table scene loads as a
            // tournament.
            Assert.True(run.Until(() => answered() && Host.ActiveScene == "Game"), "entered");
            Assert.Equal(TypeScene.Tournament, GameData.CurrentScene);
        }
    }
}
