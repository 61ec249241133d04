// stand-in for the game's server
using System;
using System.Collections.Generic;
using System.Threading;
using CYDARIA.Packet;

namespace GameServer
{
    /// <summary>The cash tables: one a stakes level, bots beside the users; choosing, entering, buying in, betting, leaving.</summary>
    public partial class Server
    {
        /// <summary>Real seconds: a seat's turn, a bot's thinking, the pause after a deal or street, and the showdown before the next hand.</summary>
        public float TurnSeconds = 8, BotSeconds = 1, DealSeconds = 1, ShowdownSeconds = 10;

        /// <summary>The tables by stakes level (table_code 1..13 = index + 1).</summary>
        public readonly List<Table> Tables = new List<Table>();
        readonly Dictionary<ulong, Table> _tableOf = new Dictionary<ulong, Table>();
        System.Threading.Timer _clock;

        void InitTables()
        {
            DataDIc.Init();
            for (int code = 1; code <= 13; code++)
                Tables.Add(new Table(this, code));
            On<SELECT_TABLE_REQ>(SELECT_TABLE_REQ.Key, Link.Lobby, (s, user, req) =>
                s.Send(new SELECT_TABLE_RES { err = 0, table_info = Pick(user, Tables[Math.Clamp(req.table_code, 1, Tables.Count) - 1]) }));
            On<PLAY_NOW_REQ>(PLAY_NOW_REQ.Key, Link.Lobby, (s, user, req) => s.Send(new PLAY_NOW_RES { err = 0, table_info = Pick(user, PlayNowTable(user)) }));
            On<GET_TABLE_INFO_REQ>(GET_TABLE_INFO_REQ.Key, Link.Lobby, (s, user, req) =>
            {
                Table t = Tables.Find(x => x.Uid == req.table_uid);
                s.Send(new GET_TABLE_INFO_RES { err = t == null ? 2 : 0, table_info = t == null ? new TABLE_INFO() : t.Info() });
            });
            On<JOIN_TABLE_REQ>(JOIN_TABLE_REQ.Key, Link.Lobby, (s, user, req) =>
            {
                Table t = Tables.Find(x => x.Uid == req.table_uid);
                s.Send(new JOIN_TABLE_RES { err = t == null ? 2 : 0, table_info = t == null ? new TABLE_INFO() : Pick(user, t) });
            });
            On<ENTER_TABLE_REQ>(ENTER_TABLE_REQ.Key, Link.Game, (s, user, req) =>
            {
                Table t;
                if (_tableOf.TryGetValue(user.Uid, out t))
                    t.Enter(s, user);
            });
            On<SET_CAMERA_INFO_REQ>(SET_CAMERA_INFO_REQ.Key, Link.Game, (s, user, req) =>
            {
                s.Send(new SET_CAMERA_INFO_RES { err = 0 });
                TableOf(user)?.SetCamera(user, req.camera_info);
            });
            On<BUY_IN_REQ>(BUY_IN_REQ.Key, Link.Game, (s, user, req) =>
            {
                Table t = TableOf(user);
                s.Send(new BUY_IN_RES { err = t != null && t.BuyIn(user, req.buyin_chip, req.is_auto_rebuy == 1, req.is_auto_topup == 1) ? 0 : 2 });
            });
            On<BET_REQ>(BET_REQ.Key, Link.Game, (s, user, req) => TableOf(user)?.Bet(user, req.selected_bet_state, req.bet_chip));
            // Sent on the game link and then on the lobby link; only the first leaves the table.
            On<EXIT_TABLE_REQ>(EXIT_TABLE_REQ.Key, Link.Game, (s, none, req) =>
            {
                User user;
                if (!_byToken.TryGetValue(req.auth_token, out user) || s.User != null && s.Link == Link.Lobby)
                    return;
                Attach(s, user, Link.Game);
                TableOf(user)?.Leave(user);
                _tableOf.Remove(user.Uid);
                s.Send(new UPDATE_USER_INFO_NOTI { err = 0, user_info = user.Info() });
                s.Send(new EXIT_TABLE_RES { err = 0 });
            }, false);
            _clock = new System.Threading.Timer(_ => { lock (_gate) { foreach (Table t in Tables) t.Tick(); TickTournaments(); TickVideo(); } }, null, 20, 20);
        }

        void StopTables()
        {
            if (_clock != null)
                _clock.Dispose();
        }

        /// <summary>The table a user sits at (or is seated at and has left the link of).</summary>
        internal Table TableOf(User user)
        {
            Table t;
            return _tableOf.TryGetValue(user.Uid, out t) && t.SeatOf(user) >= 0 ? t : null;
        }

        /// <summary>The cash table the user is heading for: the one they already sit at, else the one asked for (a tournament seat left behind is given up).</summary>
        TABLE_INFO Pick(User user, Table wanted)
        {
            Table t = TableOf(user) ?? wanted;
            if (t is TmTable)
            {
                t.Leave(user);
                t = wanted;
            }
            _tableOf[user.Uid] = t;
            return t.Info();
        }

        /// <summary>Play now: the highest stakes whose minimum buy-in is at most a tenth of the chips, with a free seat.</summary>
        Table PlayNowTable(User user)
        {
            for (int i = Tables.Count - 1; i > 0; i--)
            {
                if (DataDIc.GetBuyInMoney(i).BuyinMin * 10 <= user.Chip && Tables[i].SeatOf(null) >= 0)
                    return Tables[i];
            }
            return Tables[0];
        }

        internal double Clock
        {
            get { return Environment.TickCount64 / 1000.0; }
        }
    }
}
