// stand-in for the game's server
using System;
using System.Collections.Generic;
using System.Linq;
using CYDARIA.Packet;

namespace GameServer
{
    /// <summary>The tournament tables: one a user's entry, ticking beside the cash tables until nobody is left at them.</summary>
    public partial class Server
    {
        /// <summary>Real seconds: a bot joining the waiting room, and between blind rises (null: the tournament's time_for_raised); the blinds rise only while every seat still in keeps the new big blind.</summary>
        public float SeatSeconds = 2;
        public float? BlindSeconds;

        public readonly List<TmTable> TmTables = new List<TmTable>();

        void InitTmTables()
        {
            On<ENTER_TOURNAMENT_REQ>(ENTER_TOURNAMENT_REQ.Key, Link.Lobby, (s, user, req) =>
            {
                TOURNAMENT_INFO tm = _tournaments.Find(t => t.tm_code == req.tm_code);
                bool ok = tm != null && req.tm_round >= 1 && req.tm_round <= tm.round && Pay(user, tm, req.tm_round);
                s.Send(new ENTER_TOURNAMENT_RES { err = ok ? 0 : 2, tm_info = tm ?? new TOURNAMENT_INFO(), table_info = ok ? EnterTournament(user, tm, req.tm_round) : new TABLE_INFO() });
            });
        }

        /// <summary>A round's buy-in in chips and gems from the balance; a round paid through billing costs nothing here.</summary>
        bool Pay(User user, TOURNAMENT_INFO tm, int round)
        {
            TOURNAMENT_ROUND_INFO r = tm.rounds[round - 1];
            if (user.Chip < (ulong)r.buy_in_chip || user.Gem < (ulong)r.buy_in_gem)
                return false;
            user.Chip -= (ulong)r.buy_in_chip;
            user.Gem -= (ulong)r.buy_in_gem;
            Send(user.Uid, new UPDATE_USER_INFO_NOTI { err = 0, user_info = user.Info() });
            return true;
        }

        /// <summary>Seats the entered user at a new table of the tournament's round and gives its address.</summary>
        TABLE_INFO EnterTournament(User user, TOURNAMENT_INFO tm, int round)
        {
            TableOf(user)?.Leave(user);
            TOURNAMENT_STATS stats = TournamentStatsOf(user, tm.tm_code);
            stats.num_joined++;
            TmTable t = new TmTable(this, user, tm, round);
            TmTables.Add(t);
            _tableOf[user.Uid] = t;
            return t.Info();
        }

        internal TOURNAMENT_STATS TournamentStatsOf(User user, int tmCode)
        {
            TOURNAMENT_STATS stats = user.TournamentStats.Find(t => t.tm_code == tmCode);
            if (stats == null)
                user.TournamentStats.Add(stats = new TOURNAMENT_STATS { tm_code = tmCode, uid = user.Uid, num_win_for_ring = TmTable.WinsForRing });
            return stats;
        }

        /// <summary>Tests: a change to the tables made between two of their steps.</summary>
        public void Between(Action change)
        {
            lock (_gate)
                change();
        }

        void TickTournaments()
        {
            foreach (TmTable t in TmTables.ToArray())
            {
                if (t.Seats.Any(s => s != null && s.User != null))
                    t.Tick();
                else
                    TmTables.Remove(t);
            }
        }
    }

    /// <summary>
    /// A tournament round's table: the user and bots with the round's starting stack and no buy-in; bots join
    /// the waiting room until it is full (a later round starts full), then hands run as at a cash table with
    /// blinds doubling on a schedule (the bots' cameras on, for the face-off). A seat left under the big blind
    /// after a showdown is out, placed after those still in; the user's place and prize go out as TOURNAMENT_RESULT_NOTI.
    /// </summary>
    public class TmTable : Table
    {
        public const int WinsForRing = 5;
        static int _tables;

        readonly Server _server;
        public readonly TOURNAMENT_INFO Tm;
        public readonly int Round;
        readonly ulong _stack, _created;
        int _level;
        double _seatAt, _raiseAt;
        bool _started, _entered;
        /// <summary>The user's place once out or the winner (0 while playing).</summary>
        public int Rank;

        public TmTable(Server server, User user, TOURNAMENT_INFO tm, int round) : base(server, 100 + ++_tables)
        {
            _server = server;
            Tm = tm;
            Round = round;
            _stack = tm.rounds[round - 1].starting_stack;
            _created = Server.Now;
            IdleState = (int)PLAYER_STATE.OUT_SEAT;
            if (round > 1)
                AddBots(tm.max_players - 5);
            foreach (Seat s in Seats.Where(s => s != null))
                s.Chip = _stack;
            Sit(user);
            Seats[SeatOf(user)].Chip = _stack;
        }

