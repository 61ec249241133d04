// stand-in for the game's server
using System;
using System.Collections.Generic;
using System.Linq;
using CYDARIA.Packet;

namespace GameServer
{
    /// <summary>
    /// Daily bonus, time bonus and mega-bonus wheel, daily missions and the daily ranking, answered from
    /// each user's state. A reward raises the balance and pushes UPDATE_USER_INFO_NOTI before the reply:
    /// the client counts its header up to the balance it already holds.
    /// </summary>
    public partial class Server
    {
        const int DailyBonusDays = 5;
        internal const int TimeBonusesBeforeMega = 4;
        const ulong TimeBonusInterval = 14400;
        const ulong Day = 86400;
        const int ReachLevel = 10001, DailyWins = 10002;
        const int Claimed = 3;
        /// <summary>A refusal: an error code the client takes no action on (1 quits, 7 goes back to the lobby).</summary>
        const int Refused = 2;
        const int RankingDays = 7;
        static readonly ulong[] WheelChips = { 50000, 100000, 20000, 250000, 30000, 500000, 40000, 150000, 25000, 1000000, 60000, 75000 };
        static readonly ulong[] RankPrizeChips = { 100000, 50000, 20000 };
        readonly Random _bonusRandom = new Random();

        void InitBonus()
        {
            On<GET_DAILY_BONUS_INFO_REQ>(GET_DAILY_BONUS_INFO_REQ.Key, Link.Lobby, DailyBonusInfo);
            On<CLAIM_DAILY_BONUS_REQ>(CLAIM_DAILY_BONUS_REQ.Key, Link.Lobby, ClaimDailyBonus);
            On<GET_TIME_BONUS_INFO_REQ>(GET_TIME_BONUS_INFO_REQ.Key, Link.Lobby, TimeBonusInfo);
            On<CLAIM_TIME_BONUS_REQ>(CLAIM_TIME_BONUS_REQ.Key, Link.Lobby, ClaimTimeBonus);
            On<GET_MEGA_BONUS_SPIN_INFO_REQ>(GET_MEGA_BONUS_SPIN_INFO_REQ.Key, Link.Lobby, (s, user, req) =>
                s.Send(new GET_MEGA_BONUS_SPIN_INFO_RES { err = 0, spins = WheelChips.Select((c, i) => new MEGA_BONUS_INFO { spin_index = i + 1, chip = c }).ToList() }));
            On<SPIN_MEGA_BONUS_SPIN_REQ>(SPIN_MEGA_BONUS_SPIN_REQ.Key, Link.Lobby, SpinMegaBonus);
            On<GET_USER_MISSION_LIST_REQ>(GET_USER_MISSION_LIST_REQ.Key, Link.Lobby, (s, user, req) =>
            {
                UpdateMissions(user);
                s.Send(new GET_USER_MISSION_LIST_RES { err = 0, user_missions = new List<USER_MISSION_INFO>(user.Missions) });
            });
            On<CLAIM_USER_MISSION_REQ>(CLAIM_USER_MISSION_REQ.Key, Link.Lobby, ClaimMission);
            On<GET_DAILY_RANKING_REQ>(GET_DAILY_RANKING_REQ.Key, Link.Lobby, DailyRanking);
            On<CLAIM_DAILY_RANKING_PRIZE_REQ>(CLAIM_DAILY_RANKING_PRIZE_REQ.Key, Link.Lobby, ClaimRankingPrize);
        }

        static ulong Today => Now / Day;

        /// <summary>Raises the balance and pushes it.</summary>
        void Credit(User user, ulong chips, ulong gems)
        {
            user.Chip += chips;
            user.Gem += gems;
            Send(user.Uid, new UPDATE_USER_INFO_NOTI { err = 0, user_info = user.Info() });
        }

