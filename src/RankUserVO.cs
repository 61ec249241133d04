using CYDARIA.Packet;

/// <summary>
/// One row of the daily ranking.
/// </summary>
public class RankUserVO : ProfileVO
{
    public DAILY_RANKING_USER_INFO _userInfor;
}
