/// <summary>
/// How a window is displayed; Navigate accepts it but does not keep it.
/// </summary>
public enum WindowMode
{
    ShowOverlay,
    ShowBalance
}
