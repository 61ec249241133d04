/*
 * Drives the table's side features through the running client from a fresh start, using the Start,
 * Sit, Slot and TableOf helpers from the TableTests import together with ProgramRun's clicks and
 * screen queries. Each test seats the user, works popups by object path, and checks both the
 * screen dump and the in-process server's state: users, seats, camera arrays, video peers and
 * items. The local helpers open the emoticon and option popups, find the view slot that shows a
 * given name, and seat a bot account and wait until the client shows it. Some tests change server
 * pacing, such as WatchSeconds, BotSeconds and ShowdownSeconds, partway through to control when
 * bots act.
 */
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using DarkTonic.MasterAudio;
using GameServer;
using HoldemHand;
using UnityEngine;
using UnityEngine.UI;
using UnityHost;
using Xunit;
using static ProgramRun;
using static TableTests;

/// <summary>The table's extras (menu, options, camera, video chat, chat, emoticons, items, strength, invitations, gamble), each from the program's start.</summary>
[Collection("program")]
public class TableExtrasTests
{
    /// <summary>
    /// Each prefix ends with a slash so a child name can be appended directly.
    /// </summary>
    const string Pop = "Ui/_rootPop/", Options = Pop + "MENU_OPTION_LIST(Root)/", Cam = Pop + "CAM_MANAGE(Root)/", Emo = Pop + "EMOTICON_PANNEL(Root)/";

    /// <summary>Opens the emoticon panel and waits for its first frame (the monkey pack, owned: no unlock button).</summary>
    static void OpenEmoticons(ProgramRun run)
    {
        // The wait goes on until the purchase button is gone as well as the tabs being shown, so
        // clicks made right after this land on the owned pack.
        Click("TopBar/_btnEmoticon");
        Assert.True(run.Until(() => Active(Emo + "tabs") && !Active(Emo + "_btnPurchase")), "emoticon panel");
    }

    static void OpenOptions()
    {
        Click("TopBar/_btnMenu");
        Click(Pop + "MENU_OPTION(Root)/_btnOption");
    }

    /// <summary>The view slot where a seated player's name shows (-1 none).</summary>
    static int SlotOf(string name) => Enumerable.Range(0, 9).FirstOrDefault(i => Shows(Slot(i) + "Infor/_userObject/_textUsername: " + name), -1);

    /// <summary>Seats a bot account beside the user and waits until the user's client shows it.</summary>
    static (User bot, int seat, int slot) SeatBot(ProgramRun run, string name = "Alice")
    {
        // Bot accounts already exist on the server under the name with a "bot:" prefix.
        var bot = run.Server.FindUser("bot:" + name);
        Assert.True(run.Server.SitAt(bot, TableOf(run)));
        // The check is greater than zero because slot 0 is the user's own seat and SlotOf returns
        // -1 while the name is not shown.
        Assert.True(run.Until(() => SlotOf(name) > 0), name + " seated");
        // The server's seat index and the client's view slot are returned separately because they
        // need not be equal.
        return (bot, TableOf(run).SeatOf(bot), SlotOf(name));
    }

    [Fact]
    public void TheMenuResumesAndOpensTheOptions()
    {
        using (var run = Start())
        {
            Sit(run);
            Click("TopBar/_btnMenu");
            Click(Pop + "MENU_OPTION(Root)/_btnResume");
            // Resume only closes the menu. Option, clicked next, also closes the menu while it
            // opens the option list.
            Assert.False(Active(Pop + "MENU_OPTION(Root)"));
            OpenOptions();
            Assert.False(Active(Pop + "MENU_OPTION(Root)"));
            Assert.True(Shows(Options + "sound/state/_textOnOff: ON"));
            Click(Options + "_btnClose");
            Assert.False(Active(Pop + "MENU_OPTION_LIST(Root)"));
        }
    }

