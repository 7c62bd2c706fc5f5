using System.Collections.Generic;
using Allabex.Core.DomainControllers.Presenters;

namespace Allabex.Budget.DomainControllers.Tasks
{
    /// <summary>
    /// The monitor of documents' tasks: the navigators subscribed to it are updated when the
    /// tasks of the documents change.
    /// </summary>
    public static class DocumentsMonitorManager
    {
        private static readonly List<NavigatorPresenter> s_subscribers = new List<NavigatorPresenter>();

        /// <summary>
        /// Subscribes <paramref name="navigator"/> (once).
        /// </summary>
        public static void RegisterSubscriber(NavigatorPresenter navigator)
        {
            lock (s_subscribers)
            {
                if (!s_subscribers.Contains(navigator))
                    s_subscribers.Add(navigator);
            }
        }
    }
}