        public override ulong BigBlind
        {
            get { return (ulong)Tm.rounds[Round - 1].max_blind << _level; }
        }

        /// <summary>A joining bot sits with half of this: the starting stack.</summary>
        protected override ulong BuyInMax
        {
            get { return _stack * 2; }
        }

        public override void Enter(Session s, User user)
        {
            if (!_entered)
                _seatAt = _server.Clock + _server.SeatSeconds;
            _entered = true;
            s.Send(new ENTER_TOURNAMENT_GAME_RES { err = 0, db_time = Server.Now, game_info = Game(), tm_info = Tm, tm_round = Round, tm_create_datetime = _created });
        }

        /// <summary>Whoever leaves a running tournament leaves their chips on it (the buy-in is lost).</summary>
        public override void Leave(User user)
        {
            int seat = SeatOf(user);
            if (seat >= 0)
                Seats[seat].Chip = 0;
            base.Leave(user);
        }

        /// <summary>No re-buys: a short seat sits out until it is placed.</summary>
        protected override void Refill(int seat)
        {
        }

        public override void Tick()
        {
            if (!_started)
            {
                if (!_entered)
                    return;
                if (SeatOf(null) >= 0)
                {
                    if (_server.Clock >= _seatAt)
                    {
                        AddBots(1);
                        _seatAt = _server.Clock + _server.SeatSeconds;
                    }
                    return;
                }
                _started = true;
                foreach (Seat s in Seats.Where(s => s.User == null))
                    s.Camera[0] = 0;
                _raiseAt = _server.Clock + (_server.BlindSeconds ?? Tm.time_for_raised);
            }
            else if (!InHand && _server.Clock >= _raiseAt && Rank == 0 && Seats.Where(s => s != null && s.Chip >= BigBlind).All(s => s.Chip >= BigBlind * 2))
            {
                _level++;
                _raiseAt = _server.Clock + (_server.BlindSeconds ?? Tm.time_for_raised);
                Broadcast(new UPDATE_TOURNAMENT_BLIND_NOTI { err = 0, sb_chip = BigBlind / 2, bb_chip = BigBlind });
            }
            base.Tick();
        }

        /// <summary>The seats under the big blind are out, placed after the seats still in; the last seat in wins.</summary>
        protected override void Showdown()
        {
            int left = Seats.Count(s => s != null && s.Chip >= BigBlind);
            foreach (Seat s in Seats.Where(s => s != null && s.User != null && !s.User.Bot))
            {
                if (s.Chip < BigBlind && Rank == 0)
                    Finish(s.User, left + 1);
                else if (s.Chip >= BigBlind && left == 1)
                    Finish(s.User, 1);
            }
        }

        /// <summary>
        /// Credits the place's prize and sends the result with the record as it stood before this finish (the
        /// client takes a win off the count itself); a win counts towards the ring, and a first round won opens the next.
        /// </summary>
        void Finish(User user, int rank)
        {
            Rank = rank;
            TOURNAMENT_ROUND_INFO round = Tm.rounds[Round - 1];
            if (rank <= round.prize_chip.Length)
            {
                user.Chip += round.prize_chip[rank - 1];
                user.Gem += round.prize_gem[rank - 1];
            }
            TOURNAMENT_STATS stats = _server.TournamentStatsOf(user, Tm.tm_code);
            TOURNAMENT_STATS sent = new TOURNAMENT_STATS
            {
                tm_code = stats.tm_code, uid = stats.uid, num_joined = stats.num_joined, num_win = stats.num_win, num_win_for_ring = stats.num_win_for_ring,
                num_ring = stats.num_ring, next_round = stats.next_round, progress_round = stats.progress_round
            };
            stats.progress_round = Round;
            stats.next_round = rank == 1 && Round == 1 ? 2 : 0;
            if (rank == 1)
            {
                stats.num_win++;
                if (--stats.num_win_for_ring == 0)
                {
                    stats.num_ring++;
                    stats.num_win_for_ring = WinsForRing;
                }
            }
            _server.Send(user.Uid, new UPDATE_USER_INFO_NOTI { err = 0, user_info = user.Info() }, Link.Game);
            _server.Send(user.Uid, new TOURNAMENT_RESULT_NOTI { err = 0, tm_rank = rank, tm_round = Round, tm_info = Tm, tm_stats = sent }, Link.Game);
        }
    }
}
