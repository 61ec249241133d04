// A small working replacement of the Holdem engine's cards (SUIT, CardOrigin, Hand, HandCombination); hands are valued by the HoldemHand evaluator.
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using HoldemHand;

[assembly: InternalsVisibleTo("Game.Tests")]

namespace Holdem
{
    public enum SUIT { CLUBS, DIAMONDS, HEARTS, SPADES }

    public class CardOrigin
    {
        readonly int rank, suit;

        /// <summary>rank 2..14 (ace 14); suit a SUIT.</summary>
        internal CardOrigin(int rank, SUIT suit) { this.rank = rank; this.suit = (int)suit; }

        public bool FaceUp { get; set; }
        public int getRank() { return rank; }
        public int getSuit() { return suit; }

        /// <summary>The evaluator's card number (its suits run s, h, d, c: the reverse of SUIT).</summary>
        internal int Code => HandEvaluator.MakeCard(rank - 2, 3 - suit);

        /// <summary>The sprite under Resources/Card: card_&lt;s|h|d|c&gt;_&lt;01..13&gt; (ace 01), or card_back while face down.</summary>
        public string GetFileName() { return FaceUp ? "card_" + "cdhs"[suit] + "_" + (rank > 13 ? 1 : rank).ToString("00") : "card_back"; }

        public override string ToString() { return HandEvaluator.Ranks[rank - 2].ToString() + HandEvaluator.Suits[3 - suit]; }
    }

    /// <summary>A player's cards: the two hole cards, then the board as it is dealt (flop, turn, river).</summary>
    public class Hand
    {
        static readonly string[] Names = { "High card", "Pair", "Two pair", "Three of a kind", "Straight", "Flush", "Full house", "Four of a kind", "Straight flush", "Royal flush" };
        internal readonly List<CardOrigin> cards = new List<CardOrigin>();

        internal Hand() { }
        public Hand(Hand other) { cards.AddRange(other.cards); }

        public CardOrigin this[int i] => cards[i];
        public int Count() { return cards.Count; }
        internal void Add(CardOrigin card) { cards.Add(card); }
        internal List<int> Codes => cards.Select(c => c.Code).ToList();

        /// <summary>As the odds check reads them: hole cards joined ("AsKh"), board cards spaced ("Qs Js Ts").</summary>
        public string getCardString(bool board) { return string.Join(board ? " " : "", cards); }

        /// <summary>[0] the category, 1 high card .. 10 royal flush; [1] the comparable value.</summary>
        public List<int> getValue()
        {
            int value = HandEvaluator.Evaluate(Codes);
            return new List<int> { HandEvaluator.Grade(value) + 1, value };
        }

        public override string ToString() { return Names[getValue()[0] - 1]; }
    }

    public static class HandCombination
    {
        /// <summary>The best five cards, the cards that make the hand first (the pair before its kickers), higher ranks first.</summary>
        public static Hand getBestHand(Hand hand)
        {
            List<int> codes = hand.Codes;
            var five = HandEvaluator.BestFive(codes).Select(code => hand.cards[codes.IndexOf(code)]).ToList();
            var best = new Hand();
            best.cards.AddRange(five.OrderByDescending(c => five.Count(o => o.getRank() == c.getRank())).ThenByDescending(c => c.getRank()));
            return best;
        }
    }
}
