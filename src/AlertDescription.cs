/// <summary>
/// Texts of one system alert; contents is null for a key with no entry.
/// </summary>
public struct AlertDescription
{
    public string title;
    public string titleOfButtons;
    public string contents;
}
