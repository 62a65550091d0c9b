using System;

namespace ElementMatching
{
    /// <summary>
    /// Argument of App.TableCellStyles.ContentEventHandler, which nothing raises yet.
    /// </summary>
    internal class ContentEventArgs : EventArgs
    {
    }
}
