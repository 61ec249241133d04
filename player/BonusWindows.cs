// The start: the layouts of the bonus, mission and ranking windows and of the mission toast, as their prefabs would hold them.
using System.Collections.Generic;
using System.Linq;
using LANVEVAN.UI;
using UnityEngine;
using UnityEngine.UI;
using static Player.Make;

namespace Player
{
    /// <summary>
    /// Static builders that give each window's components the children and field links they read.
    /// Each public method takes a window's GameObject (or, for the toast, the Ui) and works through
    /// the helpers imported from Make.
    /// </summary>
    static class BonusWindows
    {
        /// <summary>
        /// Creates a Text under parent with Add&lt;Text&gt;, sets its text (empty unless given) and
        /// returns it. Label sets no field, so callers that need the text in a field pass the
        /// result to Set.
        /// </summary>
        static Text Label(string name, Transform parent, string text = "")
        {
            var t = Add<Text>(name, parent);
            t.text = text;
            return t;
        }

        /// <summary>
        /// Gets the parent from the owner's field through Child&lt;Transform&gt;, then calls Go
        /// count times with names numbered from 1. For example, count 4 with name "mark" gives
        /// mark1 to mark4. The component types are passed to Go unchanged. The parent is returned
        /// so callers can look up or reuse it.
        /// </summary>
        static Transform Children(Component owner, string field, int count, string name, params System.Type[] components)
        {
            var parent = Child<Transform>(owner, field);
            for (int i = 1; i <= count; i++)
                Go(name + i, parent, true, components);
            return parent;
        }

        /// <summary>ViewBonus: five days (each a ViewDay one level down), claim and close (both claim).</summary>
        public static void DailyBonus(GameObject w)
        {
            var view = w.GetComponent<ViewBonus>();
            var days = Child<Transform>(view, "_parentBonusList");
            // The loop runs i = 1 to 5. Each "dayN" object gets a ViewDay one level down, and
            // under that a Text reading "DAY N", so the third entry reads "DAY 3".
            for (int i = 1; i <= 5; i++)
                Label("Text", Add<ViewDay>("ViewDay", Go("day" + i, days).transform).transform, "DAY " + i);
            Button(view, "_btnConfirm", "CLAIM");
            Button(view, "_btnClose", "X");
        }

        /// <summary>
        /// TimeBonusPre: the pop (the time bonus view with its four cycle marks, or the wheel's prize with its
        /// collect button) over a background, and the mega-bonus wheel (12 segments, their shades, lamps, spin button).
        /// </summary>
        public static void TimeBonus(GameObject w)
        {
            var pre = w.GetComponent<TimeBonusPre>();
            Child<Image>(pre, "_spriteBg");
            var pop = Child<Transform>(pre, "_timeBonusPop");

            // The same ViewTimeBonus is stored in both _rootTImeBonus and _viewTimeBonus, so both
            // of pre's fields point to one object.
            var time = Add<ViewTimeBonus>("_rootTImeBonus", pop, false);
            Set(pre, "_rootTImeBonus", time);
            Set(pre, "_viewTimeBonus", time);
            Child<Text>(time, "_textMoney");
            Children(time, "_listParent", 4, "mark", typeof(Image));
            // The list is looked up by the name "_listParent" and every child under it is switched
            // off. All four marks made just above therefore start hidden.
            foreach (Transform mark in time.transform.Find("_listParent"))
                mark.gameObject.SetActive(false);
            Button(time, "_btnClose", "COLLECT");

            // The wheel is placed under the window itself, not under pop, but its confirm button
            // gets pop as Button's last argument. The prize collect button therefore shows in the
            // pop area, apart from the wheel.
            var wheel = Add<ViewMegaBonus>("_viewMegaonus", w.transform, false);
            Set(pre, "_viewMegaonus", wheel);
            Set(wheel, "_group", wheel.gameObject.AddComponent<CanvasGroup>());
            var confirm = Button(wheel, "_btnConfirm", "COLLECT", pop);
            // The confirm button starts hidden and is also stored in pre's _btnMegabonusConfirm,
            // so pre and the wheel share one button object.
            confirm.gameObject.SetActive(false);
            Set(pre, "_btnMegabonusConfirm", confirm);
            // The prize text is a Label placed inside the confirm button, so it is hidden and
            // shown together with that button.
            Set(wheel, "_textPrize", Label("_textPrize", confirm.transform));
            Child<Transform>(wheel, "_btnClose", false);
            var spin = Button(wheel, "_btnSpinNow");
            Label("textBtn", spin.transform, "SPIN");
            // btnSpinDisable is a child of the spin button, beside its SPIN text.
            Go("btnSpinDisable", spin.transform);
            var segments = Child<Transform>(wheel, "_wheelTrans");
            // Twelve empty segment labels, segment1 to segment12. The shades and lamps below also
            // use 12, one of each per segment.
            for (int i = 1; i <= 12; i++)
                Label("segment" + i, segments);
            Children(wheel, "_blockParent", 12, "shade", typeof(Image));
            // Lamps are given no component types, unlike the shades, which each get an Image.
            Children(wheel, "_lampParent", 12, "lamp");
        }

