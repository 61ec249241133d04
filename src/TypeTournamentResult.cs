/// <summary>
/// The place sent to the tournament result window; WIN is first place.
/// </summary>
public enum TypeTournamentResult
{
    WIN = 1
}