    [Fact]
    public void MutingSetsTheEffectBusAndIsSavedOnClose()
    {
        using (var run = Start())
        {
            Sit(run);
            OpenOptions();
            Click(Options + "sound/_btnConfirm");
            Assert.True(Shows(Options + "sound/state/_textOnOff: OFF"));
            // Muting sets the in-game effect bus to 0 at once, but the stored preference changes
            // only when the popup is closed.
            Assert.Equal(0f, MasterAudio.GetBusVolume("IN_GAME_EFFECT"));
            Click(Options + "_btnClose");
            Assert.Equal(0f, PlayerPrefs.GetFloat("KEY_OPTION_SOUND"));
            OpenOptions();
            Click(Options + "sound/_btnConfirm");
            // Unmuting from a volume of 0 sets 0.1 rather than restoring silence. For example, a
            // muted volume of 0 is turned back on at 0.1, and the slider shows 0.1.
            Assert.Equal(0.1f, MasterAudio.GetBusVolume("IN_GAME_EFFECT"));
            Assert.True(Shows(Options + "sound/_sliderSound [slider]: 0.1"));
            // Muted, then a saved volume of 0.5 (another window's): reopening shows it, on.
            Click(Options + "sound/_btnConfirm");
            Click(Options + "_btnClose");
            // The volume is written straight into GameData while the popup is closed. Reopening
            // reads it back, so 0.5 shows and the switch reads ON.
            GameData.SoundVolume = 0.5f;
            OpenOptions();
            Assert.True(Shows(Options + "sound/_sliderSound [slider]: 0.5") && Shows(Options + "sound/state/_textOnOff: ON"));
        }
    }

    [Fact]
    public void VibrationOffIsSavedOnClose()
    {
        using (var run = Start())
        {
            Sit(run);
            OpenOptions();
            Click(Options + "vib/_btnConfirm");
            Assert.True(Shows(Options + "vib/state/_textOnOff: OFF"));
            Assert.False(GameData.isVibOnOff);
            Click(Options + "_btnClose");
            // The stored flag is 1 after vibration is turned off, the opposite sense of
            // GameData.isVibOnOff.
            Assert.Equal(1, PlayerPrefs.GetInt("KEY_OPTION_VIB"));
        }
    }

    [Fact]
    public void MyCameraGoesOffFromTheSeatWidgetAndOnFromTheOptions_AnotherSeatsCameraShowsOnItsSeat()
    {
        using (var run = Start())
        {
            var me = Sit(run);
            // At the server, Camera[0] is 0 while the camera is on and 1 while it is off.
            Assert.True(run.Until(() => me.Camera[0] == 0), "camera on at entry");
            Click("VIewPlayerCam/_btnSelf");
            // Clicking the self button first is what brings up the cam-off widget that this click
            // goes through.
            Click("VIewPlayerCam/_btnCamOff/_btnSelf");
            Assert.True(run.Until(() => me.Camera[0] == 1 && !Active("VIewPlayerCam/_btnCamOff")), "camera off");
            Assert.True(Active("VIewPlayerCam/_spriteCamOff"));
            OpenOptions();
            Assert.True(Shows(Options + "cam/state/_textOnOff: OFF"));
            Click(Options + "cam/_btnConfirm");
            Assert.True(run.Until(() => me.Camera[0] == 0), "camera on");
            Assert.False(Active("VIewPlayerCam/_spriteCamOff"));

            var (bot, seat, slot) = SeatBot(run);
            Assert.True(run.Until(() => Active(Slot(slot) + "Infor/userInfor/spriteCamOn")));
            // The bot's first camera value of 1 means off, so its seat changes from the camera-on
            // sprite to the camera-off sprite.
            TableOf(run).SetCamera(bot, new[] { 1, 0, 1, 0 });
            Assert.True(run.Until(() => Active(Slot(slot) + "Infor/userInfor/spriteCamOff") && !Active(Slot(slot) + "Infor/userInfor/spriteCamOn")));
        }
    }

