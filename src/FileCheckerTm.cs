/// <summary>
/// Type of Tournament's file checker field; Tournament checks its files itself.
/// </summary>
public class FileCheckerTm
{
}
