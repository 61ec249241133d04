// stand-in for the game's server
using System;
using System.Collections.Generic;
using System.Linq;
using CYDARIA.Packet;
using HoldemHand;

namespace GameServer
{
    /// <summary>One seat: a user or a bot, its stack, its bets this street and this hand, its cards.</summary>
    public class Seat
    {
        public User User;
        public ulong Uid;
        public string Name;
        public int Level = 1;
        public ulong Chip, BuyInChip, Pending, Bet, Total;
        public int BetState;
        /// <summary>The seat's last action and the chips it put in.</summary>
        public int LastState;
        public ulong LastChip;
        public bool InHand, Folded, Acted, AutoRebuy = true, AutoTopUp;
        public int TimeOuts;
        public int[] Camera = { 1, 0, 0, 0 };
        public readonly List<int> Cards = new List<int>();

        public bool AllIn
        {
            get { return InHand && !Folded && Chip == 0; }
        }
    }

    /// <summary>
    /// A cash table of nine seats running hands while two seats hold a big blind: blinds, two cards
    /// each from a shuffled deck, four betting streets, the pots to the best hands.
    /// </summary>
    public class Table
    {
        const byte Ready = 0, Playing = 2, GameOver = 5;
        static int _bots;

        readonly Server _server;
        readonly Random _random = new Random();
        public readonly int Code;
        public readonly ulong Uid;
        public readonly Seat[] Seats = new Seat[9];
        readonly List<int> _board = new List<int>();
        readonly List<int> _deck = new List<int>();
        byte _state = Ready;
        int _dealer = -1, _bbSeat = -1, _turn = -1;
        ulong _call, _lastBet, _minRaise, _dead;
        double _due;
        Action _next;
        /// <summary>Tests: the next hand's hole cards by seat (null: from the deck) and its board (null: from the deck).</summary>
        public readonly List<int>[] NextHoles = new List<int>[9];
        public List<int> NextBoard;
        /// <summary>player_state of a seated player out of the hand (a tournament's waiting seats count as OUT_SEAT).</summary>
        protected int IdleState = 1;

        public Table(Server server, int code)
        {
            _server = server;
            Code = code;
            Uid = 9000 + (ulong)code;
            AddBots(4);
        }

        public virtual ulong BigBlind
        {
            get { return (ulong)DataDIc.GetBuyInMoney(Code - 1).StakeMax; }
        }

        public bool InHand
        {
            get { return _state == Playing; }
        }

        /// <summary>The seat whose turn it is (-1 none).</summary>
        public int Turn
        {
            get { return _turn; }
        }

        public IReadOnlyList<int> Board
        {
            get { return _board; }
        }

        public TABLE_INFO Info()
        {
            return new TABLE_INFO { table_uid = Uid, table_code = Code, server_info = new SERVER_INFO { host = _server.Host, port = _server.Port } };
        }

        /// <summary>Seats bots in the even seats first, then the odd ones, each with half the maximum buy-in.</summary>
        public void AddBots(int count)
        {
            foreach (int i in new[] { 0, 2, 4, 6, 8, 1, 3, 5, 7 })
            {
                if (count == 0)
                    break;
                if (Seats[i] != null)
                    continue;
                int n = ++_bots;
                Seats[i] = new Seat { Uid = 1000000000UL + (ulong)n, Name = "Bot" + n, Level = 1 + n % 30, Chip = BuyInMax / 2 };
                count--;
                Broadcast(new ENTER_PLAYER_NOTI { err = 0, player = Player(i) });
            }
        }

        protected virtual ulong BuyInMax
        {
            get { return (ulong)DataDIc.GetBuyInMoney(Code - 1).BuyinMax; }
        }

        public int SeatOf(User user)
        {
            return Array.FindIndex(Seats, s => user == null ? s == null : s != null && s.User == user);
        }

        #region requests

        /// <summary>Seats the user in the first free seat (or finds their seat again) and sends the table as it is; a full table is sent as it is.</summary>
        public virtual void Enter(Session s, User user)
        {
            Sit(user);
            s.Send(new ENTER_TABLE_RES { err = 0, db_time = Server.Now, game_info = Game() });
        }

