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
        /// <summary>
        /// Each Window call registers a prefab path built from the TypeUiPop name, the classes its
        /// root receives and the layout that fills it. For example, PLAY_NOW becomes
        /// Prefabs/Ui/PLAY_NOW(Root) holding ViewPlayNow, filled by TableWindows.PlayNow. Any
        /// trailing strings are child paths that each get a CanvasGroup.
        /// </summary>
        public static void Register()
        {
            Window(TypeUiPop.PLAY_NOW, new[] { typeof(ViewPlayNow) }, TableWindows.PlayNow);
            Window(TypeUiPop.COUNTRY_CHOOSE, new[] { typeof(CountryPre), typeof(ViewCountry) }, FriendWindows.CountryChoose);
            Window(TypeUiPop.CHANGE_USER_NAME, new[] { typeof(SetUsernamePre), typeof(SetUsernameView) }, FriendWindows.ChangeUserName);
            // The extra path argument names a child that Window creates before the layout runs;
            // here only bg_popup/dataRoot ends with a CanvasGroup.
            Window(TypeUiPop.DAILY_MISSION, new[] { typeof(MissionPre), typeof(ViewMission) }, BonusWindows.Mission, "bg_popup/dataRoot");
            // Three paths share bg_popup: the first creates it, and the next two find it with
            // Transform.Find and add siblings beside rankWait. Only the three leaves get a
            // CanvasGroup, never bg_popup itself.
            Window(TypeUiPop.DAILY_RANKING, new[] { typeof(RankPre), typeof(ViewRank) }, BonusWindows.Ranking, "bg_popup/rankWait", "bg_popup/ranking", "bg_popup/rankFinished");
            Window(TypeUiPop.DAILY_BONUS, new[] { typeof(ViewBonus) }, BonusWindows.DailyBonus);
            Window(TypeUiPop.DAILY_TIME_BONUS, new[] { typeof(TimeBonusPre) }, BonusWindows.TimeBonus);
            Window(TypeUiPop.HOLDEM_TABLE_SELECT, new[] { typeof(TableSelectHoldemPre), typeof(VIewTableSelectHoldem) }, TableWindows.Stakes);
            Window(TypeUiPop.HOLDEM_TABLE_BUYIN, new[] { typeof(TableSelectBuyinPre), typeof(VIewTableSelectBuyin) }, TableWindows.BuyIn);
            Window(TypeUiPop.FACEOFF_ALERT, new[] { typeof(ViewFaceOff) }, StoreWindows.FaceOff);
            Window(TypeUiPop.USERINFO_MINE, new[] { typeof(ProfilePre) }, FriendWindows.ProfileMine);
            Window(TypeUiPop.USERINFO_OTHER, new[] { typeof(ProfileOtherPre) }, FriendWindows.ProfileOther);
            Window(TypeUiPop.FRIEND_REQUEST, new[] { typeof(ViewFriendRequest), typeof(DownloadTexture) }, FriendWindows.FriendRequest);
            Window(TypeUiPop.FRIEND_INVITATION, new[] { typeof(ViewInvitation) }, TableWindows.Invitation);
            Window(TypeUiPop.FRIEND_HAVE_NOT_FB, new[] { typeof(ViewHaveNotFriend) }, FriendWindows.HaveNotFriend);
            Window(TypeUiPop.FRIEND_REMOVE_CHECK, new[] { typeof(ViewRemoveFriend) }, FriendWindows.RemoveFriend);
            Window(TypeUiPop.FRIEND_PLAY_TOGETHER, new[] { typeof(PlayWithFriendsPre) }, FriendWindows.PlayTogether);
            Window(TypeUiPop.FRIEND_UNABLE_TO_JOIN, new[] { typeof(ViewUnableToJoin) }, TableWindows.UnableToJoin);
            Window(TypeUiPop.TOURNAMENT_RULE, new[] { typeof(TournamentRulePre), typeof(ViewTournamentRule) }, StoreWindows.TournamentRule);
            Window(TypeUiPop.TOURNAMENT_RESULT, new[] { typeof(TournamentResultPre), typeof(ViewTournamentResult) }, TournamentWindows.Result);
            Window(TypeUiPop.TOURNAMENT_DETAIL, new[] { typeof(TournametDetailPre) }, StoreWindows.TournamentDetail);
            Window(TypeUiPop.TOURNAMENT_STAKES_INCREASE, new[] { typeof(VIewToastStakes) }, TournamentWindows.StakesIncrease);
            Window(TypeUiPop.TABLE_EXIT, new[] { typeof(TableExitPre), typeof(ViewTableExit) }, TableWindows.TableExit);
            Window(TypeUiPop.TABLE_IN_NORMAL, new[] { typeof(TableInPre), typeof(ViewTableIn) }, TableWindows.TableIn);
            Window(TypeUiPop.TABLE_IN_TOURNAMENT, new[] { typeof(ParisPre), typeof(ViewParis) }, TournamentWindows.WaitingRoom);
            Window(TypeUiPop.STORE_ALL, new[] { typeof(StorePre), typeof(ViewStore) }, StoreWindows.Store);
            Window(TypeUiPop.STORE_GEM, new[] { typeof(HeartShopPre), typeof(ViewHeartShop) }, StoreWindows.GemShop);
            Window(TypeUiPop.STORE_SPECIAL_OFFER, new[] { typeof(SpecialOfferPre), typeof(ViewSpecialOffer) }, StoreWindows.SpecialOffer);
            Window(TypeUiPop.MENU_OPTION, new[] { typeof(MenuPre) }, TableWindows.Menu);
            Window(TypeUiPop.MENU_OPTION_LIST, new[] { typeof(OptionPre) }, ExtrasWindows.Options);
            Window(TypeUiPop.CAM_MANAGE, new[] { typeof(CamPre), typeof(ViewCam), typeof(DownloadTexture) }, ExtrasWindows.Cam);
            Window(TypeUiPop.EMOTICON_PANNEL, new[] { typeof(EmoticonPre), typeof(ViewEmoticon) }, ExtrasWindows.Emoticons);
            Window(TypeUiPop.FRIEND_INVITATION_TO_GAME, new[] { typeof(InvitFriendsInGame) }, ExtrasWindows.InviteFriends);
            Window(TypeUiPop.GAMBLE, new[] { typeof(ViewGamble) }, w =>
            {
                var view = w.GetComponent<ViewGamble>();
                var buttons = Child<Transform>(view, "_btnsParent");
                // i runs from 1 to 3, so the buttons are btnGamble1 to btnGamble3.
                for (int i = 1; i <= 3; i++)
                {
                    var b = Add<GambleBtn>("btnGamble" + i, buttons);
                    Add<Text>("Text", b.transform);
                    Add<UiButton>("btnBetNormal", b.transform);
                    Add<UiButton>("btnSelected", b.transform);
                    // Resources.Load returns null when Gamble/gamble_disable is missing, which
                    // leaves this Image without a sprite.
                    Add<Image>("disable", b.transform).sprite = Resources.Load<Sprite>("Gamble/gamble_disable");
                }
                var bet = Child<Transform>(view, "_betParent");
                Add<Text>("textBet", bet);
                Add<Text>("textTotal", bet);
            });

            // These prefabs sit outside Prefabs/Ui, are registered by path with their own
            // factories and get null as the parent argument.
            Host.RegisterPrefab("Prefabs/chip", () => Go("chip", null, true, typeof(Image)));
            Host.RegisterPrefab("Prefabs/chipBonus", () => Go("chipBonus", null, true, typeof(Image)));
        }

        /// <summary>An inactive window root holding the window classes (the UiWindow one keyed by type), the named children
        /// its code finds (each with a CanvasGroup, for the load indicator) and what the layout adds.</summary>
        static void Window(TypeUiPop type, Type[] classes, Action<GameObject> layout, params string[] paths)
        {
            // Concatenating an enum uses its member name, so DAILY_RANKING gives
            // DAILY_RANKING(Root), registered as Prefabs/Ui/DAILY_RANKING(Root).
            string name = type + "(Root)";
            // The lambda is stored, not run: each time Host invokes it, a new root is built, so no
            // objects are shared between instances.
            Host.RegisterPrefab("Prefabs/Ui/" + name, () =>
            {
                var root = Go(name, null, false, classes);
                // One of the listed classes must be a UiWindow; with none, GetComponent returns
                // null and setting UiType throws.
                root.GetComponent<UiWindow>().UiType = type;
                foreach (var path in paths)
                {
                    var t = root.transform;
                    // Walks the path one segment at a time, reusing a child that Transform.Find
                    // already sees and adding one otherwise, so "bg_popup/ranking" reuses the
                    // bg_popup made by an earlier path.
                    foreach (var part in path.Split('/'))
                        t = t.Find(part) ?? Go(part, t).transform;
                    // Only the last segment of each path gets the CanvasGroup.
                    t.gameObject.AddComponent<CanvasGroup>();
                }
                // The layout runs last, after the classes and path children exist, so it can
                // GetComponent the views; ?. lets a null layout pass through.
                layout?.Invoke(root);
                return root;
            });
        }

        static void Window(TypeUiPop type, Type[] classes, params string[] paths) => Window(type, classes, null, paths);
    }
}
