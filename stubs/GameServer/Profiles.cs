// stand-in for the game's server
using System;
using System.Collections.Generic;
using System.Linq;
using CYDARIA.Packet;

namespace GameServer
{
    /// <summary>Profiles: another player's info and the friend state between the two, the user's name and country.</summary>
    public partial class Server
    {
        /// <summary>Words a user name may not contain (answered with error 28).</summary>
        static readonly string[] BadWords = { "fuck", "shit", "bitch", "cunt", "idiot" };
        internal const int ErrBadWord = 28;

        /// <summary>friend_state in GET_OTHERINFO_RES: the client shows "remove" for 1, "waiting" for 0, "add" otherwise.</summary>
        const int StateFriend = 1, StateAsked = 0, StateNone = 2;

        void InitProfiles()
        {
            On<GET_OTHERINFO_REQ>(GET_OTHERINFO_REQ.Key, Link.Lobby, (s, user, req) =>
            {
                User other = Find(req.other_uid) ?? TableBot(req.other_uid);
                if (other == null)
                {
                    s.Send(new GET_OTHERINFO_RES { err = Refused, other_user_info = new USER_INFO(), other_game_stats = new GAME_STATS(), other_tournament_stats = new List<TOURNAMENT_STATS>() });
                    return;
                }
                s.Send(new GET_OTHERINFO_RES
                {
                    err = 0, other_user_info = other.Info(), other_game_stats = ShownStats(other),
                    other_tournament_stats = new List<TOURNAMENT_STATS>(other.TournamentStats), friend_state = FriendState(user, other)
                });
            });
            On<CHANGE_USERNAME_REQ>(CHANGE_USERNAME_REQ.Key, Link.Lobby, (s, user, req) =>
            {
                string lower = (req.user_name ?? string.Empty).ToLowerInvariant();
                bool bad = Array.Exists(BadWords, w => lower.Contains(w));
                if (!bad && lower.Length > 0)
                    user.Name = req.user_name;
                s.Send(new CHANGE_USERNAME_RES { err = bad ? ErrBadWord : lower.Length > 0 ? 0 : Refused });
            });
            On<CHOOSE_COUNTRY_REQ>(CHOOSE_COUNTRY_REQ.Key, Link.Lobby, (s, user, req) =>
            {
                user.CountryCode = req.country_code;
                s.Send(new CHOOSE_COUNTRY_RES { err = 0 });
            });
        }

        /// <summary>Friends; asked (my request waits in their list); or neither (a request from them counts as neither).</summary>
        static int FriendState(User me, User other)
        {
            FRIEND_INFO mine = Entry(me, other.Uid), theirs = Entry(other, me.Uid);
            if (mine != null && mine.friend_state == 1)
                return StateFriend;
            return theirs != null && theirs.friend_state == 0 ? StateAsked : StateNone;
        }

        /// <summary>A table bot (a seat with no account) as a bot account: its seat's name, level and stack, no country ("kr", as the client signs a new user up), a record drawn from its number.</summary>
        User TableBot(ulong uid)
        {
            Seat seat = Tables.Concat(TmTables).SelectMany(t => t.Seats).FirstOrDefault(x => x != null && x.User == null && x.Uid == uid);
            if (seat == null)
                return null;
            User bot = new User { Uid = uid, Name = seat.Name, Level = seat.Level, Exp = HalfwayExp(seat.Level), Chip = seat.Chip, CountryCode = "kr", Bot = true };
            BotStats(bot, (int)(uid % 4));
            return bot;
        }

        /// <summary>A bot's exp: halfway through its level.</summary>
        static ulong HalfwayExp(int level)
        {
            return (DataDIc.GetCurrentExp(level) + DataDIc.GetNextExp(level)) / 2;
        }

        /// <summary>
        /// A bot's record: hands and folds per street, its play count per stakes level as "[n0,n1,...]"
        /// (entry 0 before the 13 levels), a best hand as "rank|suit|value|..." and tournament wins.
        /// </summary>
        static void BotStats(User bot, int seed)
        {
            int played = 60 + 40 * seed;
            int[] stakes = new int[14];
            stakes[1 + seed] = 9;
            stakes[2 + seed] = 10;
            stakes[3 + seed] = 3;
            GAME_STATS st = bot.Stats;
            st.total_played = played;
            st.num_folded_preflop = played / 4;
            st.num_folded_flop = played / 6;
            st.num_folded_turn = played / 10;
            st.num_folded_river = played / 20;
            bot.Raises = 15 + seed * 5;
            st.total_winning = 1500UL * (ulong)(seed + 1) * (ulong)played;
            st.biggest_winning = 120000UL * (ulong)(seed + 1);
            st.best_hand = (int)HAND_RANKING.HR_FULL_HOUSE + "|1|14|2|14|3|14|1|13|4|13";
            st.num_played_stakes = "[" + string.Join(",", stakes) + "]";
            st.num_tournament_win = seed;
            bot.TournamentStats.Add(new TOURNAMENT_STATS { tm_code = 101, uid = bot.Uid, num_joined = 3 + seed, num_win = seed, num_ring = seed });
            bot.TournamentStats.Add(new TOURNAMENT_STATS { tm_code = 103, uid = bot.Uid, num_joined = 1 + seed, num_win = seed / 2, num_ring = seed / 2 });
        }
    }
}
