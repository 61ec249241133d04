/// <summary>
/// Action indices CommandPre.DoAction sends as bets.
/// </summary>
public static class UserCommand
{
    public const int Fold = 0;
    public const int CheckOrCall = 1;
    public const int Bet = 2;
    public const int Allin = 3;
}