        /// <summary>Seats a user in the first free seat unless seated already; a bot account sits with half the maximum buy-in. False when the table is full.</summary>
        public bool Sit(User user)
        {
            int seat = SeatOf(user);
            if (seat >= 0)
                return true;
            if ((seat = SeatOf(null)) < 0)
                return false;
            Seats[seat] = new Seat { User = user, Uid = user.Uid, Name = user.Name, Level = user.Level, Chip = user.Bot ? BuyInMax / 2 : 0 };
            user.TableUid = Uid;
            Broadcast(new ENTER_PLAYER_NOTI { err = 0, player = Player(seat) }, user);
            return true;
        }

        public void SetCamera(User user, int[] camera)
        {
            SetCamera(SeatOf(user), camera);
        }

        public void SetCamera(int seat, int[] camera)
        {
            Seats[seat].Camera = camera;
            Broadcast(new UPDATE_PLAYER_NOTI { err = 0, player_info = Player(seat) });
        }

        /// <summary>Moves the buy-in (within the stakes' range, at most the account) from the account to the table; during a hand it waits for the next one.</summary>
        public bool BuyIn(User user, ulong chip, bool autoRebuy, bool autoTopUp)
        {
            Seat s = Seats[SeatOf(user)];
            BuyInMoney range = DataDIc.GetBuyInMoney(Code - 1);
            chip = Math.Min(Math.Max(chip, (ulong)range.BuyinMin), (ulong)range.BuyinMax);
            if (user.Chip < chip || s.Pending > 0)
                return false;
            user.Chip -= chip;
            s.BuyInChip = chip;
            s.Pending = chip;
            s.AutoRebuy = autoRebuy;
            s.AutoTopUp = autoTopUp;
            _server.Send(user.Uid, new UPDATE_USER_INFO_NOTI { err = 0, user_info = user.Info() }, Link.Game);
            if (!s.InHand || _state != Playing)
                TakePending(SeatOf(user));
            return true;
        }

        public void Bet(User user, int state, ulong chip)
        {
            int seat = SeatOf(user);
            if (seat != _turn || _state != Playing || state < (int)BET_STATE.BET_STATE_FOLD || state > (int)BET_STATE.BET_STATE_ALLIN)
                return;
            Seats[seat].TimeOuts = 0;
            Act(seat, state, chip);
        }

        /// <summary>Folds a hand in play, returns the stack to the account and frees the seat.</summary>
        public virtual void Leave(User user)
        {
            int seat = SeatOf(user);
            if (seat < 0)
                return;
            Seat s = Seats[seat];
            if (_turn == seat && _state == Playing)
                Act(seat, (int)BET_STATE.BET_STATE_FOLD, 0);
            else if (s.InHand)
                s.Folded = true;
            if (s.InHand)
                _dead += s.Total + s.Bet;
            user.Chip += s.Chip + s.Pending;
            user.TableUid = 0;
            PLAYER_INFO left = Player(seat);
            left.player_state = 0;
            Seats[seat] = null;
            Broadcast(new EXIT_PLAYER_NOTI { err = 0, player = left });
            if (_state == Playing && Seats.Count(x => x != null && x.InHand && !x.Folded) == 1)
                EndHand();
        }

        #endregion

        #region the hand

        /// <summary>Runs the step that is due; starts a hand when none runs and two seats can play.</summary>
        public virtual void Tick()
        {
            if (_next != null)
            {
                if (_server.Clock < _due)
                    return;
                Action next = _next;
                _next = null;
                next();
            }
            else if (_state != Playing)
            {
                for (int i = 0; i < 9; i++)
                    Refill(i);
                if (Seats.Count(s => s != null && s.Chip >= BigBlind) >= 2)
                    StartHand();
            }
        }

        void After(float seconds, Action next)
        {
            _due = _server.Clock + seconds;
            _next = next;
        }