        /// <summary>A hand won at a table: counts toward today's wins mission and ranking.</summary>
        public void CountWin(User user)
        {
            lock (_gate)
            {
                int wins;
                user.Wins.TryGetValue(Today, out wins);
                user.Wins[Today] = wins + 1;
                PushMissions(user);
            }
        }

        // ---- daily bonus

        /// <summary>Days claimed in a row before today (0 = the first day); back to 0 after a day without a claim.</summary>
        static int ClaimDay(User user, out bool claimedToday)
        {
            ulong last = user.LastDailyBonus / Day;
            claimedToday = user.LastDailyBonus != 0 && last == Today;
            return claimedToday ? user.DailyBonusDay - 1 : user.LastDailyBonus != 0 && last + 1 == Today ? user.DailyBonusDay : 0;
        }

        /// <summary>Day d pays (d+1) x 10,000 chips, the last day also gems; from the last day on its reward repeats.</summary>
        static DAILY_BONUS_INFO DailyBonus(int day)
        {
            day = Math.Min(day, DailyBonusDays - 1);
            return new DAILY_BONUS_INFO { chip = 10000UL * (ulong)(day + 1), gem = day == DailyBonusDays - 1 ? 5 : 0 };
        }

        void DailyBonusInfo(Session s, User user, GET_DAILY_BONUS_INFO_REQ req)
        {
            bool claimed;
            int claimDay = ClaimDay(user, out claimed);
            List<DAILY_BONUS_INFO> days = Enumerable.Range(0, DailyBonusDays).Select(DailyBonus).ToList();
            s.Send(new GET_DAILY_BONUS_INFO_RES { err = 0, claim_day = claimDay, daily_bonuses = days, is_claim = claimed ? 0 : 1 });
        }

        void ClaimDailyBonus(Session s, User user, CLAIM_DAILY_BONUS_REQ req)
        {
            bool claimed;
            int day = ClaimDay(user, out claimed);
            if (claimed)
            {
                s.Send(new CLAIM_DAILY_BONUS_RES { err = Refused, daily_bonus = new DAILY_BONUS_INFO() });
                return;
            }
            DAILY_BONUS_INFO bonus = DailyBonus(day);
            user.DailyBonusDay = day + 1;
            user.LastDailyBonus = Now;
            Credit(user, bonus.chip, (ulong)bonus.gem);
            s.Send(new CLAIM_DAILY_BONUS_RES { err = 0, daily_bonus = bonus });
        }

        // ---- time bonus and the mega-bonus wheel

        /// <summary>A bonus every 4 hours; the first four of a cycle pay chips, the fifth is the mega-bonus wheel.</summary>
        void TimeBonusInfo(Session s, User user, GET_TIME_BONUS_INFO_REQ req)
        {
            s.Send(new GET_TIME_BONUS_INFO_RES
            {
                err = 0, time_bonus_index = user.TimeBonusIndex, is_time_bonus = TimeBonusDue(user, false) ? 1 : 0, is_mega_bonus = TimeBonusDue(user, true) ? 1 : 0,
                last_time_bonus = user.LastTimeBonus, chip = TimeBonusChip(user.TimeBonusIndex), gem = 0
            });
        }

        static bool TimeBonusDue(User user, bool mega)
        {
            return Now >= user.LastTimeBonus + TimeBonusInterval && (user.TimeBonusIndex >= TimeBonusesBeforeMega) == mega;
        }

        static ulong TimeBonusChip(int index)
        {
            return 5000UL * (ulong)(index + 1);
        }

        void ClaimTimeBonus(Session s, User user, CLAIM_TIME_BONUS_REQ req)
        {
            if (!TimeBonusDue(user, false))
            {
                s.Send(new CLAIM_TIME_BONUS_RES { err = Refused });
                return;
            }
            ulong chip = TimeBonusChip(user.TimeBonusIndex);
            user.TimeBonusIndex++;
            user.LastTimeBonus = Now;
            Credit(user, chip, 0);
            s.Send(new CLAIM_TIME_BONUS_RES { err = 0, chip = chip, gem = 0 });
        }

