// The start: the "Game" scene (cash and tournament table): nine seats (slot 0 the user), the board, the action bar, chat, emoticons, camera, with what its scene file would hold.
using UnityEngine;
using UnityEngine.UI;
using static Player.Make;

namespace Player
{
    /// <summary>
    /// Builds the Game scene's objects in order: the Ui and its toast, services, the table with
    /// nine seats, the action bar, chat, emoticons and the extra windows.
    /// </summary>
    static class GameScene
    {
        // Action markers by BET_STATE (0 none .. 8 big blind), then 9 draw and 10 win (ViewPlayer.SetBetUiOn).
        static readonly string[] Actions = { "", "FOLD", "CHECK", "BET", "CALL", "RAISE", "ALL-IN", "SMALL BLIND", "BIG BLIND", "DRAW", "WIN" };

        public static void Build(Settings settings)
        {
            var ui = Add<Ui>("Ui");
            // The mission toast is built right after the Ui, because MissionToast writes into the
            // Ui's _resUiToast.
            BonusWindows.MissionToast(ui);
            Shared.Alert();
            Add<EffectManager>("EffectManager");
            Add<ChatManager>("ChatManager");
            Go("Camera", null, true, typeof(Camera));
            Go("Background", null, true, typeof(RawImage), typeof(BgChanger));
            var rtc = Add<WebRTC>("WebRTC");
            // The signaling value wraps settings.Signaling in a ws scheme and a "/callapp" path.
            rtc.signaling = "ws://" + settings.Signaling + "/callapp";
            rtc.ice = "turn:127.0.0.1:3478";

            var bar = Add<UiLobby>("TopBar");
            foreach (var hidden in new[] { "_btnPlayNow", "_btnTableSelect", "_btnMyProfile", "_btnStore" })
                Button(bar, hidden).gameObject.SetActive(false);
            Button(bar, "_btnMenu", "MENU");
            Button(bar, "_btnEmoticon", "EMOTICON");

            // TableManager, Showdown and TournamentChecker share one object, so GetComponent on it
            // finds each.
            var table = Go("TableManager", null, true, typeof(TableManager), typeof(Showdown), typeof(TournamentChecker));
            var manager = table.GetComponent<TableManager>();
            var pot = Add<Pot>("_pot", table.transform);
            pot.gameObject.AddComponent<CanvasGroup>();
            Add<Text>("Text", pot.transform);
            Go("chip", pot.transform, true, typeof(RawImage), typeof(ChipChanger));
            Go("sendChip", pot.transform, true, typeof(RawImage), typeof(SendChipChanger));
            Set(manager, "_pot", pot);
            // The wins-rank text sits under a WinsRank object that is given false.
            var winsRank = Add<Text>("_textWinsRank", Go("WinsRank", table.transform, false).transform);
            Set(manager, "_textWinsRank", winsRank);
            var showdown = table.GetComponent<Showdown>();
            showdown._pot = pot;
            // Showdown gets the same pot and wins-rank text as TableManager by direct field
            // assignment, so both refer to one object each.
            showdown._textWinsRank = winsRank;
            // The card template sits under "Templates", which is given false. It carries
            // RectTransform, Image and ViewCard, and its Image is also stored as the ViewCard's
            // _imgCard.
            var card = Go("_cardTemplet", Go("Templates", table.transform, false).transform, true, typeof(RectTransform), typeof(Image), typeof(ViewCard));
            card.GetComponent<Image>().sprite = Resources.Load<Sprite>("Card/card_back");
            Set(card.GetComponent<ViewCard>(), "_imgCard", card.GetComponent<Image>());
            Go("_objWinnerCard", card.transform, false, typeof(Image));
            Set(manager, "_cardTemplet", card);
            var board = Child<Transform>(manager, "_communitiCardParent");
            for (int i = 1; i <= 5; i++)
                Go("slot" + i, board);
            var seats = Child<Transform>(manager, "_playerListParent");
            for (int i = 0; i < 9; i++)
                Seat(seats, i);

            ActionBar();
            Chat();

            var quick = Add<EmoticonQuickPre>("EmoticonQuickPre");
            // Quick emoticons go under _quickEmosParent, which is given false.
            quick._quickEmosParent = Go("_quickEmosParent", quick.transform, false);
            for (int i = 1; i <= 6; i++)
                quick._emosQuickList.Add(Go("emoticon" + i, quick._quickEmosParent.transform, true, typeof(Image), typeof(UiButton), typeof(ViewEmoticonQuick)).GetComponent<ViewEmoticonQuick>());

            var strength = Add<StrenghtPre>("StrenghtPre");
            Button(strength, "_btnStrenghtPopOpener", "HAND STRENGTH");
            Add<Text>("Text", Child<Transform>(strength, "_purchaseStrenghtTitle")).text = "SEE YOUR CHANCES";
            ExtrasWindows.Strength(strength);
            ExtrasWindows.PlayerCam(Add<VIewPlayerCam>("VIewPlayerCam"));
            // The gamble opener carries UiButton, Image and ViewGambleOpener on one object, with a
            // GAMBLE label.
            var gamble = Go("GambleOpener", null, true, typeof(UiButton), typeof(Image), typeof(ViewGambleOpener));
            Add<Text>("Text", gamble.transform).text = "GAMBLE";
        }

