// The start: parts every online scene holds (the popup root and the system alert).
using UnityEngine;
using UnityEngine.UI;
using static Player.Make;

namespace Player
{
    static class Shared
    {
        /// <summary>Ui with the mission toast; wiring gives it its roots (windows open under Ui/_rootPop) and chip targets.</summary>
        public static void Ui() => BonusWindows.MissionToast(Add<Ui>("Ui"));

        /// <summary>UiAlert with its hidden pop_sys_alert(Root) window (ViewSystem).</summary>
        public static void Alert()
        {
            var alert = Go("UiAlert", null, true, typeof(UiAlert));
            var view = Add<ViewSystem>("pop_sys_alert(Root)", alert.transform, false);
            Child<Text>(view, "_textTitle");
            Child<Text>(view, "_textContents");
            Set(view, "_textBtnTitle", Add<Text>("_textBtnTitle", Button(view, "_btnConfirm").transform));
            Button(view, "_btnClose", "X");
        }
    }
}