        /// <summary>Before a hand: a pending buy-in lands; a bot below the big blind buys in again; a user's auto re-buy and auto top-up.</summary>
        protected virtual void Refill(int seat)
        {
            Seat s = Seats[seat];
            if (s == null)
                return;
            // A user whose game link is gone stands up once out of chips.
            if (!IsBot(s) && !s.User.Links.ContainsKey(Link.Game) && s.Chip < BigBlind)
            {
                Leave(s.User);
                return;
            }
            if (IsBot(s) && s.Chip < BigBlind)
                s.Chip = BuyInMax / 2;
            else if (!IsBot(s) && s.Pending == 0 && s.BuyInChip > 0 && s.Chip < s.BuyInChip && (s.AutoTopUp || s.AutoRebuy && s.Chip < BigBlind))
            {
                ulong add = s.BuyInChip - s.Chip;
                if (s.User.Chip >= add)
                {
                    s.User.Chip -= add;
                    s.Pending = add;
                    _server.Send(s.Uid, new UPDATE_USER_INFO_NOTI { err = 0, user_info = s.User.Info() }, Link.Game);
                }
            }
            TakePending(seat);
        }

        void TakePending(int seat)
        {
            Seat s = Seats[seat];
            if (s.Pending == 0)
                return;
            s.Chip += s.Pending;
            s.Pending = 0;
            Broadcast(new BUY_IN_NOTI { err = 0, player_info = Player(seat) });
        }

        void StartHand()
        {
            _state = Playing;
            _board.Clear();
            foreach (Seat s in Seats.Where(s => s != null))
            {
                s.InHand = s.Chip >= BigBlind;
                s.Folded = s.Acted = false;
                s.LastState = 0;
                s.Bet = s.Total = 0;
                s.BetState = 0;
                s.Cards.Clear();
                if (s.InHand && !IsBot(s))
                    _server.CountHand(s, Code);
            }
            _dealer = NextIn(_dealer);
            int sb = Count(x => x.InHand) == 2 ? _dealer : NextIn(_dealer);
            _bbSeat = NextIn(sb);
            _call = _lastBet = 0;
            _minRaise = BigBlind;
            Put(sb, BigBlind / 2, (int)BET_STATE.BET_STATE_SMALL_BLIND);
            Put(_bbSeat, BigBlind, (int)BET_STATE.BET_STATE_BIG_BLIND);
            foreach (Seat s in Seats.Where(s => s != null))
                s.Acted = false;

            List<int>[] holes = NextHoles.ToArray();
            List<int> board = NextBoard ?? new List<int>();
            _deck.Clear();
            _deck.AddRange(Enumerable.Range(0, 52).Except(board).Except(holes.Where(h => h != null).SelectMany(h => h)).OrderBy(c => _random.Next()));
            Array.Clear(NextHoles);
            NextBoard = null;
            Broadcast(new START_NEW_GAME_NOTI { err = 0, game_info = Game() });
            // The client learns of the blinds, as of any bet made, from BET_NOTI.
            foreach (int blind in new[] { sb, _bbSeat })
                Broadcast(new BET_NOTI { err = 0, seat_no = blind, bet_state = Seats[blind].BetState, bet_chip = Seats[blind].Bet, game_info = Game() });
            for (int round = 0; round < 2; round++)
            {
                for (int i = NextIn(_dealer), n = 0; n < Count(x => x.InHand); i = NextIn(i), n++)
                {
                    int card = holes[i] != null ? holes[i][round] : Draw();
                    Seats[i].Cards.Add(card);
                    foreach (Seat to in Humans())
                        _server.Send(to.Uid, new DEAL_HAND_CARD_NOTI { err = 0, seat_no = i, hand = to == Seats[i] ? Hand(card) : new HAND_INFO() }, Link.Game);
                }
            }
            _deck.InsertRange(0, board);
            After(_server.DealSeconds, () => GiveTurn(NextIn(_bbSeat)));
        }

        int Draw()
        {
            int card = _deck[0];
            _deck.RemoveAt(0);
            return card;
        }