        /// <summary>The server picks the segment (1-based) and pays it; the cycle of time bonuses starts over.</summary>
        void SpinMegaBonus(Session s, User user, SPIN_MEGA_BONUS_SPIN_REQ req)
        {
            if (!TimeBonusDue(user, true))
            {
                s.Send(new SPIN_MEGA_BONUS_SPIN_RES { err = Refused, spin_info = new MEGA_BONUS_INFO() });
                return;
            }
            int index = _bonusRandom.Next(WheelChips.Length) + 1;
            user.TimeBonusIndex = 0;
            user.LastTimeBonus = Now;
            Credit(user, WheelChips[index - 1], 0);
            s.Send(new SPIN_MEGA_BONUS_SPIN_RES { err = 0, spin_info = new MEGA_BONUS_INFO { spin_index = index, chip = WheelChips[index - 1] } });
        }

        // ---- daily missions

        /// <summary>A new user's missions: reach a level (10001) and today's wins (10002, slot 1 as the client reads it).</summary>
        void AddMissions(User user)
        {
            user.Missions.Add(Mission(0, ReachLevel, "Reach level 5", 5, 50000, 5, user.Created));
            user.Missions.Add(Mission(1, DailyWins, "Win 3 hands today", 3, 20000, 0, Today * Day));
        }

        static USER_MISSION_INFO Mission(int slot, int code, string name, int target, ulong chips, int gems, ulong created)
        {
            return new USER_MISSION_INFO
            {
                mission_slot = slot, state = (int)MissionState.PLAY, create_datetime = created, expire_datetime = created / Day * Day + Day,
                mission_info = new MISSION_INFO { mission_code = code, name = name, param_1 = target, reward_chip = chips, reward_gem = gems }
            };
        }

        /// <summary>
        /// Progress from the user's state up to the target: the level for 10001, today's wins for 10002 (a new day
        /// starts it afresh). A running mission whose target is reached can be claimed; a claimed one stays claimed.
        /// Returns the missions that changed.
        /// </summary>
        static List<USER_MISSION_INFO> UpdateMissions(User user)
        {
            List<USER_MISSION_INFO> changed = new List<USER_MISSION_INFO>();
            for (int i = 0; i < user.Missions.Count; i++)
            {
                USER_MISSION_INFO m = user.Missions[i];
                if (m.mission_info.mission_code == DailyWins && m.create_datetime / Day != Today)
                    m = Mission(m.mission_slot, DailyWins, m.mission_info.name, m.mission_info.param_1, m.mission_info.reward_chip, m.mission_info.reward_gem, Today * Day);
                int wins;
                user.Wins.TryGetValue(Today, out wins);
                int value = Math.Min(m.mission_info.mission_code == ReachLevel ? user.Level : wins, m.mission_info.param_1);
                int state = m.state == Claimed ? Claimed : value >= m.mission_info.param_1 ? (int)MissionState.REWARD : (int)MissionState.PLAY;
                if (m != user.Missions[i] || value != m.value || state != m.state)
                {
                    m.value = m.mission_info.param_2 = value;
                    m.state = state;
                    user.Missions[i] = m;
                    changed.Add(m);
                }
            }
            return changed;
        }

        void PushMissions(User user)
        {
            foreach (USER_MISSION_INFO m in UpdateMissions(user))
                Send(user.Uid, new UPDATE_USER_MISSION_NOTI { err = 0, user_mission = m });
        }

        void ClaimMission(Session s, User user, CLAIM_USER_MISSION_REQ req)
        {
            UpdateMissions(user);
            USER_MISSION_INFO m = user.Missions.FirstOrDefault(x => x.mission_slot == req.mission_slot);
            if (m == null || m.state != (int)MissionState.REWARD)
            {
                s.Send(new CLAIM_USER_MISSION_RES { err = Refused, user_mission = m ?? new USER_MISSION_INFO() });
                return;
            }
            m.state = Claimed;
            Credit(user, m.mission_info.reward_chip, (ulong)m.mission_info.reward_gem);
            s.Send(new CLAIM_USER_MISSION_RES { err = 0, user_mission = m });
        }

