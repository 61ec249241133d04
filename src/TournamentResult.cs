/// <summary>
/// Finishing places of a tournament; NONE_OUT records no place.
/// </summary>
public enum TournamentResult
{
    NONE_OUT = 0,
    Champion = 1,
    _3RD = 3
}
