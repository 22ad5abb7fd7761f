using System;
using GalsaNia.Core.Messages;

/// <summary>
/// Asks the window manager to show the window of type Window on top. WindowAction goes to the
/// window as it is; the action, the mode and the flags are the navigator's and change nothing here.
/// </summary>
public class Navigate : MessageBase
{
    public Navigate(object sender, Type window, NavigateAction action, WindowMode mode, object windowAction = null, params bool[] flags) : base(sender)
    {
        Window = window;
        WindowAction = windowAction;
    }

    public Type Window { get; private set; }

    public object WindowAction { get; private set; }
}
