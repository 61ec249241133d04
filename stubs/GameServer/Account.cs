// stand-in for the game's server
using System;
using System.Collections.Generic;
using CYDARIA.Packet;

namespace GameServer
{
    /// <summary>Sign-in on the account link (a user per sign-in id), guest to Facebook, lobby entry, own info.</summary>
    public partial class Server
    {
        readonly Dictionary<string, User> _bySignIn = new Dictionary<string, User>();
        readonly Dictionary<string, User> _byToken = new Dictionary<string, User>();
        readonly Dictionary<ulong, User> _byUid = new Dictionary<ulong, User>();

        /// <summary>Maintenance windows announced at lobby entry.</summary>
        public readonly List<MAINTENANCE_INFO> Maintenances = new List<MAINTENANCE_INFO>();

        /// <summary>Announces a maintenance of an hour that begins the given minutes from now (--maintenance).</summary>
        public void AddMaintenance(int minutes)
        {
            ulong begin = Now + (ulong)minutes * 60;
            Maintenances.Add(new MAINTENANCE_INFO { begin_datetime = begin, end_datetime = begin + 3600 });
        }

        /// <summary>Server time in seconds, the clock of dbTime and every *_datetime.</summary>
        public static ulong Now
        {
            get { return (ulong)DateTimeOffset.UtcNow.ToUnixTimeSeconds(); }
        }

        void InitAccount()
        {
            On<LOGIN_REQ>(LOGIN_REQ.Key, Link.Account, Login, false);
            On<CONNECT_REQ>(CONNECT_REQ.Key, Link.Account, Connect);
            On<ENTER_LOBBY_REQ>(ENTER_LOBBY_REQ.Key, Link.Lobby, (s, user, req) =>
                s.Send(new ENTER_LOBBY_RES { err = 0, my_info = user.Info(), maintenance_list = new List<MAINTENANCE_INFO>(Maintenances) }));
            On<GET_MYINFO_REQ>(GET_MYINFO_REQ.Key, Link.Lobby, (s, user, req) =>
                s.Send(new GET_MYINFO_RES { err = 0, my_user_info = user.Info(), my_game_stats = ShownStats(user), my_tournament_stats = new List<TOURNAMENT_STATS>(user.TournamentStats) }));
            On<PING_REQ>(PING_REQ.Key, Link.Lobby, (s, user, req) => { }, false);
        }

        public User FindUser(string signInId)
        {
            lock (_gate)
            {
                User user;
                return _bySignIn.TryGetValue(signInId, out user) ? user : null;
            }
        }

        /// <summary>Signs in or signs up by sign-in id; each sign-in gets a new token, and the old one lapses.</summary>
        void Login(Session s, User none, LOGIN_REQ req)
        {
            User user;
            if (!_bySignIn.TryGetValue(req.site_id, out user))
            {
                user = new User { Uid = (ulong)_byUid.Count + 1, SignInId = req.site_id, CountryCode = req.country_code, Created = Now };
                user.Name = string.IsNullOrEmpty(req.site_name) ? "GUEST" + user.Uid : req.site_name;
                AddMissions(user);
                _bySignIn[user.SignInId] = user;
                _byUid[user.Uid] = user;
            }
            user.SiteCode = req.site_code;
            if (!string.IsNullOrEmpty(req.face_url))
                user.FaceUrl = req.face_url;
            if (user.Token != null)
                _byToken.Remove(user.Token);
            // A sign-in elsewhere signs the earlier one out.
            Session earlier;
            if (user.Links.TryGetValue(Link.Lobby, out earlier))
                earlier.Send(new DISCONNECT_NOTI { err = 0 });
            user.Token = Guid.NewGuid().ToString("N");
            _byToken[user.Token] = user;
            Attach(s, user, Link.Account);
            s.Send(new LOGIN_RES { err = 0, auth_token = user.Token, uid = user.Uid, dbTime = Now, lobby_server_ip = Host, lobby_server_port = Port });
        }

        /// <summary>Moves a guest account to the Facebook id it now signs in with.</summary>
        void Connect(Session s, User user, CONNECT_REQ req)
        {
            _bySignIn.Remove(user.SignInId);
            user.SignInId = req.site_id;
            user.SiteCode = req.site_code;
            if (!string.IsNullOrEmpty(req.site_name))
                user.Name = req.site_name;
            if (!string.IsNullOrEmpty(req.face_url))
                user.FaceUrl = req.face_url;
            _bySignIn[user.SignInId] = user;
            s.Send(new CONNECT_RES { err = 0, auth_token = user.Token, uid = user.Uid, dbTime = Now, lobby_server_ip = Host, lobby_server_port = Port });
        }
    }
}
