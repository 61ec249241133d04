// A small working replacement of the Holdem engine's seats and pot (Player, PlayerList, Pot): stacks, bets, calls, raises and folds.
using System;
using System.Collections.Generic;

namespace Holdem
{
    public class PlayerList : List<Player> { }

    /// <summary>The chips in the middle. CurrentBet is the most any seat has put in this betting cycle;
    /// Raises counts the bets and raises, so a seat knows whether it has acted since the last one.</summary>
    public class Pot
    {
        public int Amount { get; internal set; }
        /// <summary>The pot as it stood when the last betting cycle ended.</summary>
        public int PotAmountInCycle { get; internal set; }
        public int AgressorIndex { get; set; }
        public int BigBlind { get; }
        /// <summary>The least a bet, or a raise on top of the call, may be: the big blind, then the largest bet or raise of the cycle.</summary>
        public int MinimumRaise { get; internal set; }
        internal int CurrentBet, Raises;
        internal readonly PlayerList Players;

        internal Pot(int bigBlind, PlayerList players) { BigBlind = MinimumRaise = bigBlind; Players = players; }

        internal void EndCycle() { PotAmountInCycle = Amount; CurrentBet = 0; MinimumRaise = BigBlind; }
    }

    public class Player
    {
        internal Hand hand = new Hand();
        internal bool folded;
        internal int totalInPot, actedAt = -1;

        public Player(string name, int buyIn) { Name = name; ChipStack = buyIn; }

        public string Name { get; }
        public int ChipStack { get; internal set; }
        /// <summary>The stack before the last win was paid.</summary>
        public int PrevChipStack { get; internal set; }
        /// <summary>What this seat has put in during the current betting cycle.</summary>
        public int AmountInPot { get; private set; }
        /// <summary>"fold", "check", "call", "bet", "raise" or "allin".</summary>
        public string LastAction { get; private set; } = "";

        internal bool CanAct => !folded && ChipStack > 0;
        public Hand getHand() { return hand; }
        public bool IsFolded() { return folded; }
        public int getAmountToCall(Pot pot) { return Math.Max(0, pot.CurrentBet - AmountInPot); }

        public void Fold(Pot pot) { folded = true; Acted(pot, "fold"); }
        public void Check(Pot pot) { Acted(pot, "check"); }
        public void Call(Pot pot) { Pay(pot, getAmountToCall(pot)); Acted(pot, ChipStack == 0 ? "allin" : "call"); }
        public void Bet(int bet, Pot pot, int aggressorIdx) { Wager(bet, pot, aggressorIdx, "bet"); }
        /// <summary>raise is the amount on top of the call; below the minimum raise it is taken as the minimum, above the stack as all-in.</summary>
        public void Raise(int raise, Pot pot, int aggressorIdx) { Wager(raise, pot, aggressorIdx, "raise"); }

        void Wager(int amount, Pot pot, int aggressorIdx, string action)
        {
            Pay(pot, getAmountToCall(pot) + Math.Max(amount, pot.MinimumRaise));
            int raisedBy = AmountInPot - pot.CurrentBet;
            if (raisedBy > 0)
            {
                pot.MinimumRaise = Math.Max(pot.MinimumRaise, raisedBy);
                pot.CurrentBet = AmountInPot;
                pot.Raises++;
                pot.AgressorIndex = aggressorIdx;
            }
            Acted(pot, ChipStack == 0 ? "allin" : raisedBy > 0 ? action : "call");
        }

        internal void PostBlind(Pot pot, int blind)
        {
            Pay(pot, blind);
            pot.CurrentBet = Math.Max(pot.CurrentBet, AmountInPot);
        }

        void Pay(Pot pot, int amount)
        {
            amount = Math.Min(amount, ChipStack);
            ChipStack -= amount;
            AmountInPot += amount;
            totalInPot += amount;
            pot.Amount += amount;
        }

        void Acted(Pot pot, string action) { LastAction = action; actedAt = pot.Raises; }

        /// <summary>Takes the whole pot (the last seat left in).</summary>
        public void CollectMoney(Pot pot)
        {
            PrevChipStack = ChipStack;
            ChipStack += pot.Amount;
            pot.Amount = 0;
        }

        /// <summary>A new betting cycle: nothing put in, not acted yet.</summary>
        public void ResetAfterCycled() { AmountInPot = 0; actedAt = -1; }

        internal void NewMatch()
        {
            hand = new Hand();
            folded = false;
            AmountInPot = totalInPot = 0;
            actedAt = -1;
            LastAction = "";
        }
    }
}
