// stand-in for the game's server
using System;
using System.Linq;
using CYDARIA.Packet;

namespace GameServer
{
    /// <summary>
    /// A user's own hands at the tables: the play statistics (GAME_STATS, each figure in the form the client
    /// shows it), and exp for each hand dealt, the level following the client's exp table (DataDIc).
    /// </summary>
    public partial class Server
    {
        const ulong ExpPerHand = 500;

        /// <summary>A hand dealt to the user: counted (at a cash table also by its stakes), its exp, a level-up pushed with the level mission.</summary>
        internal void CountHand(Seat seat, int tableCode)
        {
            User user = seat.User;
            GAME_STATS st = user.Stats;
            st.total_played++;
            user.Raised = false;
            if (tableCode <= Tables.Count)
            {
                user.PlayedStakes[tableCode]++;
                st.num_played_stakes = "[" + string.Join(",", user.PlayedStakes) + "]";
            }
            int level = user.Level;
            user.Exp += ExpPerHand;
            while (user.Exp >= DataDIc.GetNextExp(user.Level))
                user.Level++;
            seat.Level = user.Level;
            // A level-up goes on the lobby link ahead of the level mission, so the toast reads the new level.
            Send(user.Uid, new UPDATE_USER_INFO_NOTI { err = 0, user_info = user.Info() }, user.Level > level ? Link.Lobby : Link.Game);
            if (user.Level > level)
                PushMissions(user);
        }

        /// <summary>The user's action: a fold counts on its street (0, 3, 4 or 5 board cards), a bet or raise once a hand.</summary>
        internal static void CountAction(User user, bool folded, int board, bool raised)
        {
            GAME_STATS st = user.Stats;
            if (folded && board == 0)
                st.num_folded_preflop++;
            else if (folded && board == 3)
                st.num_folded_flop++;
            else if (folded && board == 4)
                st.num_folded_turn++;
            else if (folded)
                st.num_folded_river++;
            if (raised && !user.Raised)
            {
                user.Raised = true;
                user.Raises++;
            }
        }

        /// <summary>The end of a hand the user is still in: the chips won (the biggest pot kept), a hand shown down (value &gt;= 0) that beats the best so far.</summary>
        internal static void CountShowdown(User user, SHOWDOWN_PLAYER_INFO p, int value)
        {
            GAME_STATS st = user.Stats;
            st.total_winning += (ulong)p.delta_chip;
            st.biggest_winning = Math.Max(st.biggest_winning, (ulong)p.delta_chip);
            if (value > user.BestHand)
            {
                user.BestHand = value;
                st.best_hand = p.hand_ranking + "|" + string.Join("|", p.best_hands.Select(h => h.symbol + "|" + h.number));
            }
        }

        /// <summary>The statistics as sent, with raises as a percent of the hands played (the client shows it as it comes).</summary>
        static GAME_STATS ShownStats(User user)
        {
            GAME_STATS st = user.Stats;
            st.num_raise = st.total_played == 0 ? 0 : user.Raises * 100 / st.total_played;
            return st;
        }
    }
}
