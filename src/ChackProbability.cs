using System;
using System.Collections.Generic;

namespace HoldemHand
{
    /// <summary>
    /// Win chance of the pocket cards ("AsKh") against Opponents unknown hands, with the board
    /// dealt so far ("Qs Js Ts"): the rest of the board and the opponents' cards are drawn at
    /// random many times, and a tie counts as a share of the pot.
    /// </summary>
    public class ChackProbability
    {
        private const int SAMPLES = 20000; // keeps the estimate within about half a percent

        public string Pocket { get; set; }
        public string Board { get; set; }
        public int Opponents { get; set; }

        private double _playerWin;

        public string GetPlayerWinText { get { return _playerWin.ToString("0.#") + "%"; } }
        public double GetplayerWinInteger { get { return _playerWin; } }

        public void DoCheck()
        {
            List<int> pocket = HandEvaluator.Parse(Pocket ?? string.Empty);
            List<int> board = HandEvaluator.Parse(Board ?? string.Empty);
            _playerWin = 0;
            List<int> deck = new List<int>();
            for (int c = 0; c < 52; c++)
            {
                if (!pocket.Contains(c) && !board.Contains(c))
                    deck.Add(c);
            }
            int missing = 5 - board.Count;
            if (pocket.Count != 2 || missing < 0 || Opponents < 1 || missing + Opponents * 2 > deck.Count)
                return;

            Random random = new Random();
            List<int> mine = new List<int>(pocket), other = new List<int>();
            mine.AddRange(board);
            double won = 0;
            for (int n = 0; n < SAMPLES; n++)
            {
                // A partial shuffle puts the cards of this deal at the front of the deck.
                for (int i = 0; i < missing + Opponents * 2; i++)
                {
                    int j = random.Next(i, deck.Count);
                    int t = deck[i]; deck[i] = deck[j]; deck[j] = t;
                }
                mine.RemoveRange(2 + board.Count, mine.Count - 2 - board.Count);
                mine.AddRange(deck.GetRange(0, missing));
                int myValue = HandEvaluator.Evaluate(mine), ties = 0;
                bool lost = false;
                for (int p = 0; p < Opponents && !lost; p++)
                {
                    other.Clear();
                    other.AddRange(mine);
                    other[0] = deck[missing + p * 2];
                    other[1] = deck[missing + p * 2 + 1];
                    int value = HandEvaluator.Evaluate(other);
                    lost = value > myValue;
                    ties += value == myValue ? 1 : 0;
                }
                if (!lost)
                    won += 1.0 / (ties + 1);
            }
            _playerWin = Math.Round(won * 100 / SAMPLES, 1);
        }

        public void Reset()
        {
            Pocket = string.Empty;
            Board = string.Empty;
            _playerWin = 0;
        }
    }
}