        /// <summary>A seat: Main/Infor (profile with AddInfo and the dealer coin, the user's name, level and stack), the cards, the action markers, the bet, the invite button.</summary>
        static void Seat(Transform parent, int slot)
        {
            var seat = Go("Player" + slot, parent, true, typeof(CanvasGroup), typeof(ChatShower), typeof(DownloadTexture), typeof(ViewPlayer));
            var view = seat.GetComponent<ViewPlayer>();
            var main = Go("Main", seat.transform).transform;
            var infor = Go("Infor", main).transform;
            var profile = Go("profile", infor).transform;
            // AddInfo sits under Main/Infor/profile and holds the winner mark, the NO CHIPS text
            // and the camera mark. Its objRoot points back to Main.
            var add = Go("AddInfo", profile, true, typeof(DownloadTexture), typeof(ViewPlayerAddInfo)).GetComponent<ViewPlayerAddInfo>();
            Go("tmWinner", add.transform, false, typeof(Image));
            Add<Text>("noChips", add.transform, false).text = "NO CHIPS";
            Go("spriteCam", add.transform, false, typeof(Image));
            Set(add, "objRoot", main);
            var dealer = Add<Text>("dealer", profile, false);
            dealer.text = "DEALER";
            Set(add, "spriteDealer", dealer);
            // _spriteLimit is created through Child on the view and then moved under profile.
            // SetParent with false keeps its local position, rotation and scale values.
            Child<Image>(view, "_spriteLimit", false).transform.SetParent(profile, false);
            var camIcons = Go("userInfor", infor).transform;
            Go("spriteCamOn", camIcons, false, typeof(Image));
            Go("spriteCamOff", camIcons, false, typeof(Image));

            // The third argument is slot == 0, true only for the user's seat.
            var user = Go("_userObject", infor, slot == 0).transform;
            Set(view, "_userObject", user);
            // The profile picture is a RawImage inside the profile button.
            Set(view, "_spriteProfile", Add<RawImage>("_spriteProfile", Button(view, "_btnUserProfile", null, user).transform));
            Set(view, "_textUsername", Add<Text>("_textUsername", user));
            Set(view, "_textLevel", Add<Text>("_textLevel", user));
            Set(view, "_textMoney", Add<Text>("_textMoney", user));

            var cards = Go("Cards", main).transform;
            Set(view, "_cardTargetFirst", Go("_cardTargetFirst", cards).transform);
            Set(view, "_cardTargetSecond", Go("_cardTargetSecond", cards).transform);
            // The showdown card targets have their own object, separate from the normal card
            // targets, and that object is given false.
            var open = Go("_showdownObject", main, false).transform;
            Set(view, "_showdownObject", open);
            Set(view, "_cardTarShowdownFirst", Go("_cardTarShowdownFirst", open).transform);
            Set(view, "_cardTarShowdownSecond", Go("_cardTarShowdownSecond", open).transform);

            var actions = Go("_userActionParent", main).transform;
            Set(view, "_userActionParent", actions);
            foreach (string action in Actions)
                Add<Text>("action", actions).text = action;
            var bet = Go("_betObject", main, false, typeof(CanvasGroup)).transform;
            Set(view, "_betObject", bet);
            Set(view, "_textMoneyBet", Add<Text>("_textMoneyBet", bet));
            Set(view, "_textChat", Add<Text>("_textChat", Go("bubble", Go("chat", main).transform).transform));
            // ExtrasWindows.Seat adds its parts under Main before the win effect and the invite
            // button.
            ExtrasWindows.Seat(view, main);
            Set(view, "_winFx", Go("_winFx", main, false, typeof(RawImage)));
            // The invite button is shown on seats 1 to 8 and hidden on the user's seat.
            Button(view, "_btnInvited", "INVITE").gameObject.SetActive(slot != 0);
            Go("target", seat.transform);
        }