        /// <summary>MissionPre and ViewMission: the rows' list, the row template (ViewMissionTemplet) and the next-mission row.</summary>
        public static void Mission(GameObject w)
        {
            var view = w.GetComponent<ViewMission>();
            // The path bg_popup/dataRoot must already exist under w. Every list and template in
            // this window is placed under it.
            var data = w.transform.Find("bg_popup/dataRoot");
            Set(view, "_scrollviewParent", Go("_scrollviewParent", data).transform);

            var row = Add<ViewMissionTemplet>("_viewMissionTemplet", data, false);
            row.gameObject.AddComponent<DateChecker>();
            // The view stores the template's transform, not the ViewMissionTemplet component
            // itself.
            Set(view, "_viewMissionTemplet", row.transform);
            Child<Image>(row, "_spriteIcon");
            Child<Text>(row, "_textLevel");
            Child<Text>(row, "_textTitle");
            Child<Text>(row, "_textRewardChip");
            // The gem count is a Label inside a "gem" object that carries an Image. It is stored
            // in the row with Set because Label fills no field by itself.
            Set(row, "_textRewardGem", Label("_textRewardGem", Go("gem", row.transform, true, typeof(Image)).transform));
            Child<Image>(row, "_spriteFill");
            Child<Text>(row, "_textPrograss");
            Child<Text>(row, "_textTimeLeft");
            Button(row, "_btnClaim", "CLAIM");

            // The waiting row is a second template beside the mission row, and it also gets its
            // own DateChecker.
            var wait = Add<ViewMissionTempletWait>("_missionWaitTemplet", data, false);
            wait.gameObject.AddComponent<DateChecker>();
            Set(view, "_missionWaitTemplet", wait);
            Label("Text", wait.transform, "NEXT MISSION IN");
            Child<Text>(wait, "_textWaitTime");
            // The close button belongs to MissionPre on the same window, not to ViewMission.
            Button(w.GetComponent<MissionPre>(), "_btnClose", "X");
        }

