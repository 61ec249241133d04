// The start: the layouts of the store, gem shop and special offer windows and of the tournament face-off, detail and rule windows.
using UnityEngine;
using UnityEngine.UI;
using static Player.Make;

namespace Player
{
    static class StoreWindows
    {
        static void Close(GameObject w) => Add<Text>("Text", Go("btnClose", w.transform, true, typeof(Image), typeof(WindowCloser)).transform).text = "X";

        /// <summary>ViewStore: a row (ProductTemplet, its label and btnConfirm) per chip and gem pack, in TypeProduct order.</summary>
        public static void Store(GameObject w)
        {
            Add<Text>("title", w.transform).text = "STORE";
            var products = Child<Transform>(w.GetComponent<ViewStore>(), "_rootOfProductList");
            foreach (var name in new[] { "CHIP_700M", "CHIP_250M", "CHIP_100M", "CHIP_20M", "CHIP_5M", "CHIP_500K", "GEM_200", "GEM_70", "GEM_11" })
            {
                var row = Add<ProductTemplet>(name, products).transform;
                Add<Text>("Text", row).text = name.StartsWith("GEM") ? name.Substring(4) + " GEMS" : "$" + name.Substring(5) + " CHIPS";
                Add<Text>("Text", Add<UiButton>("btnConfirm", row).transform).text = "BUY";
            }
            Close(w);
        }

        public static void GemShop(GameObject w)
        {
            var view = w.GetComponent<ViewHeartShop>();
            Add<Text>("title", w.transform).text = "GEM SHOP";
            Button(view, "_btnFirst", "200 GEMS");
            Button(view, "_btnSecond", "70 GEMS");
            Button(view, "_btnThird", "11 GEMS");
            Close(w);
        }

        /// <summary>ViewSpecialOffer: the countdown, the offer button and the offers (ViewSpceialStore, hidden until pressed).</summary>
        public static void SpecialOffer(GameObject w)
        {
            var view = w.GetComponent<ViewSpecialOffer>();
            Child<Text>(view, "_textTime").text = "60s";
            Button(view, "_btnOffer", "SPECIAL OFFER");
            var offers = Child<ViewSpceialStore>(view, "_offerStore", false);
            Button(offers, "_btnClose", "X");
            Button(offers, "_btnFrist", "$10M CHIPS");
            Button(offers, "_btnSecond", "$20M CHIPS");
            Button(offers, "_btnThird", "$30M CHIPS");
        }

        public static void FaceOff(GameObject w)
        {
            var view = w.GetComponent<ViewFaceOff>();
            Add<Text>("Text", w.transform).text = "FACE-OFF: when two players are left in a tournament, their cameras meet for the heads-up.";
            Button(view, "_btnOk", "OK");
            Button(view, "_btnCancle", "CANCEL");
        }

        /// <summary>
        /// The view on viewRoot (what the load indicator dims): title, prizes, the ring progress (five chips on and off),
        /// three round rows (ViewTournamentRound with their prize layouts and enter button), rules.
        /// </summary>
        public static void TournamentDetail(GameObject w)
        {
            var view = Go("viewRoot", w.transform, true, typeof(CanvasGroup), typeof(ViewTournametDetail)).GetComponent<ViewTournametDetail>();
            Set(w.GetComponent<TournametDetailPre>(), "_view", view);
            foreach (var field in new[] { "_parentChipPrograssOn", "_parentChipPrograssOff" })
            {
                var chips = Child<Transform>(view, field);
                for (int i = 1; i <= 5; i++)
                    Go("chip" + i, chips, true, typeof(Image));
            }
            var rounds = Child<Transform>(view, "_roundParent");
            for (int i = 1; i <= 3; i++)
            {
                var round = Add<ViewTournamentRound>("round" + i, rounds);
                Prizes(round);
                Button(round, "_btnEnterTournament", "ENTER");
            }
            Button(view, "_btnRules", "RULES");
            Close(w);
        }

        /// <summary>ViewTournamentRule: rounds 1 and 2 (ViewRoundRule each in its block), the face-off toggle and note, back and close.</summary>
        public static void TournamentRule(GameObject w)
        {
            var view = w.GetComponent<ViewTournamentRule>();
            Add<Text>("title", w.transform).text = "RULES";
            foreach (var (block, field, title) in new[] { ("_objPrizeFirst", "_viewRoundRuleFirst", "ROUND 1"), ("_objPrizeSecond", "_viewRoundRuleSecond", "ROUND 2") })
            {
                var parent = Child<Transform>(view, block);
                Add<Text>("title", parent).text = title;
                var rule = Add<ViewRoundRule>(field, parent);
                Set(view, field, rule);
                Prizes(rule);
            }
            Add<Text>("Text", Child<Toggle>(view, "_toggleFaceOff").transform).text = "WHAT IS A FACE-OFF?";
            Add<Text>("Text", Child<Transform>(view, "_objFaceoff", false)).text = "When two players are left, their cameras meet for the heads-up.";
            Button(view, "_btnBack", "BACK");
            Button(view, "_btnClose", "X");
        }

        /// <summary>A round's one-, two- and three-place prize layouts (_objPrize1st.. holding _prizeFirst.., one ViewPrize a place).</summary>
        static void Prizes(Component owner)
        {
            string[] places = { "1ST", "2ND", "3RD" }, arrays = { "_prizeFirst", "_prizeSecond", "_prizeThird" };
            for (int n = 1; n <= 3; n++)
            {
                var layout = Child<Transform>(owner, "_objPrize" + places[n - 1].ToLower(), false);
                var prizes = new ViewPrize[n];
                for (int i = 0; i < n; i++)
                {
                    prizes[i] = Add<ViewPrize>("prize" + (i + 1), layout);
                    Child<Text>(prizes[i], "_textRank").text = places[i];
                }
                Set(owner, arrays[n - 1], prizes);
            }
        }
    }
}
