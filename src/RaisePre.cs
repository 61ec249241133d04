/// <summary>
/// A window type derived from UiWindow with only an empty constructor.
/// </summary>
public class RaisePre : UiWindow {
    public RaisePre() {}
}