        /// <summary>The next seat after the given one that is in the hand (any seated one before a hand).</summary>
        int NextIn(int seat)
        {
            for (int n = 1; n <= 9; n++)
            {
                int i = ((seat < 0 ? -1 : seat) + n) % 9;
                if (Seats[i] != null && (_state != Playing ? Seats[i].Chip >= BigBlind : Seats[i].InHand))
                    return i;
            }
            return seat;
        }

        int Count(Func<Seat, bool> which)
        {
            return Seats.Count(s => s != null && which(s));
        }

        IEnumerable<Seat> Humans()
        {
            return Seats.Where(s => s != null && s.User != null);
        }

        /// <summary>Puts chips from the stack into this street's bet (all of it when short).</summary>
        void Put(int seat, ulong chip, int state)
        {
            Seat s = Seats[seat];
            chip = Math.Min(chip, s.Chip);
            s.Chip -= chip;
            s.Bet += chip;
            s.BetState = s.Chip == 0 ? (int)BET_STATE.BET_STATE_ALLIN : state;
            _call = Math.Max(_call, s.Bet);
        }

        /// <summary>
        /// The actions open to a seat, in the client's numbering: fold, then check (nothing to call
        /// on the street) or call, then bet (no bet yet) or raise.
        /// </summary>
        public List<int> Available(int seat)
        {
            return new List<int> { (int)BET_STATE.BET_STATE_FOLD, _call == 0 ? (int)BET_STATE.BET_STATE_CHECK : (int)BET_STATE.BET_STATE_CALL, _call == 0 ? (int)BET_STATE.BET_STATE_BET : (int)BET_STATE.BET_STATE_RAISE };
        }

        void GiveTurn(int seat)
        {
            _turn = seat;
            double seconds = IsBot(Seats[seat]) ? _server.BotSeconds : _server.TurnSeconds;
            Broadcast(new BET_START_NOTI { err = 0, seat_no = seat, available_bet_states = Available(seat), bet_end_time = Server.Now + (ulong)Math.Ceiling(_server.TurnSeconds) });
            After((float)seconds, () =>
            {
                if (IsBot(Seats[seat]))
                    BotAct(seat);
                else
                    TimeOut(seat);
            });
        }

        /// <summary>A user who lets the time run out folds; three in a row are told to leave.</summary>
        void TimeOut(int seat)
        {
            Seat s = Seats[seat];
            Act(seat, (int)BET_STATE.BET_STATE_FOLD, 0);
            if (++s.TimeOuts >= 3)
            {
                s.TimeOuts = 0;
                if (s.User.Links.ContainsKey(Link.Game))
                    _server.Send(s.Uid, new AUTO_FOLD_NOTI { err = 0 }, Link.Game);
                else
                    Leave(s.User);
            }
        }

        /// <summary>
        /// A bot bets the minimum with a made hand (a pair or better, or a pocket pair before the flop)
        /// when nothing is to call, calls with a made hand or a price of a big blind at most, else
        /// checks or folds.
        /// </summary>
        void BotAct(int seat)
        {
            Seat s = Seats[seat];
            int grade = HandEvaluator.Grade(HandEvaluator.Evaluate(s.Cards.Concat(_board).ToList()));
            bool made = grade >= HandEvaluator.Pair;
            ulong owed = _call - s.Bet;
            if (owed == 0)
                Act(seat, made && Count(x => x.InHand && !x.Folded && x.Chip > 0) > 1 ? (_call == 0 ? (int)BET_STATE.BET_STATE_BET : (int)BET_STATE.BET_STATE_RAISE) : (int)BET_STATE.BET_STATE_CHECK, _minRaise);
            else if (made || owed <= BigBlind)
                Act(seat, (int)BET_STATE.BET_STATE_CALL, owed);
            else
                Act(seat, (int)BET_STATE.BET_STATE_FOLD, 0);
        }