    [Fact]
    public void WatchingAnotherSeatsCameraConnectsThroughTheCall_CancelHangsUp()
    {
        using (var run = Start())
        {
            var me = Sit(run);
            var (bot, seat, slot) = SeatBot(run);
            Assert.True(run.Until(() => Active(Slot(slot) + "Infor/userInfor/spriteCamOn")));
            Click(Slot(slot) + "Infor/_userObject/_btnUserProfile");
            Assert.True(run.Until(() => Shows(Cam + "_textMsg: Watch poker face")));
            Click(Cam + "_btnResult");
            // Camera[1] holds the watched seat plus one, so 0 means no target; watching seat 0
            // would store 1.
            Assert.True(run.Until(() => me.Camera[1] == seat + 1), "my target at the server");
            Assert.True(Shows(Cam + "_textMsg: CONNECTING..."));
            Assert.True(run.Until(() => Active(Cam + "_connectedObj")), "connected to the bot's call");
            // Single also asserts that exactly one video peer exists on the server.
            var peer = run.Server.VideoPeers.Single();
            Click(Cam + "_btnExit");
            Assert.True(run.Until(() => peer.Ended), "hung up");
            Assert.True(run.Until(() => me.Camera[1] == 0), "target released");
        }
    }

    [Fact]
    public void WithoutGemsTheGemShopOpens()
    {
        using (var run = Start())
        {
            run.SignIn();
            // The gems are zeroed on the server before sitting, so the client loads 0. The next
            // Sit skips sign-in because it already happened.
            run.Me.Gem = 0;
            Sit(run, signIn: false);
            var (bot, seat, slot) = SeatBot(run);
            Click(Slot(slot) + "Infor/_userObject/_btnUserProfile");
            Assert.True(run.Until(() => Shows(Cam + "_btnResult/_textBtn: GET GEMS")));
            Click(Cam + "_btnResult");
            Assert.True(run.Until(() => Active(Pop + "STORE_GEM(Root)")));
        }
    }

    [Fact]
    public void AWatchersRequestIsAnsweredThroughTheCall_HungUpWhenTheWatcherLetsGo()
    {
        using (var run = Start())
        {
            var me = Sit(run);
            var (bot, seat, slot) = SeatBot(run);
            // ProgramRun builds the server with WatchSeconds null; setting it here is what lets
            // the bot start asking to watch.
            run.Server.WatchSeconds = 0.5;
            Assert.True(run.Until(() => bot.Uid == run.Server.VideoPeers.FirstOrDefault()?.Seat.Uid && run.Server.VideoPeers[0].Connected, 300), "the bot watches me through the call");
            var peer = run.Server.VideoPeers[0];
            // The watching bot's target is the user's seat plus one, and the user's Camera[2] of 1
            // marks that the user is being watched.
            Assert.Equal(TableOf(run).SeatOf(run.Me) + 1, peer.Seat.Camera[1]);
            Assert.Equal(1, me.Camera[2]);
            Assert.True(run.Until(() => peer.Ended && peer.Seat.Camera[1] == 0, 300), "the bot lets go and I hang up");
        }
    }

