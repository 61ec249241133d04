// The start: the layouts of the tournament table's windows (the waiting room, the blind toast, the result), as their prefabs would hold them.
using UnityEngine;
using UnityEngine.UI;
using static Player.Make;

namespace Player
{
    static class TournamentWindows
    {
        /// <summary>ViewParis: the title, the missing players and the time waited, a close button that moves the panel away.</summary>
        public static void WaitingRoom(GameObject w)
        {
            var view = w.GetComponent<ViewParis>();
            Child<Text>(view, "_textTitle");
            Child<Text>(view, "_textWaitingPlayer");
            Child<Text>(view, "_textWaitingTime");
            Button(view, "_btnClose", "X");
        }

        public static void StakesIncrease(GameObject w)
        {
            var view = w.GetComponent<VIewToastStakes>();
            Add<Text>("title", w.transform).text = "BLINDS UP";
            Child<Text>(view, "_textStakesSb");
            Child<Text>(view, "_textStakesBb");
        }

        /// <summary>
        /// ViewTournamentResult with the server's result (isTest off): trophies, rank and titles, the ring chip, the four prize
        /// panels (hidden until one is set), the next button in its group with the buy-in, its tooltip group, close.
        /// </summary>
        public static void Result(GameObject w)
        {
            var view = w.GetComponent<ViewTournamentResult>();
            view.isTest = false;
            Child<Transform>(view, "_thropyFirstRank", false);
            Child<Transform>(view, "_thropyOtherRank", false);
            Child<Text>(view, "_textRank");
            Child<Text>(view, "_textTitleWon", false).text = "YOU WON!";
            Child<Text>(view, "_textTitleOther", false);
            Child<Text>(view, "_textTitleGetChip", false);
            Child<RawImage>(view, "_spriteRing", false);
            Child<RawImage>(view, "_spriteRingSmall");
            Child<Text>(view, "_textChip", false);
            Child<Text>(view, "_textGem", false);
            foreach (var (field, text) in new[] { ("_prizeWinner", ""), ("_prizeLooseRound1", "No prize this time"), ("_prizeSecondRound2", "Your prize"), ("_prizeLooseOther", "No prize this time") })
            {
                var prize = Child<ViewTournamentResultPrize>(view, field, false);
                Child<Text>(prize, "_textUsernmae").text = text;
                Child<Text>(prize, "_textPrizeChipOnly");
                Child<Text>(prize, "_textPrizeChipWithGem", false);
                Child<Text>(prize, "_textPrizeGem", false);
            }
            var next = Button(view, "_btnNext", "NEXT");
            Set(view, "_groupBtnNext", next.gameObject.AddComponent<CanvasGroup>());
            Set(view, "_textBuyinChip", Add<Text>("_textBuyinChip", next.transform));
            Set(view, "_textBuyinGem", Add<Text>("_textBuyinGem", next.transform, false));
            var tip = Child<CanvasGroup>(view, "_groupToopTip");
            Set(view, "_textNextToolTip", Add<Text>("_textNextToolTip", tip.transform));
            Button(view, "_btnClose", "CLOSE");
        }
    }
}
