using System;
using Allabex.Core.Views.Events;

namespace Allabex.Meta.Views
{
    /// <summary>
    /// The card of a server job: its step, database, whether it is on, and its schedules.
    /// </summary>
    public interface IServerJobEditView : IBaseDocumentEditView
    {
        /// <summary>The user asks to check (run) the job.</summary>
        event ViewEventHandler<IServerJobEditView, EventArgs> CommandCheck;
    }
}
