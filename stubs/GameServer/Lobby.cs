// stand-in for the game's server
using System;
using System.Collections.Generic;
using CYDARIA.Packet;

namespace GameServer
{
    /// <summary>The lobby lists: tournaments, daily and time bonus, missions, store products.</summary>
    public partial class Server
    {
        const int DailyBonusDays = 5;
        internal const int TimeBonusesBeforeMega = 4;
        const ulong TimeBonusInterval = 14400;
        const ulong Day = 86400;

        /// <summary>tm_code, category (1 local, 2 world), title, minimum level.</summary>
        static readonly (int code, int category, string title, int minLevel)[] TournamentTable =
        {
            (101, 1, "Rookie Cup", 0), (102, 1, "Local Masters", 10), (103, 2, "World Open", 15), (104, 2, "World Championship", 20)
        };

        readonly List<TOURNAMENT_INFO> _tournaments = new List<TOURNAMENT_INFO>();

        void InitLobby()
        {
            foreach (var t in TournamentTable)
                _tournaments.Add(TournamentInfo(t.code, t.category, t.title, t.minLevel));

            On<GET_TOURNAMENT_LIST_REQ>(GET_TOURNAMENT_LIST_REQ.Key, Link.Lobby, (s, user, req) =>
                s.Send(new GET_TOURNAMENT_LIST_RES { err = 0, tournaments = _tournaments }));
            On<GET_DAILY_BONUS_INFO_REQ>(GET_DAILY_BONUS_INFO_REQ.Key, Link.Lobby, DailyBonusInfo);
            On<GET_TIME_BONUS_INFO_REQ>(GET_TIME_BONUS_INFO_REQ.Key, Link.Lobby, TimeBonusInfo);
            On<GET_USER_MISSION_LIST_REQ>(GET_USER_MISSION_LIST_REQ.Key, Link.Lobby, (s, user, req) =>
                s.Send(new GET_USER_MISSION_LIST_RES { err = 0, user_missions = user.Missions }));
            On<GET_PRODUCT_LIST_REQ>(GET_PRODUCT_LIST_REQ.Key, Link.Lobby, ProductList);
        }

        /// <summary>Three rounds, each ten times the stakes of the one before; the prize pool is a full table's buy-ins.</summary>
        static TOURNAMENT_INFO TournamentInfo(int code, int category, string title, int minLevel)
        {
            const int players = 9;
            TOURNAMENT_ROUND_INFO[] rounds = new TOURNAMENT_ROUND_INFO[3];
            for (int r = 0; r < rounds.Length; r++)
            {
                int buyIn = 1000 * (code - 100) * (int)Math.Pow(10, r);
                ulong pool = (ulong)(buyIn * players);
                rounds[r] = new TOURNAMENT_ROUND_INFO
                {
                    tm_code = code, round = r + 1, buy_in_chip = buyIn, buy_in_gem = 0, buy_in_payment = 0f,
                    min_blind = buyIn / 100, max_blind = buyIn / 10, starting_stack = (ulong)buyIn * 10,
                    prize_chip = new ulong[] { pool / 2, pool * 3 / 10, pool / 5 }, prize_gem = new ulong[] { (ulong)(r + 1) * 10, 0, 0 }
                };
            }
            return new TOURNAMENT_INFO
            {
                tm_code = code, category_code = category, title = title, sub_title = rounds.Length + " rounds", round = rounds.Length,
                bg_image = string.Empty, chip_image = string.Empty, prize_image = string.Empty, tm_chip_image = string.Empty,
                min_level = minLevel, max_players = players, time_for_raised = 180, rounds = rounds
            };
        }

