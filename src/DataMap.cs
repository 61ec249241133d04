/*
 * Holds the current user, game-stats and tournament models in one singleton-accessed object;
 * InitWithVariables must run before the tournament fields are read, since they start null.
 */
using UnityEngine;

using TaldaLor.Protocol;    

public class DataMap : Singleton<DataMap>
{
    protected DataMap() { }

    public USER_INFO UserInfor { get; set; }
    public GAME_STATUS GameStatus { get; set; }
    public TOURNAMENT Tournaments {get; set;}
    public TOURNAMENT_DETAIL TournamentDetail { get; set; }

    public void InitWithVariables()
    {
        this.Tournaments = new TOURNAMENT();
        this.TournamentDetail = new TOURNAMENT_DETAIL();
    }
}
