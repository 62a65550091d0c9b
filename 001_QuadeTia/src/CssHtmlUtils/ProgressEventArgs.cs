using System;

namespace CssHtmlUtils
{
    /// <summary>
    /// Argument of App.Components.ProgressEventHandler, which nothing raises yet.
    /// </summary>
    internal class ProgressEventArgs : EventArgs
    {
    }
}
