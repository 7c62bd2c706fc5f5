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
        private static readonly Dictionary<BGHandlerTypes, Type> s_handlerTypes = new Dictionary<BGHandlerTypes, Type>();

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
            Type type;
            lock (s_handlerTypes)
            {
                if (!s_handlerTypes.TryGetValue(handlerType, out type))
                    return new BackgroundHandler(handlerType, owner, id, helper, completed, failed);
            }
            var handler = (BackgroundHandler)Activator.CreateInstance(type, true);
            handler.Setup(handlerType, owner, id, helper, completed, failed);
            return handler;
        }

        /// <summary>
        /// Handlers of the kind <paramref name="handlerType"/> are of class <typeparamref name="T"/>
        /// (how the user interface shows their operations).
        /// </summary>
        public static void RegisterBGHandler<T>(BGHandlerTypes handlerType) where T : BackgroundHandler
        {
            lock (s_handlerTypes)
                s_handlerTypes[handlerType] = typeof(T);
        }

        /// <summary>
        /// A handler whose progress reports (<see cref="IBackgroundHandler.ReportProgress"/>) reach
        /// <paramref name="progress"/> on the thread that started it; <paramref name="cancelPolicy"/> tells
        /// whether the user may cancel it.
        /// </summary>
        public static IBackgroundHandler GetBGHandler(BGHandlerTypes handlerType, object owner, int id, BackgroundHelper helper, OnCompletedCommand completed, System.ComponentModel.ProgressChangedEventHandler progress, OnFailedCommand failed, CancelPolicy cancelPolicy)
        {
            var handler = (BackgroundHandler)GetBGHandler(handlerType, owner, id, helper, completed, failed);
            if (handler == null)
                return null;
            handler.CancelPolicy = cancelPolicy;
            if (progress != null)
            {
                var context = System.Threading.SynchronizationContext.Current;
                handler.ProgressChanged += (sender, e) =>
                {
                    var args = new System.ComponentModel.ProgressChangedEventArgs(handler.Progress, handler.Message);
                    if (context == null)
                        progress(owner, args);
                    else
                        context.Post(state => progress(owner, args), null);
                };
            }
            return handler;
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
