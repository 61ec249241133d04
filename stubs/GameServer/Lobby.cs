// stand-in for the game's server
using System;
using System.Collections.Generic;
using CYDARIA.Packet;

namespace GameServer
{
    /// <summary>The lobby lists: tournaments, store products.</summary>
    public partial class Server
    {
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
            On<GET_PRODUCT_LIST_REQ>(GET_PRODUCT_LIST_REQ.Key, Link.Lobby, (s, user, req) =>
                s.Send(new GET_PRODUCT_LIST_RES { err = 0, products = Products(req.store_type == (int)STORE_TYPE.STORE_TYPE_SPECIALOFFER) }));
        }

        /// <summary>
        /// Two rounds (the wire's third entry stays blank), the final ten times the stakes of the first; the prize pool is a
        /// full table's buy-ins. World tournaments take gems besides; a final round the store sells (PRO_TM_&lt;code&gt;) is
        /// paid through billing.
        /// </summary>
        static TOURNAMENT_INFO TournamentInfo(int code, int category, string title, int minLevel)
        {
            const int players = 9, played = 2;
            TOURNAMENT_ROUND_INFO[] rounds = { null, null, new TOURNAMENT_ROUND_INFO() };
            for (int r = 0; r < played; r++)
            {
                int buyIn = 1000 * (code - 100) * (int)Math.Pow(10, r);
                ulong pool = (ulong)(buyIn * players);
                bool paid = r == played - 1 && Enum.IsDefined(typeof(TypeProduct), "PRO_TM_" + code);
                rounds[r] = new TOURNAMENT_ROUND_INFO
                {
                    tm_code = code, round = r + 1, buy_in_chip = paid ? 0 : buyIn, buy_in_gem = category == 2 && !paid ? 5 * (r + 1) : 0, buy_in_payment = paid ? 1.99f : 0f,
                    min_blind = buyIn / 100, max_blind = buyIn / 10, starting_stack = (ulong)buyIn * 10,
                    prize_chip = new ulong[] { pool / 2, pool * 3 / 10, pool / 5 }, prize_gem = new ulong[] { (ulong)(r + 1) * 10, 0, 0 }
                };
            }
            return new TOURNAMENT_INFO
            {
                tm_code = code, category_code = category, title = title, sub_title = played + " rounds", round = played,
                bg_image = string.Empty, chip_image = string.Empty, prize_image = string.Empty, tm_chip_image = string.Empty,
                min_level = minLevel, max_players = players, time_for_raised = 180, rounds = rounds
            };
        }

        /// <summary>The special offers for STORE_TYPE_SPECIALOFFER, else chip and gem packs; amounts read from the product names.</summary>
        static List<PRODUCT_INFO> Products(bool special)
        {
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
            return products;
        }
    }
}
