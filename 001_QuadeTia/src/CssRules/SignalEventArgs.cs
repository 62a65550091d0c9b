using System;

namespace CssRules
{
    /// <summary>
    /// Argument of App.Components.SignalEventHandler, which nothing raises yet.
    /// </summary>
    internal class SignalEventArgs : EventArgs
    {
    }
}
