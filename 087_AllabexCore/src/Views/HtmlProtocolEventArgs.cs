using System;

namespace Allabex.Core.Views
{
    /// <summary>
    /// A protocol was closed: <see cref="Cancel"/> is false when the user chose to ignore it and go on.
    /// </summary>
    public class HtmlProtocolEventArgs : EventArgs
    {
        public HtmlProtocolEventArgs(bool cancel)
        {
            Cancel = cancel;
        }

        public bool Cancel { get; private set; }
    }
}