        /// <summary>
        /// Applies an action. A call puts in what is owed (the server's sum, whatever was asked); a bet or
        /// raise puts in the chips given, at least the call plus the last raise, at most the stack.
        /// </summary>
        void Act(int seat, int state, ulong chip)
        {
            Seat s = Seats[seat];
            ulong owed = _call - s.Bet, before = s.Bet;
            _next = null;
            _turn = -1;
            switch ((BET_STATE)state)
            {
                case BET_STATE.BET_STATE_FOLD:
                    if (owed == 0 && IsBot(s))
                        goto case BET_STATE.BET_STATE_CHECK;
                    s.Folded = true;
                    s.BetState = state;
                    break;
                case BET_STATE.BET_STATE_CHECK:
                    if (owed > 0)
                        goto case BET_STATE.BET_STATE_CALL;
                    s.BetState = (int)BET_STATE.BET_STATE_CHECK;
                    break;
                case BET_STATE.BET_STATE_CALL:
                    Put(seat, owed, owed == 0 ? (int)BET_STATE.BET_STATE_CHECK : state);
                    break;
                case BET_STATE.BET_STATE_ALLIN:
                    Put(seat, s.Chip, state);
                    break;
                default:
                    Put(seat, Math.Max(chip, owed + _minRaise), _call == 0 ? (int)BET_STATE.BET_STATE_BET : (int)BET_STATE.BET_STATE_RAISE);
                    break;
            }
            s.Acted = true;
            if (s.Bet > before + owed)
            {
                _minRaise = Math.Max(_minRaise, s.Bet - before - owed);
                foreach (Seat o in Seats.Where(o => o != null && o != s))
                    o.Acted = false;
            }
            _lastBet = s.Bet - before;
            s.LastState = s.BetState;
            s.LastChip = _lastBet;
            if (!IsBot(s))
                Server.CountAction(s.User, s.Folded, _board.Count, s.Bet > before + owed);
            Broadcast(new BET_NOTI { err = 0, seat_no = seat, bet_state = s.BetState, bet_chip = _lastBet, game_info = Game() });

            if (Count(x => x.InHand && !x.Folded) == 1)
                EndHand();
            else if (Seats.Any(x => x != null && x.InHand && !x.Folded && x.Chip > 0 && (!x.Acted || x.Bet < _call)))
                GiveTurn(Next(seat));
            else
                EndStreet();
        }

        /// <summary>The next seat that still acts: in the hand, not folded, with chips.</summary>
        int Next(int seat)
        {
            for (int n = 1; n <= 9; n++)
            {
                Seat s = Seats[(seat + n) % 9];
                if (s != null && s.InHand && !s.Folded && s.Chip > 0 && (!s.Acted || s.Bet < _call))
                    return (seat + n) % 9;
            }
            return -1;
        }

        /// <summary>Closes the street: the bets go to the pots, then the next card(s) or the showdown.</summary>
        void EndStreet()
        {
            Broadcast(new BET_FINISH_NOTI { err = 0, bet_state = 0 });
            foreach (Seat s in Seats.Where(s => s != null))
            {
                s.Total += s.Bet;
                s.Bet = 0;
                s.Acted = false;
                if (!s.Folded && !s.AllIn)
                    s.BetState = 0;
            }
            _call = _lastBet = 0;
            _minRaise = BigBlind;
            After(_server.DealSeconds, () =>
            {
                if (_board.Count == 5)
                {
                    EndHand();
                    return;
                }
                int count = _board.Count == 0 ? 3 : 1;
                HAND_INFO[] cards = new HAND_INFO[count];
                for (int i = 0; i < count; i++)
                {
                    _board.Add(Draw());
                    cards[i] = Hand(_board[_board.Count - 1]);
                }
                if (count == 3)
                    Broadcast(new DEAL_FLOP_CARD_NOTI { err = 0, seat_no = _dealer, hand = cards });
                else if (_board.Count == 4)
                    Broadcast(new DEAL_TURN_CARD_NOTI { err = 0, seat_no = _dealer, hand = cards[0] });
                else
                    Broadcast(new DEAL_RIVER_CARD_NOTI { err = 0, seat_no = _dealer, hand = cards[0] });
                if (Count(x => x.InHand && !x.Folded && x.Chip > 0) > 1)
                    After(_server.DealSeconds, () => GiveTurn(Next(_dealer)));
                else
                    EndStreet();
            });
        }