    [Fact]
    public void ATypedLineAndAQuickPhraseShowInTheBubbleAndTheHistory()
    {
        using (var run = Start())
        {
            Sit(run);
            var table = TableOf(run);
            string msg = "Good evening everyone at this table";
            // Chat is used only while it is not the user's turn and no action guide is up, and the
            // same wait is repeated before the quick phrase.
            Assert.True(run.Until(() => table.Turn != table.SeatOf(run.Me) && !Active("ActionBar/Guide"), 300));
            Click("ViewChat/_btnChatOpener");
            Assert.True(Host.Type("ViewChat/_chatPannelObject/_inputField", msg));
            // The 35-character line is broken after 15 and then 14 characters, leaving 6. The
            // screen dump shows each break as a backslash and an n.
            Assert.True(run.Until(() => Shows(Slot(0) + "chat/bubble/_textChat: " + msg.Substring(0, 15) + "\\n" + msg.Substring(15, 14) + "\\n" + msg.Substring(29))), "bubble");
            var history = Host.Find("ViewChat/_chatPannelObject/_scrollview/_contents").transform;
            // History lines put the sender's name in a colour tag, followed by " : " and the text.
            Assert.Contains(Enumerable.Range(0, history.childCount), i => history.GetChild(i).Find("textMsg").GetComponent<Text>().text == "<color=#44d4ff>" + run.Me.Name + "</color> : " + msg);
            // An edit that ends without a submit (the field loses focus), and an empty submit, send nothing.
            Host.Find("ViewChat/_chatPannelObject/_inputField").GetComponent<InputField>().onEndEdit.Invoke("Good");
            Assert.True(Host.Type("ViewChat/_chatPannelObject/_inputField", ""));
            // Hidden and shown again, the chat still takes the table's messages.
            Host.Find("ViewChat").SetActive(false);
            // Turning the view off and on again runs its disable and enable handling before the
            // next message.
            Host.Find("ViewChat").SetActive(true);
            Assert.True(run.Until(() => table.Turn != table.SeatOf(run.Me) && !Active("ActionBar/Guide"), 300));
            Click("ViewChat/_quickMsgParent/quick#2");
            Assert.True(run.Until(() => Shows(Slot(0) + "chat/bubble/_textChat: Nice hand!")), "quick phrase");
            Assert.True(Shows("ViewChat/MiniLine/_textUserName: <color=#44d4ff>" + run.Me.Name + "</color> : Nice hand!"));
            // Checked only after the later messages, so neither the unsubmitted "Good" nor the
            // empty submit ever made a history line.
            Assert.DoesNotContain(Enumerable.Range(0, history.childCount), i => history.GetChild(i).Find("textMsg").GetComponent<Text>().text is string t && (t.EndsWith(" : Good") || t.EndsWith(" : ")));
        }
    }

    [Fact]
    public void AnEmoticonFromThePanelShowsOnMySeat()
    {
        using (var run = Start())
        {
            Sit(run);
            OpenEmoticons(run);
            // The third emoticon of the first pack is expected as sprite ic_emo_01_03.
            Click(Emo + "emoticons/emoticon3");
            Assert.False(Active(Pop + "EMOTICON_PANNEL(Root)"));
            Assert.True(run.Until(() => Active(Slot(0) + "emoticon/_imgEmoticon")), "emoticon on my seat");
            Assert.Equal("ic_emo_01_03", Emoticon());
        }
    }

    /// <summary>The sprite shown on my seat: Emoticon/ic_emo_PP_SS for code pack × 10 + slot.</summary>
    static string Emoticon() => Host.Find(Slot(0) + "emoticon/_imgEmoticon").GetComponent<Image>().sprite.name;

    [Fact]
    public void AQuickEmoticonAfterAShowdownShowsOnMySeat()
    {
        using (var run = Start(1))
        {
            // Sets the server's showdown time before the user sits, ahead of the hand after which
            // the quick emoticon bar is expected.
            run.Server.ShowdownSeconds = 10;
            Sit(run);
            Assert.True(run.Until(() => Active("EmoticonQuickPre/_quickEmosParent"), 120), "quick bar after the showdown");
            Click("EmoticonQuickPre/_quickEmosParent/emoticon2");
            Assert.True(run.Until(() => Active(Slot(0) + "emoticon/_imgEmoticon")), "emoticon on my seat");
            Assert.Equal("ic_emo_01_02", Emoticon());
        }
    }

