using System;

namespace Allabex.Core.Events
{
    /// <summary>
    /// Helpers for subscribing to events.
    /// </summary>
    public static class EventHandlerUtils
    {
        /// <summary>
        /// Subscribes <paramref name="handler"/> (through <paramref name="subscribe"/>) so that it
        /// runs once: the first time the event is raised it is unsubscribed (through
        /// <paramref name="unsubscribe"/>) before it runs.
        /// </summary>
        public static void SubscribeToOnceTriggered(Action<EventHandler> subscribe, Action<EventHandler, EventArgs> unsubscribe, EventHandler handler)
        {
            EventHandler once = null;
            once = (sender, args) =>
            {
                unsubscribe(once, args);
                handler(sender, args);
            };
            subscribe(once);
        }
    }
}
