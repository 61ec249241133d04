// A small working replacement of the Holdem engine's AI seat: decides from its win chance (HoldemHand odds) and the pot odds, by playing style.
using System;
using System.Linq;
using HoldemHand;

namespace Holdem
{
    public class AIPlayer : Player
    {
        /// <summary>Playing styles 0 bluffer, 1 tight, 2 aggressive: a raise from this strength up (1 = an average hand
        /// against the seats left), and the margin over the pot odds it wants to call.</summary>
        static readonly string[] Names = { "Bluffer", "Tight", "Aggressive" };
        static readonly double[] RaiseFrom = { 1.3, 1.6, 1.1 };
        static readonly double[] CallMargin = { -0.05, 0.1, -0.1 };
        const int Samples = 1000;
        readonly int style;

        /// <summary>difficulty is not used: the prototype passes 0 only.</summary>
        public AIPlayer(int buyIn, int difficulty, int playingStyle) : base(Names[playingStyle], buyIn) { style = playingStyle; }

        /// <summary>Bets or raises half the pot to the pot (at least the minimum raise) with a strong hand (the bluffer also
        /// bets a weak one when nothing is to call), calls when its chance beats the pot odds by its margin, else checks or folds.</summary>
        public void MakeADecision(Pot pot, int aggressorIdx)
        {
            int opponents = pot.Players.Count(p => !p.folded) - 1, toCall = getAmountToCall(pot);
            double chance = HandOdds.WinChance(hand.Codes.Take(2).ToList(), hand.Codes.Skip(2).ToList(), opponents, Samples, Table.Rng);
            double strength = chance * (opponents + 1), potOdds = toCall / (double)(pot.Amount + toCall);
            int size = Math.Max(pot.MinimumRaise, (pot.Amount + toCall) * Table.Rng.Next(50, 101) / 10000 * 100);
            if (strength >= RaiseFrom[style] || (style == 0 && toCall == 0 && strength < 0.7))
            {
                if (toCall == 0) Bet(size, pot, aggressorIdx);
                else Raise(size, pot, aggressorIdx);
            }
            else if (toCall == 0) Check(pot);
            else if (chance >= potOdds + CallMargin[style]) Call(pot);
            else Fold(pot);
        }
    }
}
