// stand-in for the game's server
using System.Collections.Generic;
using Byn.Media;
using CYDARIA.Packet;

namespace GameServer
{
    /// <summary>At the table: chat and emoticons to every seat, items bought with gems, video chat between seats, inviting friends.</summary>
    public partial class Server
    {
        /// <summary>Gem prices by item code: the first emoticon pack is free, the others and the strength meter cost 5; each lasts 5 days.</summary>
        static readonly Dictionary<int, ulong> ItemPrices = new Dictionary<int, ulong> { { 2001, 0 }, { 2002, 5 }, { 2003, 5 }, { 1001, 5 } };
        public const ulong ItemSeconds = 5 * 86400;
        /// <summary>Real seconds before a bot watches a user's camera and before it lets go; null: bots don't watch.</summary>
        public double? WatchSeconds = 30;
        /// <summary>The bots' sides of the video chats running.</summary>
        public readonly List<VideoPeer> VideoPeers = new List<VideoPeer>();
        double _watchAt;
        SignalingServer _signaling;

        void InitTableExtras()
        {
            On<CHAT_REQ>(CHAT_REQ.Key, Link.Game, (s, user, req) =>
            {
                Table t = TableOf(user);
                if (t != null)
                    t.Broadcast(new CHAT_NOTI { err = 0, seat_no = t.SeatOf(user), uid = user.Uid, name = user.Name, msg = req.msg });
            });
            On<EMOTICON_SHOW_REQ>(EMOTICON_SHOW_REQ.Key, Link.Game, (s, user, req) =>
            {
                Table t = TableOf(user);
                if (t != null)
                    t.Broadcast(new EMOTICON_SHOW_NOTI { err = 0, seat_no = t.SeatOf(user), uid = user.Uid, emoticon_code = req.emoticon_code });
            });
            On<USE_ITEM_REQ>(USE_ITEM_REQ.Key, Link.Game, (s, user, req) =>
            {
                ulong price;
                if (!ItemPrices.TryGetValue(req.item_code, out price) || user.Gem < price)
                {
                    s.Send(new USE_ITEM_RES { err = 2, using_items = new List<ITEM_USE_INFO>(user.Items) });
                    return;
                }
                user.Gem -= price;
                user.Items.RemoveAll(i => i.item_code == req.item_code);
                user.Items.Add(new ITEM_USE_INFO { item_code = req.item_code, start_datetime = Now, expire_datetime = Now + ItemSeconds });
                s.Send(new UPDATE_USER_INFO_NOTI { err = 0, user_info = user.Info() });
                s.Send(new USE_ITEM_RES { err = 0, using_items = new List<ITEM_USE_INFO>(user.Items) });
            });
            On<VIDEO_CHAT_START_REQ>(VIDEO_CHAT_START_REQ.Key, Link.Game, (s, user, req) =>
                s.Send(new VIDEO_CHAT_START_RES { err = StartVideoChat(user, req.to_uid, req.video_chat_id) ? 0 : 2, to_uid = req.to_uid, video_chat_id = req.video_chat_id }));
            On<VIDEO_CHAT_CONNETED_REQ>(VIDEO_CHAT_CONNETED_REQ.Key, Link.Game, (s, user, req) => s.Send(new VIDEO_CHAT_CONNETED_RES { err = 0 }));
            On<INVITE_FRIEND_TO_TABLE_REQ>(INVITE_FRIEND_TO_TABLE_REQ.Key, Link.Lobby, (s, user, req) =>
            {
                User friend;
                Table t = TableOf(user);
                bool ok = t != null && _byUid.TryGetValue(req.friend_uid, out friend) && user.Friends.Exists(f => f.friend_state == 1 && f.user_info.uid == friend.Uid);
                s.Send(new INVITE_FRIEND_TO_TABLE_RES { err = ok ? 0 : 2 });
                if (ok)
                    Invite(user, _byUid[req.friend_uid], t);
            });
        }

