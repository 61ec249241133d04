// stand-in for the game's server
using System.Collections.Generic;
using CYDARIA.Packet;

namespace GameServer
{
    /// <summary>
    /// Friends and gifts. A few bot accounts live beside the users: the Facebook ones are every
    /// Facebook user's Facebook friends, one greets each new user with chips and, once they are
    /// collected, asks to be friends; bots take every friend request and return every gift.
    /// </summary>
    public partial class Server
    {
        public const ulong GiftChips = 2000;

        /// <summary>name, country, Facebook account, online, chips, level.</summary>
        static readonly (string name, string country, bool facebook, bool online, ulong chip, int level)[] BotTable =
        {
            ("Alice", "US", true, true, 2500000, 12), ("Bruno", "BR", true, false, 800000, 7),
            ("Chen", "CN", false, true, 12000000, 20), ("Dana", "DE", false, true, 350000, 5)
        };

        readonly List<User> _bots = new List<User>();
        readonly HashSet<ulong> _greeted = new HashSet<ulong>();
        readonly Dictionary<(ulong from, ulong to), ulong> _giftDays = new Dictionary<(ulong, ulong), ulong>();
        ulong _lastGiftUid;

        User Greeter { get { return _bots[_bots.Count - 1]; } }

        void InitFriends()
        {
            foreach (var b in BotTable)
            {
                User bot = new User
                {
                    Uid = (ulong)_byUid.Count + 1, SignInId = "bot:" + b.name, Name = b.name, CountryCode = b.country, Chip = b.chip,
                    Level = b.level, Exp = HalfwayExp(b.level), Bot = true, BotOnline = b.online,
                    SiteCode = (int)(b.facebook ? SITE_CODE.SITE_CODE_FB : SITE_CODE.SITE_CODE_GUEST)
                };
                BotStats(bot, _bots.Count);
                _byUid[bot.Uid] = bot;
                _bySignIn[bot.SignInId] = bot;
                _bots.Add(bot);
            }

            On<GET_FRIEND_LIST_REQ>(GET_FRIEND_LIST_REQ.Key, Link.Lobby, (s, user, req) =>
            {
                LinkFacebookFriends(user);
                s.Send(new GET_FRIEND_LIST_RES { err = 0, friends = user.Friends.ConvertAll(f => Fresh(f, user)) });
            });
            On<GET_GIFT_LIST_REQ>(GET_GIFT_LIST_REQ.Key, Link.Lobby, (s, user, req) =>
            {
                if (_greeted.Add(user.Uid))
                    user.Gifts.Add(NewGift(Greeter));
                s.Send(new GET_GIFT_LIST_RES { err = 0, gifts = new List<GIFT_INFO>(user.Gifts) });
            });
            On<SEND_GIFT_REQ>(SEND_GIFT_REQ.Key, Link.Lobby, SendGift);
            On<CLAIM_GIFT_REQ>(CLAIM_GIFT_REQ.Key, Link.Lobby, ClaimGift);
            On<INVITE_FRIEND_REQ>(INVITE_FRIEND_REQ.Key, Link.Lobby, (s, user, req) =>
                s.Send(new INVITE_FRIEND_RES { err = RequestFriend(user, req.friend_uid) }));
            On<ACCEPT_FRIEND_REQ>(ACCEPT_FRIEND_REQ.Key, Link.Lobby, (s, user, req) =>
            {
                FRIEND_INFO asked = Entry(user, req.friend_uid);
                User other = Find(req.friend_uid);
                if (asked == null || asked.friend_state != 0 || other == null)
                {
                    s.Send(new ACCEPT_FRIEND_RES { err = Refused });
                    return;
                }
                MakeFriends(user, other, 0);
                s.Send(new ACCEPT_FRIEND_RES { err = 0 });
            });
            On<REFUSE_FRIEND_REQ>(REFUSE_FRIEND_REQ.Key, Link.Lobby, (s, user, req) =>
            {
                int removed = user.Friends.RemoveAll(f => f.user_info.uid == req.friend_uid && f.friend_state == 0);
                s.Send(new REFUSE_FRIEND_RES { err = removed > 0 ? 0 : Refused });
            });
            On<DELETE_FRIEND_REQ>(DELETE_FRIEND_REQ.Key, Link.Lobby, (s, user, req) =>
            {
                FRIEND_INFO f = Entry(user, req.friend_uid);
                if (f == null || f.friend_state != 1 || f.friend_type == 1)
                {
                    s.Send(new DELETE_FRIEND_RES { err = Refused });
                    return;
                }
                user.Friends.Remove(f);
                User other = Find(req.friend_uid);
                if (other != null && other.Friends.RemoveAll(e => e.user_info.uid == user.Uid) > 0)
                    Send(other.Uid, new UPDATE_FRIEND_NOTI { err = 0, noti_type = 2, friend_info = new FRIEND_INFO { friend_state = 1, user_info = Brief(user) } });
                s.Send(new DELETE_FRIEND_RES { err = 0 });
            });
            On<BUY_CHIP_REQ>(BUY_CHIP_REQ.Key, Link.Lobby, (s, user, req) =>
            {
                user.Chip += req.delta_chip;
                s.Send(new BUY_CHIP_RES { err = 0, chip = user.Chip });
            });
        }

        /// <summary>A Facebook user is friends with every Facebook bot (its Facebook friends, who can't be removed).</summary>
        void LinkFacebookFriends(User user)
        {
            if (user.SiteCode != (int)SITE_CODE.SITE_CODE_FB)
                return;
            foreach (User bot in _bots)
            {
                if (bot.SiteCode == user.SiteCode && Entry(user, bot.Uid) == null)
                    MakeFriends(user, bot, 1);
            }
        }