        /// <summary>
        /// The pots by contribution level: each holds what every seat put in up to its level and goes
        /// to the best hand among the seats still in that put in as much; ties share it, the odd chips
        /// to the first of them after the dealer.
        /// </summary>
        void EndHand()
        {
            foreach (Seat s in Seats.Where(s => s != null))
            {
                s.Total += s.Bet;
                s.Bet = 0;
            }
            List<int> live = Enumerable.Range(0, 9).Where(i => Seats[i] != null && Seats[i].InHand && !Seats[i].Folded).ToList();
            Dictionary<int, int> value = live.ToDictionary(i => i, i => HandEvaluator.Evaluate(Seats[i].Cards.Concat(_board).ToList()));
            long[] won = new long[9];
            List<SHOWDOWN_POT_INFO> pots = new List<SHOWDOWN_POT_INFO>();
            ulong lower = 0;
            foreach (ulong level in live.Select(i => Seats[i].Total).Distinct().OrderBy(x => x))
            {
                ulong amount = Seats.Where(s => s != null).Aggregate(0UL, (sum, s) => sum + Math.Min(s.Total, level) - Math.Min(s.Total, lower));
                if (level == live.Max(i => Seats[i].Total))
                    amount += Seats.Where(s => s != null).Aggregate(0UL, (sum, s) => sum + (s.Total > level ? s.Total - level : 0));
                amount += lower == 0 ? _dead : 0;
                lower = level;
                List<int> eligible = live.Where(i => Seats[i].Total >= level).ToList();
                int best = eligible.Max(i => value[i]);
                List<int> winners = eligible.Where(i => live.Count == 1 || value[i] == best).OrderBy(i => (i - _dealer + 8) % 9).ToList();
                SHOWDOWN_POT_INFO pot = new SHOWDOWN_POT_INFO { pot_players = new List<SHOWDOWN_PLAYER_INFO>() };
                for (int w = 0; w < winners.Count; w++)
                {
                    ulong share = amount / (ulong)winners.Count + (w == 0 ? amount % (ulong)winners.Count : 0);
                    won[winners[w]] += (long)share;
                    SHOWDOWN_PLAYER_INFO p = new SHOWDOWN_PLAYER_INFO { seat_no = winners[w], uid = Seats[winners[w]].Uid, name = Seats[winners[w]].Name, face_url = string.Empty, country_code = string.Empty, delta_chip = (long)share };
                    pot.pot_players.Add(p);
                }
                pots.Add(pot);
            }
            SHOWDOWN_PLAYER_INFO[] players = new SHOWDOWN_PLAYER_INFO[9];
            for (int i = 0; i < 9; i++)
            {
                Seat s = Seats[i];
                SHOWDOWN_PLAYER_INFO p = players[i] = new SHOWDOWN_PLAYER_INFO { seat_no = i, name = string.Empty, face_url = string.Empty, country_code = string.Empty };
                if (s == null)
                    continue;
                s.Chip += (ulong)won[i];
                p.uid = s.Uid;
                p.name = s.Name;
                p.level = s.Level;
                p.table_chip = s.Chip;
                p.delta_chip = won[i];
                p.player_state = !s.InHand ? 1 : s.Folded ? (int)PLAYER_STATE.FOLD : won[i] > 0 ? (int)PLAYER_STATE.SHOWDOWN : (int)PLAYER_STATE.HAND;
                if (s.InHand && !s.Folded && live.Count > 1)
                {
                    List<int> all = s.Cards.Concat(_board).ToList();
                    p.hand_ranking = HandEvaluator.Grade(value[i]);
                    p.hands = s.Cards.Select(Hand).ToArray();
                    p.best_hands = HandEvaluator.BestFive(all).Select(Hand).ToArray();
                }
                if (won[i] > 0 && s.User != null)
                    _server.CountWin(s.User);
                if (s.InHand && !IsBot(s))
                    Server.CountShowdown(s.User, p, live.Count > 1 && !s.Folded ? value[i] : -1);
                foreach (SHOWDOWN_POT_INFO pot in pots)
                    foreach (SHOWDOWN_PLAYER_INFO w in pot.pot_players.Where(w => w.seat_no == i))
                    {
                        w.table_chip = s.Chip;
                        w.player_state = p.player_state;
                        w.hand_ranking = p.hand_ranking;
                        w.hands = p.hands;
                        w.best_hands = p.best_hands;
                    }
            }
            _state = GameOver;
            _turn = -1;
            _dead = 0;
            Broadcast(new SHOWDOWN_NOTI { err = 0, showdown_players = players, showdown_pots = pots });
            Showdown();
            foreach (Seat s in Seats.Where(s => s != null))
            {
                s.InHand = false;
                s.Total = 0;
            }
            After(_server.ShowdownSeconds, () => _state = Ready);
        }