        /// <summary>ViewActionButtons over its three ActionButtons only (fold, check/call, bet/raise), with CommandPre, ViewRaise (hidden) and AiIngame beside it.</summary>
        static void ActionBar()
        {
            var bar = Go("ActionBar").transform;
            var buttons = Add<ViewActionButtons>("Buttons", bar);
            foreach (string name in new[] { "btnFold", "btnCall", "btnRaise" })
            {
                // Each action button carries CanvasGroup, UiButtonObjChange and ActionButton, and
                // has its own title Text with a CanvasGroup.
                var b = Go(name, buttons.transform, true, typeof(CanvasGroup), typeof(UiButtonObjChange), typeof(ActionButton));
                var title = Add<Text>("textTitle", b.transform);
                title.gameObject.AddComponent<CanvasGroup>();
                Set(b.GetComponent<ActionButton>(), "_textTitle", title);
                // _activeObj is an Image under each button, given false.
                Go("_activeObj", b.transform, false, typeof(Image));
            }
            Set(buttons, "_textWinsRank", Add<Text>("_textWinsRank", Go("Guide", bar, false).transform));
            // CommandPre is stored with Set, while _aiIngame is assigned directly.
            Set(buttons, "_present", Add<CommandPre>("CommandPre", bar));
            buttons._aiIngame = Add<AiIngame>("AiIngame", bar);

            // ViewRaise is created with false and stored as the buttons' _viewRaise.
            var raise = Add<ViewRaise>("ViewRaise", bar, false);
            Set(buttons, "_viewRaise", raise);
            Button(raise, "_btnBetPot", "POT");
            Button(raise, "_btnBetHalf", "HALF");
            Button(raise, "_btnBetInc", "+");
            Button(raise, "_btnBetDec", "-");
            var slider = Child<Slider>(raise, "_sliderBetMoney", true, typeof(ViewRaiseExitChecker));
            var handle = Go("_sliderHandle", slider.transform).transform;
            Set(raise, "_sliderHandle", handle);
            var betText = Add<Text>("_textSelectBetMoney", handle, false);
            Set(raise, "_textSelectBetMoney", betText);
            // The same bet text under the slider handle is stored in both ViewRaise and the
            // slider's ViewRaiseExitChecker.
            Set(slider.GetComponent<ViewRaiseExitChecker>(), "_betSliderText", betText);
            // The ALL-IN label sits inside _objAllin, which is given false through Child.
            Add<Text>("Text", Child<Transform>(raise, "_objAllin", false)).text = "ALL-IN";
            Go("_objAllinEffect", raise.transform, false, typeof(Image));
        }

        /// <summary>ViewChat: quick phrases, the input, the history with its chat and win-line templates, the mini line.</summary>
        static void Chat()
        {
            var chat = Add<ViewChat>("ViewChat");
            Button(chat, "_btnChatOpener", "CHAT");
            Button(chat, "_btnChatOpenerIcon");
            // The chat panel is given false through Child. The input field and the scroll view are
            // placed inside it.
            var panel = Child<Transform>(chat, "_chatPannelObject", false);
            var quick = Go("_quickMsgParent", chat.transform).transform;
            Set(chat, "_quickMsgParent", quick);
            foreach (string msg in new[] { "Hello!", "Nice hand!", "Good luck!", "Thanks!", "Bye!" })
                Add<Text>("Text", Go("quick", quick, true, typeof(Image), typeof(Button)).transform).text = msg;
            var input = Go("_inputField", panel, true, typeof(InputField), typeof(UiInputField));
            Set(chat, "_inputField", input.GetComponent<InputField>());
            Set(chat, "_inputfieldCustom", input.GetComponent<UiInputField>());
            var scroll = Go("_scrollview", panel, true, typeof(RectTransform));
            Set(chat, "_scrollview", scroll.GetComponent<RectTransform>());
            var contents = Go("_contents", scroll.transform, true, typeof(RectTransform));
            Set(chat, "_contents", contents.transform);
            // _contents is stored twice, once as a Transform and once as a RectTransform.
            Set(chat, "_contentsTrans", contents.GetComponent<RectTransform>());
            var line = Go("_templetChat", chat.transform, false, typeof(RectTransform));
            Add<Text>("textMsg", line.transform);
            Set(chat, "_templetChat", line);
            // The win-line template has a message text and five card images, card1 to card5.
            var wins = Go("_templetWins", chat.transform, false, typeof(RectTransform));
            Add<Text>("textMsg", wins.transform);
            var cards = Go("Cards", wins.transform).transform;
            for (int i = 1; i <= 5; i++)
                Go("card" + i, cards, true, typeof(Image));
            Set(chat, "_templetWins", wins);
            var mini = Go("MiniLine", chat.transform).transform;
            // The mini line holds the user's name and rank texts.
            Set(chat, "_textUserName", Add<Text>("_textUserName", mini));
            Set(chat, "_textUserRank", Add<Text>("_textUserRank", mini));
        }
    }
}
