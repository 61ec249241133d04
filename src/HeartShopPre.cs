/// <summary>
/// Empty UiWindow subclass; everything it does comes from UiWindow.
/// </summary>
public class HeartShopPre : UiWindow
{
}