    [Fact]
    public void UnlockingAPackCostsFiveGemsAndShowsTheDaysLeft()
    {
        using (var run = Start())
        {
            Sit(run);
            OpenEmoticons(run);
            Click(Emo + "tabs/emoMan");
            Assert.True(Shows(Emo + "_btnPurchase/Text: UNLOCK 5 GEMS"));
            // Host.Click returns false here because an emoticon in a locked pack cannot be
            // clicked.
            Assert.False(Host.Click(Emo + "emoticons/emoticon1"));
            // The client's clock (whole seconds from the table's entry) can run a second behind the server's.
            var dbTime = typeof(DataManager).GetField("mDBTime", BindingFlags.Instance | BindingFlags.NonPublic);
            dbTime.SetValue(DataManager.instance, (ulong)dbTime.GetValue(DataManager.instance) - 1);
            Click(Emo + "_btnPurchase");
            // The unlock is expected to cost 5 gems on the server and to show 5 days left.
            Assert.True(run.Until(() => Shows(Emo + "_limitTimer/textLeftDays: 5days left")), "days left");
            Assert.Equal(User.StartGems - 5, run.Me.Gem);
            Assert.True(run.Until(() => Shows("TopBar/_textGem: " + MoneyFormatter.ToStringComma(run.Me.Gem, false))), "header's gems");
            Assert.Contains(run.Me.Items, i => i.item_code == 2003);
            Assert.False(Active(Emo + "_btnPurchase"));
            // The same emoticon that could not be clicked before the purchase can be clicked after
            // it.
            Assert.True(Host.Click(Emo + "emoticons/emoticon1"));
        }
    }

    [Fact]
    public void WithoutEnoughGemsNothingIsUnlocked()
    {
        using (var run = Start())
        {
            run.SignIn();
            // 4 gems is one short of the 5-gem price.
            run.Me.Gem = 4;
            Sit(run, signIn: false);
            OpenEmoticons(run);
            Click(Emo + "tabs/emoGirl");
            Click(Emo + "_btnPurchase");
            // One second of frames lets any reply arrive before the balance and items are checked.
            run.Until(() => false, 1);
            // Gem is an unsigned long, so the expected value is written as 4UL.
            Assert.Equal(4UL, run.Me.Gem);
            Assert.Empty(run.Me.Items);
            Assert.True(Active(Emo + "_btnPurchase"));
        }
    }

    [Fact]
    public void TheStrengthMeterShowsTheGradeAndTheWinPercentEachStreet()
    {
        using (var run = Start())
        {
            Sit(run);
            var table = TableOf(run);
            int seat = table.SeatOf(run.Me);
            run.Server.Between(() =>
            {
                // Between sets the next deal's cards, so the user's aces meet a board that gives
                // three of a kind on the flop.
                table.NextHoles[seat] = HandEvaluator.Parse("Ah Ad");
                table.NextBoard = HandEvaluator.Parse("As Kd 9h 5s 4h");
            });
            Assert.True(run.Until(() => Shows("StrenghtPre/_view/_textGrade: PAIR"), 120), "pair before the flop");
            Assert.True(run.Until(() => Host.Screen().Any(l => l.StartsWith("StrenghtPre/_view/_textPercent: ") && !l.EndsWith(": 0%"))), "win percent");
            // Undealt community cards have number 0, so this counts only the cards already on the
            // board.
            int Dealt() => DataManager.instance.mMyGameInfo.community_cards.Count(c => c.number != 0);
            // The percent is parsed with the invariant culture so a decimal point reads the same
            // on any machine.
            double Shown() => double.Parse(Host.Screen().First(l => l.StartsWith("StrenghtPre/_view/_textPercent: ")).Split(": ")[1].TrimEnd('%'), System.Globalization.CultureInfo.InvariantCulture);
            double Odds(int opponents)
            {
                // Only the cards dealt so far are passed as the board, so before the flop the
                // board is empty.
                var check = new ChackProbability { Pocket = "Ah Ad", Board = string.Join(" ", "As Kd 9h 5s 4h".Split(' ').Take(Dealt())), Opponents = opponents };
                check.DoCheck();
                return check.GetplayerWinInteger;
            }
            // The odds are against the other active players, the user not among them.
            int opponents = DataManager.instance.GetActivePlayerCount() - 1;
            double before = Shown();
            // The shown value is compared with the odds for the counted opponents and for one more
            // opponent. The assert passes if it is closer to the first, so small differences
            // between estimates do not matter.
            Assert.True(System.Math.Abs(before - Odds(opponents)) < System.Math.Abs(before - Odds(opponents + 1)), before + "% against " + opponents);
            Assert.True(run.Until(() =>
            {
                // Calling when the action guide is up keeps the user in the hand until the flop.
                if (table.Turn == seat && Active("ActionBar/Guide")) Host.Click("ActionBar/Buttons/btnCall");
                return Shows("StrenghtPre/_view/_textGrade: THREE OF A KIND");
            }, 300), "trips on the flop");
            // After the user's fold the odds are against the players still in; bots wait until the next card is read.
            int dealt = 0;
            Assert.True(run.Until(() =>
            {
                if (table.Turn == seat && Active("ActionBar/Guide")) Host.Click("ActionBar/Buttons/btnFold");
                // The dealt count at the moment of the fold is recorded, so the next wait needs
                // one more card after it.
                dealt = Dealt();
                return table.Seats[seat].Folded;
            }, 300), "fold");
            // Slower bots leave time for the meter to be read after the next card.
            run.Server.BotSeconds = 5;
            Assert.True(run.Until(() => Dealt() > dealt, 300), "next card");
            // Three seconds of frames let the meter refresh for the new card.
            run.Until(() => false, 3);
            int stillIn = DataManager.instance.GetActivePlayerCount();
            double shown = Shown();
            // The odds are now tested against the active-player count itself, which no longer
            // includes the user, compared with one fewer.
            Assert.True(System.Math.Abs(shown - Odds(stillIn)) < System.Math.Abs(shown - Odds(stillIn - 1)), shown + "% against " + stillIn);
        }
    }