        /// <summary>Tells a seat at the caller's table that the caller watches its camera; false when nobody with that uid sits there.</summary>
        public bool StartVideoChat(User from, ulong toUid, int videoChatId)
        {
            lock (_gate)
            {
                Table t = TableOf(from);
                Seat target = t == null ? null : System.Array.Find(t.Seats, x => x != null && x.Uid == toUid);
                if (target == null)
                    return false;
                Send(toUid, new VIDEO_CHAT_START_NOTI { err = 0, from_seat_no = t.SeatOf(from), from_uid = from.Uid, from_name = from.Name, video_chat_id = videoChatId }, Link.Game);
                if (Table.IsBot(target))
                    VideoPeers.Add(new VideoPeer(t, target, toUid.ToString(), true));
                return true;
            }
        }

        /// <summary>Starts the signaling server of the WebRTC stand-in, where the clients' calls meet the bots'; returns its port.</summary>
        public int StartSignaling(string host, int port)
        {
            _signaling = new SignalingServer();
            return _signaling.Start(host, port);
        }

        /// <summary>Runs the bots' calls; every WatchSeconds a bot with its camera on at a cash table watches a user's camera that nobody watches, and lets go WatchSeconds later or once that camera is off.</summary>
        void TickVideo()
        {
            foreach (VideoPeer p in VideoPeers.ToArray())
            {
                int seat = System.Array.IndexOf(p.Table.Seats, p.Seat);
                if (seat < 0)
                    p.Stop();
                else if (p.LetGoAt <= Clock || p.LetGoAt != null && p.Table.Seats[p.Seat.Camera[1] - 1]?.Camera[0] != 0)
                {
                    p.Table.SetCamera(seat, new[] { 0, 0, 1, p.Seat.Camera[1] });
                    p.LetGoAt = null;
                    if (!p.Connected)
                        p.Stop();
                }
                p.Update();
                if (p.Ended)
                    VideoPeers.Remove(p);
            }
            if (WatchSeconds == null || Clock < _watchAt)
                return;
            _watchAt = Clock + WatchSeconds.Value;
            foreach (Table t in Tables)
            {
                int bot = System.Array.FindIndex(t.Seats, s => s != null && Table.IsBot(s) && s.Camera[0] == 0 && s.Camera[1] == 0);
                int user = System.Array.FindIndex(t.Seats, s => s != null && !Table.IsBot(s) && s.Camera[0] == 0 && s.Camera[1] == 0);
                if (bot < 0 || user < 0 || VideoPeers.Exists(p => p.Table == t) || System.Array.Exists(t.Seats, s => s != null && s.Camera[1] == user + 1))
                    continue;
                Seat watcher = t.Seats[bot];
                t.SetCamera(bot, new[] { 0, user + 1, 1, 0 });
                Send(t.Seats[user].Uid, new VIDEO_CHAT_START_NOTI { err = 0, from_seat_no = bot, from_uid = watcher.Uid, from_name = watcher.Name, video_chat_id = bot }, Link.Game);
                VideoPeers.Add(new VideoPeer(t, watcher, t.Seats[user].Uid.ToString(), false) { LetGoAt = Clock + WatchSeconds.Value });
            }
        }

        /// <summary>Pushes the invitation (the inviter and their table) to the friend; an online bot friend takes the seat.</summary>
        void Invite(User from, User friend, Table t)
        {
            USER_BRIEF_INFO info = Brief(from);
            info.joined_table_uid = t.Uid;
            Send(friend.Uid, new INVITE_FRIEND_TO_TABLE_NOTI { err = 0, user_info = info });
            if (friend.Bot && friend.BotOnline && TableOf(friend) == null)
                SitAt(friend, t);
        }

        /// <summary>Seats a user at the table (a bot account with its own stack and its camera on); false when it is full.</summary>
        public bool SitAt(User user, Table t)
        {
            lock (_gate)
            {
                if (!t.Sit(user))
                    return false;
                _tableOf[user.Uid] = t;
                if (user.Bot)
                    t.SetCamera(user, new[] { 0, 0, 1, 0 });
                return true;
            }
        }
    }
}
