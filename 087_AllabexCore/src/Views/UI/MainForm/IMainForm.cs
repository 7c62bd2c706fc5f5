using System;

namespace Allabex.Core.Views.UI.MainForm
{
    /// <summary>
    /// The main window of a desktop application, as the application drives it.
    /// </summary>
    public interface IMainForm
    {
        event EventHandler<ClosingEventArgs> MainFormClosing;

        event EventHandler MainFormClosed;

        event EventHandler MainFormShown;

        bool Visible { get; set; }

        bool ShowInTaskbar { get; set; }

        string Text { get; set; }

        /// <summary>
        /// Called once the window is built, before it is shown.
        /// </summary>
        void OnBeforeStartUp();

        /// <summary>
        /// Called once the window is shown.
        /// </summary>
        void OnAfterStartUp();

        void Close();
    }
}
