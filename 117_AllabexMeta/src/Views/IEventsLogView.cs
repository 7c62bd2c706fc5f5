using Allabex.Core.Views.Events;

namespace Allabex.Meta.Views
{
    /// <summary>
    /// The categories of the events log: which ones are kept (ENABLED), each by its object code.
    /// </summary>
    public interface IEventsLogView : IBaseDocumentEditView
    {
        /// <summary>The user asks to open the list of the logged events.</summary>
        event ViewEventHandler<IEventsLogView, ViewEventArgs> EventsLogListOpen;
    }
}
