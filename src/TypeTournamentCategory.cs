/// <summary>
/// TOURNAMENT_INFO.category_code.
/// </summary>
public enum TypeTournamentCategory
{
    LOCAL = 1,
    WORLD = 2
}
