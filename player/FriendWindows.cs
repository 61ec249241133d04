// The start: the layouts of the friend, gift, request and profile windows, with their scroll-list rows.
using LANVEVAN.UI;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using static Player.Make;

namespace Player
{
    /// <summary>A close button as a prefab's Button.onClick wired to its window's Hide.</summary>
    public class WindowCloser : MonoBehaviour, IPointerClickHandler
    {
        /// <summary>
        /// Finds the nearest UiWindow on this object or one of its parents and hides it. The button
        /// therefore needs a UiWindow above it, but no field link.
        /// </summary>
        public void OnPointerClick(PointerEventData eventData) => GetComponentInParent<UiWindow>().Hide();
    }

    /// <summary>
    /// Window builders for the friend, gift, request, profile, name and country windows.
    /// PlayTogether and the table's invite window both use FriendRows, and the two profile windows
    /// share Profile.
    /// </summary>
    static class FriendWindows
    {
        /// <summary>T on a new child of parent, named after the owner's field and set into it.</summary>
        static T Put<T>(Component owner, string field, Transform parent, bool active = true) where T : Component
        {
            var c = Add<T>(field, parent, active);
            Set(owner, field, c);
            // The component is returned so callers can nest further children under it, for example
            // by passing a Put<Transform> as a Button's parent.
            return c;
        }

        /// <summary>
        /// Every label made this way is named "Text", so one parent can hold several children with
        /// that same name.
        /// </summary>
        static void Label(Transform parent, string text) => Add<Text>("Text", parent).text = text;

        /// <summary>
        /// The button carries WindowCloser, so a click on it hides the enclosing window without any
        /// field on the window's components.
        /// </summary>
        static void Close(GameObject window) => Go("btnClose", window.transform, true, typeof(Image), typeof(WindowCloser));

        /// <summary>The owner's list field: ItemControllerLimited on an InfiniteScroll under holder (the owner's own object if none),
        /// its row prefab (144 high, inactive) beside it, so the rows made from it sit in the list alone.</summary>
        static T List<T>(Component owner, string field, Transform holder = null) where T : AbsInfiniteItem
        {
            // If no holder is given, the scroll goes under the owner's own transform.
            var scroll = Add<InfiniteScroll>(field, holder ?? owner.transform);
            Set(owner, field, scroll.gameObject.AddComponent<ItemControllerLimited>());
            // The row is placed under the scroll's parent, beside the scroll and not inside it.
            var row = Add<T>("row", scroll.transform.parent, false);
            ((RectTransform)row.transform).sizeDelta = new Vector2(720, 144);
            scroll.itemBase = (RectTransform)row.transform;
            return row;
        }

        /// <summary>A tab button with its TabButton (bold and medium labels, selected mark, CanvasGroup) and the tab class.</summary>
        static T Tab<T>(PlayWithFriendsPre pre, string field, string label) where T : Component
        {
            var button = Button(pre, field);
            var tab = button.gameObject.AddComponent<TabButton>();
            Set(tab, "_group", button.gameObject.AddComponent<CanvasGroup>());
            Child<Text>(tab, "_textBold").text = label;
            Child<Text>(tab, "_textMedium").text = label;
            // The tab class is added on the button's own GameObject, so the Button, TabButton,
            // CanvasGroup and tab component all share one object.
            return button.gameObject.AddComponent<T>();
        }

