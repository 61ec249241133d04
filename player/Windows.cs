// The start: the window prefabs (Prefabs/Ui/<TypeUiPop>(Root)) and the other Resources prefabs the code loads.
using System;
using UnityEngine;
using UnityEngine.UI;
using UnityHost;
using static Player.Make;

namespace Player
{
    static class Windows
    {
        public static void Register()
        {
            Window(TypeUiPop.PLAY_NOW, new[] { typeof(ViewPlayNow) });
            Window(TypeUiPop.COUNTRY_CHOOSE, new[] { typeof(CountryPre), typeof(ViewCountry) }, w => Set(w.GetComponent<CountryPre>(), "_viewCountry", w.transform));
            Window(TypeUiPop.CHANGE_USER_NAME, new[] { typeof(SetUsernamePre), typeof(SetUsernameView) });
            Window(TypeUiPop.DAILY_MISSION, new[] { typeof(MissionPre), typeof(ViewMission) },
                w => Child<ViewMissionTemplet>(w.GetComponent<ViewMission>(), "_viewMissionTemplet", false), "bg_popup/dataRoot");
            Window(TypeUiPop.DAILY_RANKING, new[] { typeof(RankPre), typeof(ViewRank) }, "bg_popup/rankWait", "bg_popup/ranking", "bg_popup/rankFinished");
            Window(TypeUiPop.DAILY_BONUS, new[] { typeof(ViewBonus) }, w =>
            {
                var days = Child<Transform>(w.GetComponent<ViewBonus>(), "_parentBonusList");
                for (int i = 1; i <= 5; i++)
                    Add<ViewDay>("ViewDay", Go("day" + i, days).transform);
            });
            Window(TypeUiPop.DAILY_TIME_BONUS, new[] { typeof(TimeBonusPre), typeof(ViewTimeBonus), typeof(ViewMegaBonus) }, w =>
            {
                var spin = Button(w.GetComponent<ViewMegaBonus>(), "_btnSpinNow");
                Add<Text>("textBtn", spin.transform);
                Go("btnSpinDisable", spin.transform);
            });
            Window(TypeUiPop.HOLDEM_TABLE_SELECT, new[] { typeof(TableSelectHoldemPre), typeof(VIewTableSelectHoldem) });
            Window(TypeUiPop.HOLDEM_TABLE_BUYIN, new[] { typeof(TableSelectBuyinPre), typeof(VIewTableSelectBuyin) });
            Window(TypeUiPop.FACEOFF_ALERT, new[] { typeof(ViewFaceOff) });
            Window(TypeUiPop.USERINFO_MINE, new[] { typeof(ProfilePre), typeof(ProfileView), typeof(PlayHistoryView), typeof(ViewTournamentStatus) },
                "InforHistory/BottomInfo", "InforProfile/userInfo");
            Window(TypeUiPop.USERINFO_OTHER, new[] { typeof(ProfileOtherPre), typeof(ProfileViewOther), typeof(PlayHistoryView), typeof(ViewTournamentStatus) },
                "InforHistory/BottomInfo", "InforProfile/userInfo");
            Window(TypeUiPop.FRIEND_REQUEST, new[] { typeof(ViewFriendRequest) });
            Window(TypeUiPop.FRIEND_INVITATION, new[] { typeof(ViewInvitation) });
            Window(TypeUiPop.FRIEND_HAVE_NOT_FB, new[] { typeof(ViewHaveNotFriend) });
            Window(TypeUiPop.FRIEND_REMOVE_CHECK, new[] { typeof(ViewRemoveFriend) });
            Window(TypeUiPop.FRIEND_PLAY_TOGETHER, new[] { typeof(PlayWithFriendsPre), typeof(TabFriends), typeof(TabGifts), typeof(ViewFriends), typeof(ViewGift) });
            Window(TypeUiPop.FRIEND_UNABLE_TO_JOIN, new[] { typeof(ViewUnableToJoin) });
            Window(TypeUiPop.TOURNAMENT_RULE, new[] { typeof(TournamentRulePre), typeof(ViewTournamentRule) });
            Window(TypeUiPop.TOURNAMENT_RESULT, new[] { typeof(TournamentResultPre), typeof(ViewTournamentResult) });
            Window(TypeUiPop.TOURNAMENT_DETAIL, new[] { typeof(TournametDetailPre), typeof(ViewTournametDetail) }, "viewRoot");
            Window(TypeUiPop.TOURNAMENT_STAKES_INCREASE, new[] { typeof(VIewToastStakes) });
            Window(TypeUiPop.TABLE_EXIT, new[] { typeof(TableExitPre), typeof(ViewTableExit) });
            Window(TypeUiPop.TABLE_IN_NORMAL, new[] { typeof(TableInPre), typeof(ViewTableIn) });
            Window(TypeUiPop.TABLE_IN_TOURNAMENT, new[] { typeof(ParisPre), typeof(ViewParis) });
            Window(TypeUiPop.STORE_ALL, new[] { typeof(StorePre), typeof(ViewStore) }, w =>
            {
                var products = Child<Transform>(w.GetComponent<ViewStore>(), "_rootOfProductList");
                foreach (var name in new[] { "CHIP_700M", "CHIP_250M", "CHIP_100M", "CHIP_20M", "CHIP_5M", "CHIP_500K", "GEM_200", "GEM_70", "GEM_11" })
                    Add<UiButton>("btnConfirm", Add<ProductTemplet>(name, products).transform);
            });
            Window(TypeUiPop.STORE_GEM, new[] { typeof(HeartShopPre), typeof(ViewHeartShop) });
            Window(TypeUiPop.STORE_SPECIAL_OFFER, new[] { typeof(SpecialOfferPre), typeof(ViewSpecialOffer) });
            Window(TypeUiPop.MENU_OPTION, new[] { typeof(MenuPre) });
            Window(TypeUiPop.MENU_OPTION_LIST, new[] { typeof(OptionPre), typeof(ViewOptionCam), typeof(ViewOptionSound), typeof(ViewOptionVib) });
            Window(TypeUiPop.CAM_MANAGE, new[] { typeof(CamPre), typeof(ViewCam) });
            Window(TypeUiPop.EMOTICON_PANNEL, new[] { typeof(EmoticonPre), typeof(ViewEmoticon) });
            Window(TypeUiPop.FRIEND_INVITATION_TO_GAME, new[] { typeof(InvitFriendsInGame), typeof(ViewFriends) });
            Window(TypeUiPop.GAMBLE, new[] { typeof(ViewGamble) }, w =>
            {
                var view = w.GetComponent<ViewGamble>();
                var buttons = Child<Transform>(view, "_btnsParent");
                for (int i = 1; i <= 3; i++)
                {
                    var b = Add<GambleBtn>("btnGamble" + i, buttons);
                    Add<Text>("Text", b.transform);
                    Add<UiButton>("btnBetNormal", b.transform);
                    Add<UiButton>("btnSelected", b.transform);
                    Go("disable", b.transform);
                }
                var bet = Child<Transform>(view, "_betParent");
                Add<Text>("textBet", bet);
                Add<Text>("textTotal", bet);
            });

            Host.RegisterPrefab("Prefabs/chip", () => Go("chip", null, true, typeof(Image)));
            Host.RegisterPrefab("Prefabs/chipBonus", () => Go("chipBonus", null, true, typeof(Image)));
        }

        /// <summary>An inactive window root holding the window classes (the UiWindow one keyed by type), the named children
        /// its code finds (each with a CanvasGroup, for the load indicator) and what the layout adds.</summary>
        static void Window(TypeUiPop type, Type[] classes, Action<GameObject> layout, params string[] paths)
        {
            string name = type + "(Root)";
            Host.RegisterPrefab("Prefabs/Ui/" + name, () =>
            {
                var root = Go(name, null, false, classes);
                root.GetComponent<UiWindow>().UiType = type;
                foreach (var path in paths)
                {
                    var t = root.transform;
                    foreach (var part in path.Split('/'))
                        t = t.Find(part) ?? Go(part, t).transform;
                    t.gameObject.AddComponent<CanvasGroup>();
                }
                layout?.Invoke(root);
                return root;
            });
        }

        static void Window(TypeUiPop type, Type[] classes, params string[] paths) => Window(type, classes, null, paths);
    }
}