        /// <summary>
        /// claim_day counts the days claimed in a row (0 = the first); it falls back to 0 after a
        /// day without a claim. Day d pays (d+1) x 10,000 chips, the last day also gems.
        /// </summary>
        void DailyBonusInfo(Session s, User user, GET_DAILY_BONUS_INFO_REQ req)
        {
            List<DAILY_BONUS_INFO> days = new List<DAILY_BONUS_INFO>();
            for (int d = 0; d < DailyBonusDays; d++)
                days.Add(new DAILY_BONUS_INFO { chip = 10000UL * (ulong)(d + 1), gem = d == DailyBonusDays - 1 ? 5 : 0 });
            ulong today = Now / Day, last = user.LastDailyBonus / Day;
            bool claimed = user.LastDailyBonus != 0 && last == today;
            int claimDay = claimed ? user.DailyBonusDay - 1 : user.LastDailyBonus != 0 && last + 1 == today ? user.DailyBonusDay : 0;
            s.Send(new GET_DAILY_BONUS_INFO_RES { err = 0, claim_day = claimDay, daily_bonuses = days, is_claim = claimed ? 0 : 1 });
        }

        /// <summary>
        /// A bonus every 4 hours; the first four of a cycle pay chips, the fifth is the mega bonus.
        /// </summary>
        void TimeBonusInfo(Session s, User user, GET_TIME_BONUS_INFO_REQ req)
        {
            bool due = Now >= user.LastTimeBonus + TimeBonusInterval;
            bool mega = user.TimeBonusIndex >= TimeBonusesBeforeMega;
            s.Send(new GET_TIME_BONUS_INFO_RES
            {
                err = 0, time_bonus_index = user.TimeBonusIndex, is_time_bonus = due && !mega ? 1 : 0, is_mega_bonus = due && mega ? 1 : 0,
                last_time_bonus = user.LastTimeBonus, chip = TimeBonusChip(user.TimeBonusIndex), gem = 0
            });
        }

        static ulong TimeBonusChip(int index)
        {
            return 5000UL * (ulong)(index + 1);
        }

        /// <summary>A new user's missions: reach a level (10001) and daily wins (10002, slot 1 as the client reads it).</summary>
        void AddMissions(User user)
        {
            user.Missions.Add(Mission(user, 0, 10001, "Reach level 5", 5, user.Level, 50000, 5));
            user.Missions.Add(Mission(user, 1, 10002, "Win 3 hands today", 3, 0, 20000, 0));
        }

        static USER_MISSION_INFO Mission(User user, int slot, int code, string name, int target, int progress, ulong chips, int gems)
        {
            return new USER_MISSION_INFO
            {
                mission_slot = slot, state = 1, value = progress, create_datetime = user.Created, expire_datetime = user.Created + Day,
                mission_info = new MISSION_INFO { mission_code = code, mission_param = 0, name = name, param_1 = target, param_2 = progress, reward_chip = chips, reward_gem = gems }
            };
        }

        /// <summary>The special offers for STORE_TYPE_SPECIALOFFER, else chip and gem packs; amounts read from the product names.</summary>
        void ProductList(Session s, User user, GET_PRODUCT_LIST_REQ req)
        {
            bool special = req.store_type == (int)STORE_TYPE.STORE_TYPE_SPECIALOFFER;
            List<PRODUCT_INFO> products = new List<PRODUCT_INFO>();
            foreach (TypeProduct p in Enum.GetValues(typeof(TypeProduct)))
            {
                string[] parts = p.ToString().Split('_');
                if (parts[0] != "PRO" || (parts[1] == "SP") != special || parts[1] == "TM")
                    continue;
                PRODUCT_INFO info = new PRODUCT_INFO { product_code = p.ToString().ToLowerInvariant(), type = (int)(special ? PRODUCT_TYPE.PRODUCT_TYPE_SPECIALOFFER : PRODUCT_TYPE.PRODUCT_TYPE_CHIP) };
                if (parts[1] == "GEM")
                    info.gem = int.Parse(parts[2]);
                else if (special)
                    info.chip = 10000000UL * ulong.Parse(parts[2]);
                else
                    info.chip = ulong.Parse(parts[2].TrimEnd('M', 'K')) * (parts[2].EndsWith("M") ? 1000000UL : 1000UL);
                products.Add(info);
            }
            s.Send(new GET_PRODUCT_LIST_RES { err = 0, products = products });
        }
    }
}