        /// <summary>Both become friends; a request either way is taken as accepted. The user gets UPDATE_FRIEND_NOTI when the other one answered.</summary>
        void MakeFriends(User a, User b, int friendType, bool tellA = false)
        {
            a.Friends.RemoveAll(f => f.user_info.uid == b.Uid);
            b.Friends.RemoveAll(f => f.user_info.uid == a.Uid);
            FRIEND_INFO forA = new FRIEND_INFO { friend_state = 1, friend_type = friendType, is_new = 1, user_info = Brief(b) };
            a.Friends.Add(forA);
            b.Friends.Add(new FRIEND_INFO { friend_state = 1, friend_type = friendType, is_new = 1, user_info = Brief(a) });
            if (tellA)
                Send(a.Uid, new UPDATE_FRIEND_NOTI { err = 0, noti_type = 1, friend_info = Fresh(forA, a) });
            Send(b.Uid, new UPDATE_FRIEND_NOTI { err = 0, noti_type = 1, friend_info = Fresh(Entry(b, a.Uid), b) });
        }

        /// <summary>
        /// A request to a bot is accepted at once; to a user it waits in their list (friend_state 0)
        /// and reaches them as INVITE_FRIEND_NOTI. A request to someone who asked first makes friends.
        /// </summary>
        int RequestFriend(User from, ulong toUid)
        {
            User to = Find(toUid);
            if (to == null || to == from || (Entry(from, toUid) != null && Entry(from, toUid).friend_state == 1))
                return Refused;
            if (to.Bot || Entry(from, toUid) != null)
            {
                MakeFriends(from, to, 0, true);
                return 0;
            }
            if (Entry(to, from.Uid) == null)
            {
                to.Friends.Add(new FRIEND_INFO { friend_state = 0, friend_type = 0, is_new = 1, user_info = Brief(from) });
                Send(to.Uid, new INVITE_FRIEND_NOTI { err = 0, user_info = Brief(from) });
            }
            return 0;
        }

        /// <summary>A bot asks the user to be friends (INVITE_FRIEND_NOTI), unless they are friends or it asked before.</summary>
        void BotAsksFriend(User user, User bot)
        {
            if (Entry(user, bot.Uid) != null)
                return;
            user.Friends.Add(new FRIEND_INFO { friend_state = 0, friend_type = 0, is_new = 1, user_info = Brief(bot) });
            Send(user.Uid, new INVITE_FRIEND_NOTI { err = 0, user_info = Brief(bot) });
        }

        /// <summary>Free chips to a friend, once a day each; a bot sends chips back.</summary>
        void SendGift(Session s, User user, SEND_GIFT_REQ req)
        {
            User to = Find(req.friend_uid);
            FRIEND_INFO f = Entry(user, req.friend_uid);
            if (to == null || f == null || f.friend_state != 1 || SentToday(user, to.Uid))
            {
                s.Send(new SEND_GIFT_RES { err = Refused });
                return;
            }
            _giftDays[(user.Uid, to.Uid)] = Today;
            s.Send(new SEND_GIFT_RES { err = 0, gift_chip = GiftChips });
            GiveGift(to, user);
            if (to.Bot)
                GiveGift(user, to);
        }

        void GiveGift(User to, User from)
        {
            GIFT_INFO gift = NewGift(from);
            to.Gifts.Add(gift);
            Send(to.Uid, new UPDATE_GIFT_NOTI { err = 0, noti_type = 1, gift_info = gift });
        }

        /// <summary>Credits the gift's chips; the greeter asks to be friends once its gift is taken.</summary>
        void ClaimGift(Session s, User user, CLAIM_GIFT_REQ req)
        {
            GIFT_INFO gift = user.Gifts.Find(g => g.gift_uid == req.gift_uid);
            if (gift == null)
            {
                s.Send(new CLAIM_GIFT_RES { err = Refused });
                return;
            }
            user.Gifts.Remove(gift);
            s.Send(new CLAIM_GIFT_RES { err = 0, gift_chip = GiftChips });
            Credit(user, GiftChips, 0);
            if (gift.user_info.uid == Greeter.Uid)
                BotAsksFriend(user, Greeter);
        }

        GIFT_INFO NewGift(User from)
        {
            return new GIFT_INFO { gift_uid = ++_lastGiftUid, is_new = 1, user_info = Brief(from) };
        }

        User Find(ulong uid)
        {
            User u;
            return _byUid.TryGetValue(uid, out u) ? u : null;
        }

        static FRIEND_INFO Entry(User user, ulong uid)
        {
            return user.Friends.Find(f => f.user_info.uid == uid);
        }

        bool SentToday(User from, ulong toUid)
        {
            ulong day;
            return _giftDays.TryGetValue((from.Uid, toUid), out day) && day == Today;
        }

        /// <summary>The owner's entry with the friend's present chips, name and whereabouts, and whether the owner sent them chips today.</summary>
        FRIEND_INFO Fresh(FRIEND_INFO f, User owner)
        {
            User u = Find(f.user_info.uid);
            return new FRIEND_INFO
            {
                friend_state = f.friend_state, friend_type = f.friend_type, is_new = f.is_new, is_chip_sent = SentToday(owner, f.user_info.uid) ? 1 : 0,
                user_info = u == null ? f.user_info : Brief(u)
            };
        }

        /// <summary>Online: a bot as set, a user while its lobby link is up.</summary>
        static USER_BRIEF_INFO Brief(User u)
        {
            bool online = u.Bot ? u.BotOnline : u.Links.ContainsKey(Link.Lobby);
            return new USER_BRIEF_INFO
            {
                uid = u.Uid, name = u.Name, face_url = u.FaceUrl, country_code = u.CountryCode, chip = u.Chip,
                online_server_code = online ? 1 : 0, joined_table_uid = u.TableUid
            };
        }
    }
}
