using System;

namespace App.DesignTime
{
    /// <summary>
    /// Argument of TransferEventHandlers.StatusEventHandler, which nothing raises yet.
    /// </summary>
    internal class StatusEventArgs : EventArgs
    {
    }
}
