using System;
using Allabex.Core.Utils;

namespace Allabex.Core.Views
{
    /// <summary>
    /// The answer to a message a view showed (<see cref="IMessageBoxHost"/>), with what the asker
    /// attached to it.
    /// </summary>
    public class MessageBoxResultEventArgs : EventArgs
    {
        public ChooseBoxDialogResult Result { get; set; }

        public object Tag { get; set; }
    }
}
