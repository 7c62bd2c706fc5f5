using System.ComponentModel;

namespace Allabex.Core.Views.UI.MainForm
{
    /// <summary>
    /// The main window is closing: handlers may cancel it while <see cref="CanCancel"/> is set
    /// (it is not when the system shuts down).
    /// </summary>
    public class ClosingEventArgs : CancelEventArgs
    {
        public ClosingEventArgs(bool cancel, bool canCancel)
            : base(cancel)
        {
            CanCancel = canCancel;
        }

        public bool CanCancel { get; private set; }
    }
}