    [Fact]
    public void InvitingAFriendToAnEmptySeatBringsThemToTheTable()
    {
        using (var run = Start())
        {
            run.SignIn("Init/_btns/_btnFacebook");
            Sit(run, signIn: false);
            // An empty seat is found through its active invite button among Player1 to Player8.
            int empty = Enumerable.Range(1, 8).First(i => Active("TableManager/_playerListParent/Player" + i + "/_btnInvited"));
            Click("TableManager/_playerListParent/Player" + empty + "/_btnInvited");
            string rows = Pop + "FRIEND_INVITATION_TO_GAME(Root)/_view/_itemController/";
            // The friend list is searched in rows 0 to 5 for Alice.
            Assert.True(run.Until(() => Enumerable.Range(0, 6).Any(i => Shows(rows + i + "/_objNormal/_textUsername: Alice"))), "friend list");
            int row = Enumerable.Range(0, 6).First(i => Shows(rows + i + "/_objNormal/_textUsername: Alice"));
            Click(rows + row + "/_objNormal/_btnUserAction");
            Assert.True(run.Until(() => SlotOf("Alice") > 0), "Alice sits");
            // The server's record of Alice's table must match the user's table, not just the
            // client's seat view.
            Assert.Equal(TableOf(run).Uid, run.Server.FindUser("bot:Alice").TableUid);
        }
    }

    [Fact]
    public void AGuestWithoutFriendsIsTold()
    {
        using (var run = Start())
        {
            Sit(run);
            // This user signed in as a guest, so the invite button brings up an alert instead of
            // the friend list.
            int empty = Enumerable.Range(1, 8).First(i => Active("TableManager/_playerListParent/Player" + i + "/_btnInvited"));
            Click("TableManager/_playerListParent/Player" + empty + "/_btnInvited");
            Assert.True(run.Until(() => Active("UiAlert/pop_sys_alert(Root)")));
            AssertAlert("HAVE_NO_FRIENDS_GUEST");
            Assert.False(Active(Pop + "FRIEND_INVITATION_TO_GAME(Root)"));
        }
    }

