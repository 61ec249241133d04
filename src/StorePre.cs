/// <summary>
/// Empty UiWindow subclass; everything it does comes from UiWindow itself.
/// </summary>
public class StorePre : UiWindow
{
}