        public static void PlayTogether(GameObject w)
        {
            var pre = w.GetComponent<PlayWithFriendsPre>();
            Add<Text>("title", w.transform).text = "PLAY WITH FRIENDS";
            Button(pre, "_btnClose", "X");
            var friends = Tab<TabFriends>(pre, "_btnTabFriend", "FRIENDS");
            var gifts = Tab<TabGifts>(pre, "_btnTabGift", "GIFTS");
            Set(pre, "_viewFriends", friends);
            Set(pre, "_viewGift", gifts);

            // Each tab area is a CanvasGroup under the window, stored in pre as _objViewFfiend
            // (friends) or _objViewGift (gifts).
            var friendArea = Put<CanvasGroup>(pre, "_objViewFfiend", w.transform).transform;
            FriendRows(Put<ViewFriends>(friends, "_friendsList", friendArea, false));
            Label(Put<Transform>(friends, "_haveNoFriends", friendArea, false), "No friends yet. Invite your Facebook friends!");
            Label(Put<Transform>(friends, "_facebookConnect", friendArea, false), "Connect with Facebook to play with your friends.");
            // The invite button's field is on pre, but its object is parented to the friends tab's
            // _btnAddfriend, which lives in the friend area.
            Button(pre, "_btnInviteFriedns", "INVITE FRIENDS", Put<Transform>(friends, "_btnAddfriend", friendArea));
            // The connect button's holder, _btnAddFacebook, is created with false as Put's active
            // argument, unlike _btnAddfriend.
            Button(pre, "_btnConnectFacebook", "CONNECT FACEBOOK", Put<Transform>(friends, "_btnAddFacebook", friendArea, false));

            var giftArea = Put<CanvasGroup>(pre, "_objViewGift", w.transform).transform;
            var giftView = Put<ViewGift>(gifts, "_giftList", giftArea, false);
            giftView.gameObject.AddComponent<DownloadTexture>();
            // The gift rows share the friend list's shape: an ItemControllerLimited on a scroll
            // under giftView, with the row prefab beside it.
            var giftRow = List<GiftTemplet>(giftView, "_itemController");
            Child<Text>(giftRow, "_username");
            Child<Text>(giftRow, "_userChip");
            Child<RawImage>(giftRow, "_profile");
            // The "new" marker is a Transform with a NEW label, not a Text field.
            Label(Child<Transform>(giftRow, "_spriteNew"), "NEW");
            Button(giftRow, "_btnUser", "PROFILE");
            Button(giftRow, "_btnUserAction", "COLLECT");
            Label(Put<Transform>(gifts, "_notYetFacebook", giftArea, false), "Connect with Facebook to get gifts from your friends.");
            Label(Put<Transform>(gifts, "_notYetFriends", giftArea, false), "No gifts yet.");
        }

        /// <summary>A friend list's rows (also the table's invite window): name, chips, picture, new mark, profile and action buttons, the online titles.</summary>
        public static void FriendRows(ViewFriends view)
        {
            var row = List<FriendTemplet>(view, "_itemController");
            // _objNormal groups the usual row contents. _objNoFriendOnline and _textOnOffline sit
            // directly on the row, outside that group.
            var normal = Put<Transform>(row, "_objNormal", row.transform);
            Put<Text>(row, "_textUsername", normal);
            Put<Text>(row, "_textUserChip", normal);
            Put<RawImage>(row, "_userProfile", normal);
            Label(Put<Transform>(row, "_objNew", normal), "NEW");
            Button(row, "_btnUserProfile", "PROFILE", normal);
            // The action button gets null as its label.
            Button(row, "_btnUserAction", null, normal);
            Label(Child<Transform>(row, "_objNoFriendOnline", false), "No friends online");
            Child<Text>(row, "_textOnOffline");
        }

        public static void FriendRequest(GameObject w)
        {
            var view = w.GetComponent<ViewFriendRequest>();
            Add<Text>("title", w.transform).text = "FRIEND REQUESTS";
            // No holder is given, so the scroll goes under the ViewFriendRequest's own object.
            var row = List<FriendReqTemplet>(view, "_itemController");
            Child<Text>(row, "_textUsername");
            Child<RawImage>(row, "_spriteProfile");
            Button(row, "_btnProfile", "PROFILE");
            Button(row, "_btnAccept", "ACCEPT");
            Button(row, "_btnRefuse", "REFUSE");
        }

        public static void HaveNotFriend(GameObject w)
        {
            Add<Text>("title", w.transform).text = "You have no friends here yet. Invite your Facebook friends!";
            Button(w.GetComponent<ViewHaveNotFriend>(), "_btnInvite", "INVITE");
            Close(w);
        }

        public static void RemoveFriend(GameObject w)
        {
            var view = w.GetComponent<ViewRemoveFriend>();
            Child<Text>(view, "_textTitle");
            Button(view, "_btnRemove", "REMOVE");
            Button(view, "_btnNo", "NO");
            // This window closes through its own _btnClose field instead of the Close helper.
            Button(view, "_btnClose", "X");
        }

