// The start: the layouts of the table's windows (play now, stakes, buy-in, table in, leave, menu, friend's table), as their prefabs would hold them.
using UnityEngine;
using UnityEngine.UI;
using static Player.Make;

namespace Player
{
    static class TableWindows
    {
        /// <summary>
        /// Each layout receives a root that Windows.Window has already fitted with the classes
        /// listed in Register, so GetComponent finds ViewPlayNow here; on a root without that
        /// class, view would be null.
        /// </summary>
        public static void PlayNow(GameObject w)
        {
            var view = w.GetComponent<ViewPlayNow>();
            Add<Text>("Text", w.transform).text = "Play at a table chosen for you?";
            Button(view, "_btnConfirm", "PLAY");
            Button(view, "_btnClose", "X");
        }

        /// <summary>The stakes picker: the view is the window itself; +/- with their disabled covers, the slider, play or get chips.</summary>
        public static void Stakes(GameObject w)
        {
            var pre = w.GetComponent<TableSelectHoldemPre>();
            var view = w.GetComponent<VIewTableSelectHoldem>();
            Set(pre, "view", w.transform);
            Child<Text>(view, "_textStakes");
            Child<Text>(view, "_textBuyinRange");
            Child<Slider>(view, "_sliderRange");
            // Set stores the Images of the - and + buttons on the picker as _spriteDecre and
            // _spriteIncre; _btnDIsableDecre and _btnDIsableIncre are separate children, not these
            // buttons.
            Set(pre, "_spriteDecre", Button(view, "_btnDecre", "-").GetComponent<Image>());
            Set(pre, "_spriteIncre", Button(view, "_btnIncre", "+").GetComponent<Image>());
            Child<Transform>(pre, "_btnDIsableDecre", false);
            Child<Transform>(pre, "_btnDIsableIncre", false);
            Button(view, "_btnPlay", "PLAY");
            Button(view, "_btnGetChip", "GET CHIPS");
        }

        /// <summary>The buy-in: amount, slider, +/-, auto re-buy (on) and auto top-up (off), buy in or get chips, back and close.</summary>
        public static void BuyIn(GameObject w)
        {
            var pre = w.GetComponent<TableSelectBuyinPre>();
            var view = w.GetComponent<VIewTableSelectBuyin>();
            Child<Text>(view, "_textBuyin");
            Child<Slider>(view, "_sliderRange");
            // Same +/- wiring as Stakes, stored on the buy-in class under the same field names.
            Set(pre, "_spriteDecre", Button(view, "_btnDecre", "-").GetComponent<Image>());
            Set(pre, "_spriteIncre", Button(view, "_btnIncre", "+").GetComponent<Image>());
            Child<Transform>(pre, "_btnDIsableDecre", false);
            Child<Transform>(pre, "_btnDIsableIncre", false);
            Child<Toggle>(view, "_toggleAutoRebuy").isOn = true;
            Child<Toggle>(view, "_toggleAutoTopOff").isOn = false;
            Button(view, "_btnBuyIn", "BUY IN");
            Button(view, "_btnGetChip", "GET CHIPS");
            Button(view, "_btnBack", "BACK");
            Button(view, "_btnClose", "X");
        }

        /// <summary>
        /// TableIn, TableExit and Menu add no fixed text of their own; their only captions are the
        /// ones passed with each button.
        /// </summary>
        public static void TableIn(GameObject w)
        {
            var view = w.GetComponent<ViewTableIn>();
            Child<Text>(view, "_textStake");
            Child<Text>(view, "_textBuyin");
            Button(view, "_btnConfirm", "OK");
        }

        public static void TableExit(GameObject w)
        {
            var view = w.GetComponent<ViewTableExit>();
            Child<Text>(view, "_textComment");
            Button(view, "_btnConfirm", "LEAVE");
        }

        public static void Menu(GameObject w)
        {
            var menu = w.GetComponent<MenuPre>();
            Button(menu, "_btnResume", "RESUME");
            Button(menu, "_btnOption", "OPTIONS");
            Button(menu, "_btnLobby", "LOBBY");
        }

        /// <summary>
        /// Unlike TableIn and TableExit, the message here is fixed text; the button is reached
        /// through the ViewUnableToJoin that Register attaches to this window.
        /// </summary>
        public static void UnableToJoin(GameObject w)
        {
            Add<Text>("Text", w.transform).text = "Not enough chips to join this table.";
            Button(w.GetComponent<ViewUnableToJoin>(), "_btnGetChips", "GET CHIPS");
        }

        /// <summary>
        /// Registered for FRIEND_INVITATION: the invite text field plus JOIN and X buttons.
        /// </summary>
        public static void Invitation(GameObject w)
        {
            var view = w.GetComponent<ViewInvitation>();
            Child<Text>(view, "_textInvite");
            Button(view, "_btnConfirm", "JOIN");
            Button(view, "_btnClose", "X");
        }
    }
}
