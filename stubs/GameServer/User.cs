// stand-in for the game's server
using System.Collections.Generic;
using CYDARIA.Packet;

namespace GameServer
{
    /// <summary>An account: what the server keeps of one signed-in user.</summary>
    public class User
    {
        public const ulong StartChips = 1000000;
        public const ulong StartGems = 10;

        public ulong Uid;
        public string SignInId;
        public int SiteCode;
        public string Token;
        public string Name;
        public string FaceUrl = string.Empty;
        public string CountryCode;
        public ulong Chip = StartChips;
        public ulong Gem = StartGems;
        public int Level = 1;
        public ulong Exp;
        public ulong Created;
        public ulong LastTimeBonus;
        public int TimeBonusIndex;
        public ulong LastDailyBonus;
        public int DailyBonusDay;
        /// <summary>The cash table the user sits at (0 none), for the friend list's joined_table_uid.</summary>
        public ulong TableUid;
        /// <summary>A bot account (a friend, a player who sends requests and gifts), and whether it shows as online.</summary>
        public bool Bot, BotOnline;
        public readonly List<ITEM_USE_INFO> Items = new List<ITEM_USE_INFO>();
        public readonly List<USER_MISSION_INFO> Missions = new List<USER_MISSION_INFO>();
        /// <summary>Hands won by day (server time / 86400), for the wins mission and the daily ranking.</summary>
        public readonly Dictionary<ulong, int> Wins = new Dictionary<ulong, int>();
        public readonly HashSet<ulong> RankPrizesClaimed = new HashSet<ulong>();
        public readonly List<TOURNAMENT_STATS> TournamentStats = new List<TOURNAMENT_STATS>();
        public readonly List<FRIEND_INFO> Friends = new List<FRIEND_INFO>();
        public readonly List<GIFT_INFO> Gifts = new List<GIFT_INFO>();
        public readonly GAME_STATS Stats = new GAME_STATS();
        /// <summary>Behind the figures Stats shows: hands with a bet or raise (and whether this hand has one),
        /// the best hand's value, hands by stakes (entry 0 before the 13 levels and one after, as the client reads no last entry for the most played).</summary>
        public int Raises;
        public bool Raised;
        public int BestHand = -1;
        public readonly int[] PlayedStakes = new int[15];
        public readonly Dictionary<Link, Session> Links = new Dictionary<Link, Session>();

        public USER_INFO Info()
        {
            return new USER_INFO
            {
                uid = Uid, name = Name, face_url = FaceUrl, chip = Chip, gem = Gem, level = Level, exp = Exp,
                country_code = CountryCode, have_mega_bonus = TimeBonusIndex >= Server.TimeBonusesBeforeMega ? 1 : 0,
                last_time_bonus = LastTimeBonus, last_daily_bonus = LastDailyBonus, daily_bonus_day = DailyBonusDay,
                time_bonus_index = TimeBonusIndex, using_items = new List<ITEM_USE_INFO>(Items)
            };
        }
    }
}
