// The start: the offline table's scenes, the seat-count choice (StartProto) and "Porker_in" (Prototype against AI players), with what their scene files would hold.
using UnityEngine;
using UnityEngine.UI;
using UnityHost;
using static Player.Make;

namespace Player
{
    public static class OfflineScenes
    {
        /// <summary>
        /// Scene name that Register pairs with BuildStart; the table scene's name, "Porker_in", is
        /// written inline in Register and is also the name BuildTable gives the Prototype object.
        /// </summary>
        public const string Start = "Offline";

        /// <summary>
        /// Both builders are handed to Host as delegates, so Register itself builds nothing; a
        /// scene's hierarchy is made only when Host invokes its builder.
        /// </summary>
        public static void Register()
        {
            Host.RegisterScene(Start, BuildStart);
            Host.RegisterScene("Porker_in", BuildTable);
        }

        /// <summary>
        /// Adds a Text with the given name and text under parent and returns its Transform rather
        /// than the Text, so calls can nest (the chat history puts one label inside another);
        /// callers that need the Text fetch it with GetComponent.
        /// </summary>
        static Transform Label(string name, Transform parent, string text, bool active = true)
        {
            var t = Add<Text>(name, parent, active);
            t.text = text;
            return t.transform;
        }

        /// <summary>
        /// Each seat count becomes a button named Btn_ plus the count, with a child label; for "9"
        /// that is Btn_9 labelled "9 PLAYERS".
        /// </summary>
        static void BuildStart()
        {
            var proto = Add<StartProto>("StartProto");
            var root = Child<Transform>(proto, "root");
            foreach (string seats in new[] { "4", "5", "9" })
                Label("Text", Go("Btn_" + seats, root, true, typeof(Image)).transform, seats + " PLAYERS");
        }

        /// <summary>
        /// Only the fields assigned to proto are handed to Prototype directly; the rest of the
        /// hierarchy can be reached only through the names given here.
        /// </summary>
        static void BuildTable()
        {
            var proto = Add<Prototype>("Porker_in");
            // Fixed values: every offline table starts with this buy-in amount and turn duration.
            proto.buyInAmount = 50000;
            proto.turnDuration = 12;
            var p = proto.transform;

            var uiRoot = Child<Transform>(proto, "uiRoot");
            // The player's own seat is MyInfo and the others are PlayerInfo1 to PlayerInfo8, nine
            // seats in all, the same count as GAME_INFO.players. Only the own seat gets the
            // emoticon holder and the Instances child, and only the other seats get an inactive
            // INVITE label.
            var me = Go("MyInfo", uiRoot).transform;
            Seat(me, true);
            Add<Image>("Image", Add<EmoticonUI>("Emo", me, false).transform);
            for (int i = 1; i <= 8; i++)
            {
                var seat = Go("PlayerInfo" + i, uiRoot).transform;
                Seat(seat, false);
                Label("invitefriend", seat, "INVITE", false);
            }

            var board = Go("Board", p).transform;
            // Label returns a Transform, so GetComponent<Text> is needed to reach the Text it just
            // added and store it in the field.
            proto.pot = Label("pot", board, "0").GetComponent<Text>();
            proto.potCycle = Label("potCycle", board, "0").GetComponent<Text>();
            proto.result = Label("result", Go("Result", board, false).transform, "").GetComponent<Text>();
            // Index i holds CardPos(i + 1), so communityCardPos[0] is CardPos1 and
            // communityCardPos[4] is CardPos5, one slot for each of the five community cards in
            // GAME_INFO.
            proto.communityCardPos = new Transform[5];
            for (int i = 0; i < 5; i++)
                proto.communityCardPos[i] = Go("CardPos" + (i + 1), board).transform;
            // Prototype receives only the inner objects: chipPos nested in PotChips and chipPrefab
            // nested in Chips.
            proto.chipPos = Go("chipPos", Go("PotChips", board, true, typeof(Image)).transform).transform;
            proto.chipPrefab = Go("chipPrefab", Go("Chips", board).transform, false, typeof(Image));

            proto.cardPrefab = Go("cardPrefab", p, false, typeof(Image));
            // The card prefab carries the same Dim and Win pair that Seat gives each showdown card
            // back.
            Go("Dim", proto.cardPrefab.transform, false);
            Go("Win", proto.cardPrefab.transform, false);

            var down = Go("Down_UI", p).transform;
            var btns = Go("bg_btn", down).transform;
            // Each of Btn_01 to Btn_03 gets the same seven background images, a one-line label and
            // a two-line group holding Text over Number.
            foreach (string name in new[] { "Btn_01", "Btn_02", "Btn_03" })
            {
                var b = Go(name, btns, true, typeof(Image)).transform;
                foreach (string bg in new[] { "btn_b", "btn_g", "btn_n", "Btn_high_d_on", "Btn_high_d_off", "btn_high_s", "btn_high_d" })
                    Go(bg, b, true, typeof(Image));
                Label("1Line_text", b, "");
                var two = Go("2Line_text_on", b, false).transform;
                Label("Text", two, "");
                Label("Number", two, "");
            }

            var mini = Go("Bg_Minipop", down).transform;
            Go("Ic_emoticon", mini, true, typeof(Image));
            Go("Chat", mini, true, typeof(Image));
            Label("Username wins", mini, "", false);
            Label("Three of a kind", mini, "", false);

            var raise = Go("bg_raise", down, false).transform;
            var gauge = Go("Gauge_Count", raise).transform;
            foreach (string t in new[] { "Text", "Text1", "Text2", "Text3", "Text4" })
                Label(t, gauge, "");
            Label("Raise_Money", raise, "");
            var slider = Add<Slider>("Slider", raise);
            // The handle sits two levels under the slider (Handle Slide Area, then Handle) and
            // carries the current-bet label and an inactive ALL-IN label.
            var handle = Go("Handle", Go("Handle Slide Area", slider.transform).transform).transform;
            Label("Text", Go("im_current_bet_bg", handle).transform, "");
            Label("im_allin_bg", handle, "ALL-IN", false);
            Go("BG", slider.transform, true, typeof(Image));
            // The explicit cast throws InvalidCastException if the Fill object's transform is not
            // a RectTransform.
            slider.fillRect = (RectTransform)Go("Fill", slider.transform, true, typeof(Image)).transform;
            Label("POT_Money", raise, "");
            Label("Bigblind_Money", raise, "");
            foreach (string b in new[] { "Pot", "half", "Plus", "Minus" })
                Label("Text", Go(b, raise, true, typeof(Image)).transform, b.ToUpperInvariant());

            var strength = Go("Hand Strength", down).transform;
            Go("Gauge", Go("Gauge Back", Go("Strength_Gauge", strength).transform).transform, true, typeof(Image));
            Label("Text", strength, "");

            // The emoticon and chat popups each get their own bg_minipop_title with a Close child;
            // the chat history row holds five card images, Card1 to Card5.
            var emoticons = Go("bg_minipop_emoticon", down, false).transform;
            for (int i = 1; i <= 5; i++)
                Go("Item" + i, emoticons, true, typeof(Image));
            Go("Close", Go("bg_minipop_title", emoticons).transform, true, typeof(Image));

            var chat = Go("bg_minipop_chat", down, false).transform;
            Go("Close", Go("bg_minipop_title", chat).transform, true, typeof(Image));
            var history = Go("bg_listline_n_history", chat, false).transform;
            // The inner Label call returns the Text's Transform, so Text_made becomes a child of
            // that Text.
            Label("Text_made", Label("Text", history, ""), "");
            var cards = Go("Cards", history).transform;
            for (int i = 1; i <= 5; i++)
                Go("Card" + i, cards, true, typeof(Image));
        }

