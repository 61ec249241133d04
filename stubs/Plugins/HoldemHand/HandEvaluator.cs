// A small working replacement of the HoldemHand hand-evaluator library; written from its callers: evaluates the best 5 of up to 7 cards into a comparable value + category, with a simple card-string parser ("AsKh", "Qs Js Ts ").
using System;
using System.Collections.Generic;

namespace HoldemHand
{
    /// <summary>
    /// Cards are ints 0..51: rank * 4 + suit, rank 0..12 = 2..A and suit 0..3 = s, h, d, c.
    /// A value is category * 16^5 + five kicker ranks (4 bits each); higher wins, equal ties.
    /// </summary>
    public static class HandEvaluator
    {
        public const string Ranks = "23456789TJQKA";
        public const string Suits = "shdc";
        public const int HighCard = 0, Pair = 1, TwoPair = 2, Trips = 3, Straight = 4, Flush = 5, FullHouse = 6, FourOfAKind = 7, StraightFlush = 8, RoyalFlush = 9;

        public static int MakeCard(int rank, int suit) { return rank * 4 + suit; }
        public static int RankOf(int card) { return card >> 2; }
        public static int SuitOf(int card) { return card & 3; }

        /// <summary>Reads cards written as rank + suit ("As", "Td" or "10d"), with or without spaces between them.</summary>
        public static List<int> Parse(string text)
        {
            var cards = new List<int>();
            for (int i = 0; i < text.Length; i++)
            {
                if (char.IsWhiteSpace(text[i])) continue;
                int rank;
                if (text[i] == '1' && i + 1 < text.Length && text[i + 1] == '0') { rank = 8; i++; }
                else rank = Ranks.IndexOf(char.ToUpperInvariant(text[i]));
                int suit = i + 1 < text.Length ? Suits.IndexOf(char.ToLowerInvariant(text[++i])) : -1;
                if (rank < 0 || suit < 0) throw new FormatException("bad card in \"" + text + "\"");
                cards.Add(MakeCard(rank, suit));
            }
            return cards;
        }

        /// <summary>The category of a value, 0 high card .. 8 straight flush, and 9 for the ace-high straight flush.</summary>
        public static int Grade(int value) { return value >> 20 == StraightFlush && (value >> 16 & 15) == 13 ? RoyalFlush : value >> 20; }

        /// <summary>The value of the best five-card hand among the given cards (any count; fewer than five rank by what is there).</summary>
        public static int Evaluate(IList<int> cards)
        {
            int[] rankCount = new int[13], suitCount = new int[4], suitMask = new int[4];
            int rankMask = 0, flushMask = 0, quad = -1, trip = -1, trip2 = -1, pair = -1, pair2 = -1;
            foreach (int c in cards)
            {
                rankCount[c >> 2]++;
                suitCount[c & 3]++;
                suitMask[c & 3] |= 1 << (c >> 2);
                rankMask |= 1 << (c >> 2);
            }
            for (int s = 0; s < 4; s++)
            {
                if (suitCount[s] < 5) continue;
                int top = TopOfStraight(suitMask[s]);
                if (top >= 0) return Make(StraightFlush, top, -1, 0, 0);
                flushMask = suitMask[s];
            }
            for (int r = 12; r >= 0; r--)
            {
                if (rankCount[r] == 4) quad = r;
                else if (rankCount[r] == 3) { if (trip < 0) trip = r; else if (trip2 < 0) trip2 = r; }
                else if (rankCount[r] == 2) { if (pair < 0) pair = r; else if (pair2 < 0) pair2 = r; }
            }
            if (quad >= 0) return Make(FourOfAKind, quad, -1, rankMask & ~(1 << quad), 1);
            if (trip >= 0 && (trip2 >= 0 || pair >= 0)) return Make(FullHouse, trip, Math.Max(trip2, pair), 0, 0);
            if (flushMask != 0) return Make(Flush, -1, -1, flushMask, 5);
            int straightTop = TopOfStraight(rankMask);
            if (straightTop >= 0) return Make(Straight, straightTop, -1, 0, 0);
            if (trip >= 0) return Make(Trips, trip, -1, rankMask & ~(1 << trip), 2);
            if (pair2 >= 0) return Make(TwoPair, pair, pair2, rankMask & ~(1 << pair) & ~(1 << pair2), 1);
            if (pair >= 0) return Make(Pair, pair, -1, rankMask & ~(1 << pair), 3);
            return Make(HighCard, -1, -1, rankMask, 5);
        }

        /// <summary>The five cards (all of them, when five or fewer are given) that make the best hand.</summary>
        public static List<int> BestFive(IList<int> cards)
        {
            int best = Evaluate(cards), n = cards.Count;
            var pick = new List<int>(cards);
            for (int mask = 0; mask < 1 << n && n > 5; mask++)
            {
                pick.Clear();
                for (int i = 0; i < n; i++) if ((mask & (1 << i)) != 0) pick.Add(cards[i]);
                if (pick.Count == 5 && Evaluate(pick) == best) return pick;
            }
            return pick;
        }

        static int TopOfStraight(int mask)
        {
            int m = (mask << 1) | ((mask >> 12) & 1); // bit 0 is the ace played low
            for (int hi = 13; hi >= 4; hi--)
                if (((m >> (hi - 4)) & 0x1F) == 0x1F) return hi - 1;
            return -1;
        }

        /// <summary>Category, then up to two main ranks, then the highest kicker ranks of the mask, 4 bits each over five slots.</summary>
        static int Make(int category, int main1, int main2, int kickerMask, int kickers)
        {
            int value = category, slots = 0;
            if (main1 >= 0) { value = value * 16 + main1 + 1; slots++; }
            if (main2 >= 0) { value = value * 16 + main2 + 1; slots++; }
            for (int r = 12; r >= 0 && kickers > 0; r--)
                if ((kickerMask & (1 << r)) != 0) { value = value * 16 + r + 1; slots++; kickers--; }
            for (; slots < 5; slots++) value *= 16;
            return value;
        }
    }
}
