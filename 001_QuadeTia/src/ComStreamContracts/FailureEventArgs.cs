using System;

namespace ComStreamContracts
{
    /// <summary>
    /// Argument of App.TextEncoding.FailureEventHandler, which nothing raises yet.
    /// </summary>
    internal class FailureEventArgs : EventArgs
    {
    }
}
