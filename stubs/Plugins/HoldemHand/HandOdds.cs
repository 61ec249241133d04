// Part of the HoldemHand replacement: the chance that pocket cards win, by dealing the unknown cards at random many times.
using System;
using System.Collections.Generic;

namespace HoldemHand
{
    public static class HandOdds
    {
        /// <summary>0..1 against the given number of unknown hands, the rest of the board dealt at random (heads-up on a full board:
        /// every hand counted); a tie counts as a share.</summary>
        public static double WinChance(IList<int> pocket, IList<int> board, int opponents, int samples, Random random)
        {
            var deck = new List<int>();
            for (int c = 0; c < 52; c++)
                if (!pocket.Contains(c) && !board.Contains(c)) deck.Add(c);
            int missing = 5 - board.Count, drawn = missing + opponents * 2;
            if (opponents < 1 || missing < 0 || drawn > deck.Count) return opponents < 1 ? 1 : 0;
            var mine = new List<int>(pocket);
            mine.AddRange(board);
            int known = mine.Count;
            var other = new List<int>();
            double won = 0;
            if (missing == 0 && opponents == 1)
            {
                // The board is complete: every pair of cards the one opponent may hold, exactly.
                int myValue = HandEvaluator.Evaluate(mine), deals = 0;
                for (int i = 0; i < deck.Count; i++)
                    for (int j = i + 1; j < deck.Count; j++, deals++)
                    {
                        other.Clear();
                        other.Add(deck[i]);
                        other.Add(deck[j]);
                        other.AddRange(board);
                        int value = HandEvaluator.Evaluate(other);
                        won += value < myValue ? 1 : value == myValue ? 0.5 : 0;
                    }
                return won / deals;
            }
            for (int n = 0; n < samples; n++)
            {
                for (int i = 0; i < drawn; i++)
                {
                    int j = random.Next(i, deck.Count);
                    int t = deck[i]; deck[i] = deck[j]; deck[j] = t;
                }
                mine.RemoveRange(known, mine.Count - known);
                mine.AddRange(deck.GetRange(0, missing));
                int myValue = HandEvaluator.Evaluate(mine), ties = 0;
                bool lost = false;
                for (int p = 0; p < opponents && !lost; p++)
                {
                    other.Clear();
                    other.Add(deck[missing + p * 2]);
                    other.Add(deck[missing + p * 2 + 1]);
                    other.AddRange(mine.GetRange(pocket.Count, mine.Count - pocket.Count));
                    int value = HandEvaluator.Evaluate(other);
                    lost = value > myValue;
                    ties += value == myValue ? 1 : 0;
                }
                if (!lost) won += 1.0 / (ties + 1);
            }
            return won / samples;
        }
    }
}
