/// <summary>
/// Result of Ui.IsActive: OPEN when the window is shown.
/// </summary>
public enum ActiveState
{
    OPEN = 1
}