    [Fact]
    public void TheGambleAmountsComeFromTheBigBlind_DisabledWhenChipsFallShort()
    {
        using (var run = Start())
        {
            run.SignIn();
            // The big blind is taken as the StakeMax of buy-in level 0.
            ulong bb = (ulong)DataDIc.GetBuyInMoney(0).StakeMax;
            // The user starts with the midpoint of the buy-in range plus 12 big blinds, and the
            // test then waits until the chips held at the table equal 12 big blinds.
            run.Me.Chip = (ulong)(DataDIc.GetBuyInMoney(0).BuyinMin + DataDIc.GetBuyInMoney(0).BuyinMax) / 2 + bb * 12;
            Sit(run, signIn: false);
            Assert.True(run.Until(() => DataManager.instance.mMyInfo.chip == bb * 12));
            Click("GambleOpener");
            string g = Pop + "GAMBLE(Root)/";
            Assert.True(run.Until(() => Active(g + "_btnsParent")));
            // With 12 big blinds held, the default bet is 9 big blinds. With a big blind of 100
            // that is a bet of 900 out of a total of 1,200.
            Assert.True(Shows(g + "_betParent/textBet: " + MoneyFormatter.ToString(bb * 9)));
            Assert.True(Shows(g + "_betParent/textTotal: " + MoneyFormatter.ToString(bb * 12)));
            Assert.False(Active(g + "_btnsParent/btnGamble2/disable"));
            // At 12 big blinds the second gamble is enabled and the third is disabled.
            Assert.True(Active(g + "_btnsParent/btnGamble3/disable"));
            Click(g + "_btnsParent/btnGamble1/btnBetNormal");
            // The first gamble's normal bet is 3 big blinds, which is 300 with a big blind of 100.
            Assert.True(Shows(g + "_betParent/textBet: " + MoneyFormatter.ToString(bb * 3)));
            Click("GambleOpener");
            Assert.True(run.Until(() => !Active(Pop + "GAMBLE(Root)")));
        }
    }

    [Fact]
    public void ChatBubble_BreaksEveryFifteenCharactersOfTheShiftedText_ThreeLinesAPage()
    {
        using (var run = Start())
        {
            Sit(run);
            // The 50 characters run a to z and then a to x.
            string msg = new string(Enumerable.Range(0, 50).Select(i => (char)('a' + i % 26)).ToArray());
            // SetChatMsg is called on the seat's ViewPlayer directly, without going through the
            // server.
            Host.Find(Slot(0).TrimEnd('/')).transform.parent.GetComponent<ViewPlayer>().SetChatMsg(msg);
            // The first page holds 15, 14 and 14 characters, which is indices 0 to 42.
            Assert.True(run.Until(() => Shows(Slot(0) + "chat/bubble/_textChat: " + msg.Substring(0, 15) + "\\n" + msg.Substring(15, 14) + "\\n" + msg.Substring(29, 14))), "first page");
            // The second page holds the last 7 characters followed by a trailing break.
            Assert.True(run.Until(() => Shows(Slot(0) + "chat/bubble/_textChat: " + msg.Substring(43) + "\\n")), "second page");
            Assert.True(run.Until(() => !Active(Slot(0) + "chat")), "hidden after the last page");
        }
    }

    [Fact]
    public void ItemDaysLeft_CountAStartedDay_NoneOnceExpired()
    {
        using (var run = new ProgramRun())
        {
            run.SignIn();
            // Every expiry below is measured from the client's database time.
            ulong now = DataManager.instance.GetDBTimestamp();
            int Left(ulong expire)
            {
                var item = new ItemVO(5, false, 2, 2002);
                item.SetItemUseInfo(new CYDARIA.Packet.ITEM_USE_INFO { item_code = 2002, start_datetime = now, expire_datetime = expire });
                return item.LeftDay();
            }
            // An expiry ItemSeconds after now counts as 5 days left.
            Assert.Equal(5, Left(now + Server.ItemSeconds));
            // Two days and one second count as 3, because a day that has started counts. One
            // second counts as 1, and an expiry equal to now counts as 0.
            Assert.Equal(3, Left(now + 2 * 86400 + 1));
            Assert.Equal(1, Left(now + 1));
            Assert.Equal(0, Left(now));
        }
    }
}
