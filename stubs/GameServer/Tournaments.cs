// stand-in for the game's server
using CYDARIA.Packet;

namespace GameServer
{
    /// <summary>A tournament's detail: its rounds and the user's record in it (none yet: five wins to go for the ring).</summary>
    public partial class Server
    {
        void InitTournaments()
        {
            On<GET_TOURNAMENT_INFO_REQ>(GET_TOURNAMENT_INFO_REQ.Key, Link.Lobby, (s, user, req) => s.Send(new GET_TOURNAMENT_INFO_RES
            {
                err = 0, tm_info = _tournaments.Find(t => t.tm_code == req.tm_code),
                tm_stats = user.TournamentStats.Find(t => t.tm_code == req.tm_code) ?? new TOURNAMENT_STATS { tm_code = req.tm_code, uid = user.Uid, num_win_for_ring = 5 }
            }));
        }
    }
}