        /// <summary>My or another player's profile: the view on InforProfile/userInfo, the history on InforHistory/BottomInfo
        /// (the parts the load indicator dims), the tournament tabs below.</summary>
        static TView Profile<TView>(GameObject w) where TView : MonoBehaviour
        {
            var window = w.GetComponent<UiWindow>();
            // Builds the nested path InforProfile/userInfo, with a CanvasGroup and a
            // DownloadTexture on userInfo, and TView is added there. The result is stored in the
            // UiWindow's _viewProfile, so ProfileMine and ProfileOther fill the same field with
            // different view types.
            var info = Go("userInfo", Go("InforProfile", w.transform).transform, true, typeof(CanvasGroup), typeof(DownloadTexture));
            var view = info.AddComponent<TView>();
            Set(window, "_viewProfile", view);
            Child<Image>(view, "_spriteCountry", false);

            // The history view goes on InforHistory/BottomInfo, which carries its own CanvasGroup.
            var history = Go("BottomInfo", Go("InforHistory", w.transform).transform, true, typeof(CanvasGroup)).AddComponent<PlayHistoryView>();
            Set(window, "_viewHistory", history);
            var hand = Child<Transform>(history, "_parentOfBesthand");
            for (int i = 1; i <= 5; i++)
                Add<Image>("card" + i, hand).sprite = Resources.Load<Sprite>("Card/card_back");
            Label(Child<Transform>(history, "_toggleTarget", false), "Fold %: hands folded on each street. Raise: how often you raise. Average winning per hand.");

            var tournaments = Add<ViewTournamentStatus>("TournamentStatus", w.transform);
            Set(window, "_viewTournamentStatus", tournaments);
            Button(tournaments, "_btnLocal", "LOCAL").gameObject.AddComponent<CanvasGroup>();
            Button(tournaments, "_btnWorld", "WORLD").gameObject.AddComponent<CanvasGroup>();
            Child<Text>(tournaments, "_textTitle");
            // The tournament row template gets a CanvasGroup next to its TournamentStatusTemplet.
            var templet = Child<TournamentStatusTemplet>(tournaments, "_templet", false, typeof(CanvasGroup));
            Child<Text>(templet, "_title");
            // The wins count is a Text inside a "badge" child of the template.
            Put<Text>(templet, "_winsCount", Go("badge", templet.transform).transform);
            Child<Transform>(tournaments, "_parentToActive");
            // The view is returned so each caller can add its own buttons to it.
            return view;
        }

        public static void ProfileMine(GameObject w)
        {
            var view = Profile<ProfileView>(w);
            Button(view, "_btnChip", "CHIPS");
            Button(view, "_btnGem", "GEMS");
            Button(view, "_btnSetUsername", "EDIT NAME");
            // The country text is placed inside the country button.
            Put<Text>(view, "_textCountry", Button(view, "_btnCountry").transform);
            // ProfilePre's close field is named "_btnClse".
            Button(w.GetComponent<ProfilePre>(), "_btnClse", "X");
        }

        public static void ProfileOther(GameObject w)
        {
            var view = Profile<ProfileViewOther>(w);
            Button(view, "_btnFriendAdd", "ADD FRIEND");
            Button(view, "_btnFriendRemove", "REMOVE FRIEND");
            Label(Child<Transform>(view, "_btnFriendWait"), "REQUEST SENT");
            Close(w);
        }

        public static void ChangeUserName(GameObject w)
        {
            var view = w.GetComponent<SetUsernameView>();
            Add<Text>("title", w.transform).text = "CHANGE USER NAME";
            var input = Child<InputField>(view, "_inputField", true, typeof(UiInputField));
            // The input field is created with UiInputField as an extra type, and GetComponent then
            // reads it from the same object to fill _inputFieldCustom.
            Set(view, "_inputFieldCustom", input.GetComponent<UiInputField>());
            Child<Text>(view, "_textLimit");
            // The error text sits under an "errorBox" object, which is given false.
            Put<Text>(view, "_textError", Go("errorBox", w.transform, false).transform);
            var buttons = Child<CanvasGroup>(view, "_groupCanvasBtns").transform;
            Button(view, "_btnReset", "RESET", buttons);
            Button(view, "_btnDone", "DONE", buttons);
            // _btnDoneDisable is a plain Transform with a DONE label, placed in the same group as
            // _btnDone.
            Label(Put<Transform>(view, "_btnDoneDisable", buttons), "DONE");
            Close(w);
        }

        public static void CountryChoose(GameObject w)
        {
            var view = w.GetComponent<ViewCountry>();
            // CountryPre's _viewCountry gets the window's transform, not the ViewCountry
            // component.
            Set(w.GetComponent<CountryPre>(), "_viewCountry", w.transform);
            Add<Text>("title", w.transform).text = "CHOOSE COUNTRY";
            Child<InputField>(view, "_inputField");
            var list = Child<Transform>(view, "_listParent");
            // Passing the list as holder puts the scroll and its row prefab under _listParent
            // instead of under the view.
            var row = List<CountryTemplet>(view, "_itemController", list);
            Child<Toggle>(row, "_toggle");
            Child<Text>(row, "_textContry");
            Child<Image>(row, "_spriteCountry");
            var group = Child<CanvasGroup>(view, "_group").transform;
            // The choose button's label is null and its text comes from a separate Text, stored as
            // _textBtn and set to CHOOSE.
            Put<Text>(view, "_textBtn", Button(view, "_btnChoose", null, group).transform).text = "CHOOSE";
            Put<Transform>(view, "_btnDisable", group);
            Close(w);
        }
    }
}