        // ---- daily ranking

        /// <summary>Ranking uid = day number; a day's ranking ends an hour before midnight (UTC), then its top 3 win prizes.</summary>
        static ulong RankingEnd(ulong day) => (day + 1) * Day - 3600;

        /// <summary>Hands won on the day (a bot's drawn when the day is first looked at), most first, ties by uid.</summary>
        List<DAILY_RANKING_USER_INFO> Ranking(ulong day)
        {
            foreach (User bot in _byUid.Values.Where(u => u.Bot))
                if (!bot.Wins.ContainsKey(day) && day <= Today)
                    bot.Wins[day] = new Random((int)(bot.Uid * 7919 + day)).Next(1, 30);
            return _byUid.Values.Where(u => u.Wins.ContainsKey(day) && u.Wins[day] > 0)
                .OrderByDescending(u => u.Wins[day]).ThenBy(u => u.Uid)
                .Select((u, i) => new DAILY_RANKING_USER_INFO
                {
                    ranking = i + 1, point = u.Wins[day], user_info = Brief(u)
                }).ToList();
        }

        /// <summary>The oldest unclaimed top-3 place of a finished day in the last week: (day, rank), or day 0.</summary>
        (ulong day, int rank) PendingPrize(User user)
        {
            for (ulong day = Today - RankingDays + 1; day <= Today; day++)
            {
                if (Now < RankingEnd(day) || user.RankPrizesClaimed.Contains(day) || !user.Wins.ContainsKey(day))
                    continue;
                DAILY_RANKING_USER_INFO mine = Ranking(day).FirstOrDefault(r => r.user_info.uid == user.Uid);
                if (mine != null && mine.ranking <= RankPrizeChips.Length)
                    return (day, mine.ranking);
            }
            return (0, 0);
        }

        /// <summary>daily_ranking_uid 0 asks for today; otherwise it is the day number.</summary>
        void DailyRanking(Session s, User user, GET_DAILY_RANKING_REQ req)
        {
            ulong day = req.daily_ranking_uid == 0 ? Today : req.daily_ranking_uid;
            List<DAILY_RANKING_USER_INFO> table = Ranking(day);
            DAILY_RANKING_USER_INFO mine = table.FirstOrDefault(r => r.user_info.uid == user.Uid) ?? new DAILY_RANKING_USER_INFO { user_info = Brief(user) };
            var prize = PendingPrize(user);
            s.Send(new GET_DAILY_RANKING_RES
            {
                err = 0, daily_ranking = new DAILY_RANKING_INFO { daily_ranking_uid = day, end_datetime = RankingEnd(day), ranking_table = table }, my_ranking = mine,
                prize_daily_ranking_uid = prize.day, prize_ranking = prize.rank, prize_chip = prize.rank > 0 ? RankPrizeChips[prize.rank - 1] : 0, prize_gem = 0
            });
        }

        void ClaimRankingPrize(Session s, User user, CLAIM_DAILY_RANKING_PRIZE_REQ req)
        {
            var prize = PendingPrize(user);
            if (prize.rank == 0)
            {
                s.Send(new CLAIM_DAILY_RANKING_PRIZE_RES { err = Refused });
                return;
            }
            user.RankPrizesClaimed.Add(prize.day);
            Credit(user, RankPrizeChips[prize.rank - 1], 0);
            s.Send(new CLAIM_DAILY_RANKING_PRIZE_RES { err = 0, prize_daily_ranking_uid = prize.day, prize_ranking = prize.rank, prize_chip = RankPrizeChips[prize.rank - 1], prize_gem = 0 });
        }
    }
}
