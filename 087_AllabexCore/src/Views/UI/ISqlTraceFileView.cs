using System;
using Allabex.Core.Views.Events;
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
    }
}
