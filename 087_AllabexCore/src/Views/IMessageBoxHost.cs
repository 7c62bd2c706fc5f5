using System;
using Allabex.Core.Utils;

namespace Allabex.Core.Views
{
    /// <summary>
    /// A view that shows messages of its presenter itself; an answer given later is reported
    /// through <see cref="MessageBoxResult"/>.
    /// </summary>
    public interface IMessageBoxHost
    {
        event EventHandler<MessageBoxResultEventArgs> MessageBoxResult;

        void MessageBox(string text, string caption, ChooseBoxButtons buttons, ChooseIcons icon, ChooseBoxDefaultButton defaultButton, MessageBoxResultEventArgs asyncArgs);

        void ErrorBox(string text, string caption, Exception ex);

        void RaiseMessageBoxResultEvent(MessageBoxResultEventArgs asyncArgs);
    }
}
