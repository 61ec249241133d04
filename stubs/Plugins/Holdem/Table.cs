// A small working replacement of the Holdem engine's table: deck, dealer and blinds, turn order, betting rounds, streets and the showdown.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using HoldemHand;

namespace Holdem
{
    public class Table : IEnumerable<Player>
    {
        internal static readonly Random Rng = new Random();
        readonly PlayerList players;
        readonly int dealer;
        int current, smallBlind, bigBlind;
        Pot pot;
        Hand board = new Hand();
        /// <summary>The cards still to deal, the next one first.</summary>
        internal List<CardOrigin> deck = new List<CardOrigin>();

        public Table() : this(new PlayerList()) { }

        /// <summary>The dealer button goes to a random seat.</summary>
        public Table(PlayerList players)
        {
            this.players = players;
            dealer = players.Count > 0 ? Rng.Next(players.Count) : 0;
            pot = new Pot(BigBlind, players);
        }

        public int SmallBlind => 500;
        public int BigBlind => 1000;
        public int TurnCount { get; set; }

        /// <summary>Seats wrap around: index 9 of a 4-seat table is seat 1.</summary>
        public Player this[int i] { get => players[i % players.Count]; set => players[i % players.Count] = value; }
        public IEnumerator<Player> GetEnumerator() => players.GetEnumerator();
        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();

        public PlayerList getPlayers() { return players; }
        public Pot getPot() { return pot; }
        public Hand getCommunityCards() { return board; }
        public int getCurrentIndex() { return current; }
        public void setCurrentIndex(int i) { current = i; }
        public int getDealerPosition() { return dealer; }
        public int getSmallBlindPosition() { return smallBlind; }
        public int getBigBlindPosition() { return bigBlind; }

        /// <summary>The next seat after i that can still act (not folded, not all-in).</summary>
        public int incrementIndex(int i) { return Seek(i, 1, p => p.CanAct); }
        /// <summary>The next seat after i still in the hand (all-in seats too).</summary>
        public int incrementIndexShowdown(int i) { return Seek(i, 1, p => !p.folded); }
        public int decrementIndex(int i) { return Seek(i, -1, p => !p.folded); }

        int Seek(int i, int step, Func<Player, bool> ok)
        {
            int n = players.Count;
            for (int k = 1; k <= n; k++)
            {
                int j = ((i + k * step) % n + n) % n;
                if (ok(players[j])) return j;
            }
            return i;
        }

        /// <summary>A fresh shuffled deck, an empty pot and board; the blinds sit left of the dealer, who is the current seat.</summary>
        public void startNextMatch()
        {
            deck = new List<CardOrigin>();
            for (int rank = 2; rank <= 14; rank++)
                foreach (SUIT suit in Enum.GetValues(typeof(SUIT)))
                    deck.Insert(Rng.Next(deck.Count + 1), new CardOrigin(rank, suit));
            board = new Hand();
            pot = new Pot(BigBlind, players);
            foreach (Player p in players) p.NewMatch();
            smallBlind = (dealer + 1) % players.Count;
            bigBlind = (dealer + 2) % players.Count;
            current = dealer;
            TurnCount = 0;
        }

        CardOrigin Draw(bool faceUp)
        {
            CardOrigin card = deck[0];
            deck.RemoveAt(0);
            card.FaceUp = faceUp;
            return card;
        }

        /// <summary>One card at a time from the small blind round, twice; the user's face up, the AI players' face down.</summary>
        public void DealHoleCards()
        {
            for (int round = 0; round < 2; round++)
                for (int k = 0; k < players.Count; k++)
                {
                    Player p = players[(smallBlind + k) % players.Count];
                    p.hand.Add(Draw(!(p is AIPlayer)));
                }
        }

        public void PaySmallBlind() { players[smallBlind].PostBlind(pot, SmallBlind); }
        public void PayBigBlind() { players[bigBlind].PostBlind(pot, BigBlind); }

        /// <summary>Every seat left but one has folded.</summary>
        public bool PlayerWon() { return players.Count(p => !p.folded) == 1; }

        /// <summary>False (and the cycle's bets join the pot) once every seat that can act has acted since the last bet
        /// and matched it, or when at most one seat can act and it has matched.</summary>
        public bool beginNextTurn()
        {
            var canAct = players.Where(p => p.CanAct).ToList();
            if (canAct.All(p => p.AmountInPot >= pot.CurrentBet && (p.actedAt == pot.Raises || canAct.Count == 1)))
            {
                pot.EndCycle();
                return false;
            }
            TurnCount++;
            return true;
        }

        void DealBoard(int count)
        {
            for (int i = 0; i < count; i++)
            {
                CardOrigin card = Draw(true);
                board.Add(card);
                foreach (Player p in players) p.hand.Add(card);
            }
        }

        public void DealFlop() { DealBoard(3); }
        public void DealTurn() { DealBoard(1); }
        public void DealRiver() { DealBoard(1); }

        /// <summary>Pays the pot to the best hands in layers (a seat all-in for less competes only for what it matched),
        /// splitting ties (an odd chip to the first winner left of the dealer); returns the seats paid.</summary>
        public IEnumerable<int> ShowDown()
        {
            int n = players.Count;
            var value = players.Select(p => p.folded ? -1 : HandEvaluator.Evaluate(p.hand.Codes)).ToArray();
            foreach (Player p in players) p.PrevChipStack = p.ChipStack;
            var winners = new List<int>();
            var levels = players.Where(p => !p.folded).Select(p => p.totalInPot).Distinct().OrderBy(l => l).ToList();
            int paid = 0;
            foreach (int level in levels)
            {
                bool last = level == levels[levels.Count - 1];
                int layer = players.Sum(p => (last ? p.totalInPot : Math.Min(p.totalInPot, level)) - Math.Min(p.totalInPot, paid));
                var seats = Enumerable.Range(0, n).Where(i => !players[i].folded && players[i].totalInPot >= level).ToList();
                int best = seats.Max(i => value[i]);
                var won = seats.Where(i => value[i] == best).OrderBy(i => (i - dealer - 1 + n) % n).ToList();
                for (int k = 0; k < won.Count; k++)
                    players[won[k]].ChipStack += layer / won.Count + (k < layer % won.Count ? 1 : 0);
                winners.AddRange(won.Except(winners));
                paid = level;
            }
            pot.Amount = 0;
            return winners;
        }
    }
}
