using System;
using System.Collections.Generic;

namespace Allabex.Core.Multithreading
{
    /// <summary>
    /// Hands out the background handlers of the application: one running operation per owner and
    /// number, so the same operation is not started twice at once. The user interface follows the
    /// operations through <see cref="OperationStarted"/> and <see cref="OperationFinished"/>.
    /// </summary>
    public static class MTManager
    {
        private static readonly List<BackgroundHandler> s_running = new List<BackgroundHandler>();

        /// <summary>
        /// Raised when a background operation starts (on the thread that starts it).
        /// </summary>
        public static event EventHandler OperationStarted;

        /// <summary>
        /// Raised when a background operation has ended (on the thread that started it).
        /// </summary>
        public static event EventHandler OperationFinished;

        /// <summary>
        /// A handler for the operation of <paramref name="helper"/>, run for
        /// <paramref name="owner"/> under the number <paramref name="id"/>; null while an operation
        /// of the same owner and number is still running.
        /// </summary>
        public static IBackgroundHandler GetBGHandler(BGHandlerTypes handlerType, object owner, int id, BackgroundHelper helper, OnCompletedCommand completed, OnFailedCommand failed)
        {
            lock (s_running)
            {
                foreach (var running in s_running)
                {
                    if (running.Id == id && ReferenceEquals(running.Owner, owner))
                        return null;
                }
            }
            return new BackgroundHandler(handlerType, owner, id, helper, completed, failed);
        }

        internal static void OnOperationStarted(BackgroundHandler handler)
        {
            lock (s_running)
                s_running.Add(handler);
            var started = OperationStarted;
            if (started != null)
                started(handler, EventArgs.Empty);
        }

        internal static void OnOperationFinished(BackgroundHandler handler)
        {
            lock (s_running)
                s_running.Remove(handler);
            var finished = OperationFinished;
            if (finished != null)
                finished(handler, EventArgs.Empty);
        }
    }
}
