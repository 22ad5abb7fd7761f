/// <summary>
/// How a window is to be opened; Show is the only value.
/// </summary>
public enum NavigateAction
{
    Show
}
