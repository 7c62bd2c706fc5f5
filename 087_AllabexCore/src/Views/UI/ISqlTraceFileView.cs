using System;
using Allabex.Core.Views.Events;
using Allabex.Core.Views.Events.SqlAdmin;
using Allabex.Core.Views.UI.Abstract;

namespace Allabex.Core.Views.UI
{
    /// <summary>
    /// The view of the trace of the server's events to a file: the user starts and stops it.
    /// </summary>
    public interface ISqlTraceFileView : IBaseView
    {
        event ViewEventHandler<ISqlTraceFileView, EventArgs> TraceStart;

        event ViewEventHandler<ISqlTraceFileView, EventArgs> TraceStop;

        /// <summary>
        /// The user asks for the server's folders to choose the trace file in.
        /// </summary>
        event EventHandler<DbServerFolderEventArgs> FolderListRequest;

        /// <summary>
        /// Puts the trace file into the folder the user chose.
        /// </summary>
        void SetDbPath(string folder);

        /// <summary>
        /// The trace runs: its settings are shown locked.
        /// </summary>
        void OnTraceStarted();
    }
}
