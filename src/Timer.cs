/// <summary>
/// Type of ViewTimeBonusTimer's limit timer field; it holds nothing.
/// </summary>
public class Timer
{
}