        /// <summary>A seat's Main: the player (portrait, turn timer), name and stack, card slots, showdown cards, action tags, bet chip, dealer coin.</summary>
        static void Seat(Transform seat, bool mine)
        {
            var main = Go("Main", seat).transform;
            var info = Go("Info", main).transform;
            // Player carries a CanvasGroup and holds the turn timer and the portrait's WinFX, with
            // names kept exactly as given.
            var player = Go("Player", info, true, typeof(CanvasGroup)).transform;
            Go("Time_limit", player, false, typeof(Image));
            Go("WinFX", Go("Plyaer_Portlait", player).transform, false, typeof(Image));
            var plate = Go("im_Player_info", info).transform;
            Label("Player_Name", plate, "");
            Label("Money", plate, "");
            var slots = Go("Cards", info).transform;
            Go("Card1", slots);
            Go("Card2", slots);

            var showdown = Go("Showdown", main).transform;
            Label("Winner", showdown, "WINNER", false);
            var end = Go("End_Card", showdown, false).transform;
            // Two showdown card backs, each with Dim and Win children like the table's cardPrefab.
            foreach (string c in new[] { "Card_Back01", "Card_Back02" })
            {
                var card = Go(c, end, true, typeof(Image)).transform;
                Go("Dim", card, false);
                Go("Win", card, false);
            }

            var popup = Go("Popup", main).transform;
            var tags = Go("im", popup).transform;
            // Eight inactive action tags whose text is the name upper-cased, so smblind shows
            // SMBLIND.
            foreach (string tag in new[] { "fold", "check", "call", "bet", "raise", "allin", "smblind", "bigblind" })
                Label(tag, tags, tag.ToUpperInvariant(), false);
            Label("Money", Go("im_Bet", Go("bet", popup, false).transform).transform, "");
            Label("Dealer_coin", Go("AddInfo", main).transform, "DEALER", false);
            // Only the seat built with mine true, MyInfo in BuildTable, gets an Instances child.
            if (mine) Go("Instances", main);
        }
    }
}
