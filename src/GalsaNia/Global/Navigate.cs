using System;
using GalsaNia.Core.Messages;

/// <summary>
/// Asks the window manager to show the window of type Window. WindowAction goes to the window as
/// it is; the flags are the navigator's and change nothing here.
/// </summary>
public class Navigate : MessageBase
{
    public Navigate(object sender, Type window, NavigateAction action, WindowMode mode, object windowAction = null, params bool[] flags) : base(sender)
    {
        Window = window;
        Action = action;
        Mode = mode;
        WindowAction = windowAction;
    }

    public Type Window { get; private set; }

    public NavigateAction Action { get; private set; }

    public WindowMode Mode { get; private set; }

    public object WindowAction { get; private set; }
}