        /// <summary>
        /// RankPre and ViewRank: today's countdown or a past day's date, previous/next/reload/close; the panels the
        /// loader waits for (rankWait, ranking with its scroll list of RankTemplet rows, rankFinished with the prize
        /// button), the top 3 and my line.
        /// </summary>
        public static void Ranking(GameObject w)
        {
            var pre = w.GetComponent<RankPre>();
            var view = w.GetComponent<ViewRank>();
            var popup = w.transform.Find("bg_popup");
            // Every panel already under bg_popup is switched off before anything is added. The
            // top-3 and my-line views are added to the popup only after this loop, so it does not
            // touch them.
            foreach (Transform panel in popup)
                panel.gameObject.SetActive(false);
            foreach (var field in new[] { "_btnPre", "_btnNext" })
                Button(pre, field, field == "_btnPre" ? "<" : ">").gameObject.AddComponent<CanvasGroup>();
            Button(pre, "_btnReload", "RELOAD");
            Button(pre, "_btnClose", "X");
            // The trophy sprites are listed in the order gold, silver, copper, empty, each loaded
            // from "Bold Icon/ic_trophy_" plus that name. A sprite Resources.Load cannot find
            // becomes a null entry, and the positions of the others stay the same.
            Set(view, "_resourcesThropy", new List<Sprite>(new[] { "gold", "silver", "copper", "empty" }.Select(t => Resources.Load<Sprite>("Bold Icon/ic_trophy_" + t))));

            var wait = popup.Find("rankWait").gameObject.AddComponent<ViewRankWait>();
            Set(view, "_viewRankWait", wait);
            Label("Text", wait.transform, "THE RANKING STARTS SOON");

            var ranking = popup.Find("ranking").gameObject;
            var list = ranking.AddComponent<ViewRanking>();
            ranking.AddComponent<DownloadTexture>();
            Set(view, "_viewRanking", list);
            // The index comes from Select, so "$100K" becomes "prize1" and "$20K" becomes
            // "prize3". ToArray runs the query once; without it, the foreach below and the Set
            // would each run Select again and create the labels a second time.
            var tips = new[] { "$100K", "$50K", "$20K" }.Select((prize, i) => Label("prize" + (i + 1), ranking.transform, prize).transform).ToArray();
            foreach (var tip in tips) tip.gameObject.SetActive(false);
            Set(list, "_tooltipObjects", tips);
            // The row prefab and the InfiniteScroll sit side by side under ranking. The cast below
            // requires the row's transform to be a RectTransform.
            var rowBase = Add<RankTemplet>("row", ranking.transform, false);
            rowBase.gameObject.AddComponent<DownloadTexture>();
            foreach (var field in new[] { "_textRank", "_textname", "_textCountWin" })
                Child<Text>(rowBase, field);
            Child<Image>(rowBase, "_spriteThropy");
            Child<Image>(rowBase, "_spriteCountry");
            Child<RawImage>(rowBase, "_spriteProfile");
            Button(rowBase, "_btnUser");
            Button(rowBase, "_btnPrize");
            Child<Transform>(rowBase, "_bgHightlight", false);
            Child<TooltipPosition>(rowBase, "_tooltip", false);
            var scroll = Add<InfiniteScroll>("_itemController", ranking.transform);
            scroll.itemBase = (RectTransform)rowBase.transform;
            // ItemControllerLimited is added on the scroll's own object and stored as the ranking
            // list's _itemController.
            Set(list, "_itemController", scroll.gameObject.AddComponent<ItemControllerLimited>());

            var finish = popup.Find("rankFinished").gameObject.AddComponent<ViewRankFinish>();
            Set(view, "_viewRankFinish", finish);
            Child<Text>(finish, "_textRank");
            Child<Text>(finish, "_textPrize");
            Button(finish, "_btnPrize", "GET PRIZE");

            var top = Add<ViewRankTop3>("_viewRankTopUsers", popup, false);
            Set(view, "_viewRankTopUsers", top);
            var users = new List<ViewRankTopUser>();
            // Builds top1 to top3, each with its own DownloadTexture, prize text, flag, profile
            // button and picture. They are collected in that order, so _topList[0] is top1.
            for (int i = 1; i <= 3; i++)
            {
                var user = Add<ViewRankTopUser>("top" + i, top.transform);
                user.gameObject.AddComponent<DownloadTexture>();
                Child<Text>(user, "_textPrize");
                Child<Image>(user, "_spriteCountry");
                Button(user, "_btnProfile");
                // The profile picture is a RawImage under a "profile" child, so it is set into the
                // field explicitly.
                Set(user, "_spriteProfile", Add<RawImage>("_spriteProfile", Go("profile", user.transform).transform));
                users.Add(user);
            }
            Set(top, "_topList", users);
            // ViewRankMyInfor is linked to the view but gets no children here.
            var mine = Add<ViewRankMyInfor>("_viewRankMyinfor", popup, false);
            Set(view, "_viewRankMyinfor", mine);
        }

        /// <summary>The toast Ui raises for a mission update at a table: title, reward (gems under their own parent), progress (bar under its own parent), icon, level.</summary>
        public static void MissionToast(Ui ui)
        {
            var toast = Add<ViewToastMission>("ViewToastMission", ui.transform, false);
            foreach (var field in new[] { "_textTitle", "_textRewardChip", "_textLevel" })
                Child<Text>(toast, field);
            Set(toast, "_textRewardGem", Label("_textRewardGem", Go("gem", toast.transform, true, typeof(Image)).transform));
            Child<Image>(toast, "_spriteIcon");
            // The fill image and the progress text both sit under a "progress" object. Because of
            // that, each is created with Add and stored with Set.
            var bar = Go("progress", toast.transform).transform;
            Set(toast, "_spriteFill", Add<Image>("_spriteFill", bar));
            Set(toast, "_textPrograss", Add<Text>("_textPrograss", bar));
            // Replaces the Ui's _resUiToast with a new list holding only this toast's transform.
            Set(ui, "_resUiToast", new List<Transform> { toast.transform });
        }
    }
}