        #endregion

        /// <summary>Runs right after a showdown went out (a tournament finds its busted seats here).</summary>
        protected virtual void Showdown()
        {
        }

        #region packets

        internal static bool IsBot(Seat s)
        {
            return s.User == null || s.User.Bot;
        }

        internal void Broadcast(IProtocol packet, User except = null)
        {
            foreach (Seat s in Humans())
            {
                if (s.User != except)
                    _server.Send(s.Uid, packet, Link.Game);
            }
        }

        /// <summary>A card as the client reads it: number 2..14 (ace 14), symbol 1 spade, 2 heart, 3 diamond, 4 club.</summary>
        public static HAND_INFO Hand(int card)
        {
            return new HAND_INFO { number = HandEvaluator.RankOf(card) + 2, symbol = HandEvaluator.SuitOf(card) + 1 };
        }

        PLAYER_INFO Player(int seat)
        {
            Seat s = Seats[seat];
            PLAYER_INFO p = new PLAYER_INFO { seat_no = seat, name = string.Empty, face_url = string.Empty, country_code = string.Empty };
            if (s == null)
                return p;
            p.uid = s.Uid;
            p.name = s.Name;
            p.level = s.Level;
            p.face_url = s.User != null ? s.User.FaceUrl : string.Empty;
            p.country_code = s.User != null ? s.User.CountryCode ?? string.Empty : string.Empty;
            p.player_state = _state == Playing && s.InHand ? (s.Folded ? (int)PLAYER_STATE.FOLD : (int)PLAYER_STATE.HAND) : IdleState;
            p.bet_state = s.BetState;
            p.table_chip = s.Chip;
            p.current_bet_chip = s.Bet;
            p.buyin_chip = s.BuyInChip;
            p.is_camera_on = s.Camera[0] == 0 ? 1 : 0;
            p.camera_info = s.Camera;
            return p;
        }

        /// <summary>The whole table as the client keeps it: seats by index, blinds, the street's call, the board, the pot with the bets made so far.</summary>
        protected GAME_INFO Game()
        {
            GAME_INFO g = new GAME_INFO { game_state = _state, dealer_seat_no = Math.Max(_dealer, 0), bb_seat_no = Math.Max(_bbSeat, 0), bb_chip = BigBlind, call_chip = _call, last_bet_chip = _lastBet };
            for (int i = 0; i < 9; i++)
                g.players[i] = Player(i);
            for (int i = 0; i < _board.Count; i++)
                g.community_cards[i] = Hand(_board[i]);
            ulong total = 0;
            for (int i = 0; i < 9; i++)
            {
                ulong put = Seats[i] == null ? 0 : Seats[i].Total + Seats[i].Bet;
                g.pots[0].players_bet_chip[i] = put;
                total += put;
            }
            g.pots[0].total_chip = total + _dead;
            return g;
        }

        #endregion
    }
}
