using System;
using System.Collections.Generic;
using System.Linq;
using System.ComponentModel;
using System.Threading;
using Allabex.Core.Views.Abstract.ViewContext;

namespace Allabex.Core.Multithreading
{
    /// <summary>
    /// Builds a background handler for a command: its owner, the kind of handler, what to do when it
    /// completes, fails or reports progress.
    /// </summary>
    public class BghBuilder
    {
        private static readonly Dictionary<BackgroundHandlerKey, IBackgroundHandler> s_running = new Dictionary<BackgroundHandlerKey, IBackgroundHandler>();
        private static int s_lastId;

        private readonly BackgroundCommand m_command;
        private readonly object m_owner;
        private BGHandlerTypes m_handlerType;
        private OnCompletedCommand m_completed;
        private OnFailedCommand m_failed;
        private ProgressChangedEventHandler m_progress;
        private Action<object> m_terminated;
        private Func<Exception, string> m_failMessageResolver;
        private object[] m_arguments;

        protected BghBuilder(BackgroundCommand command, object owner)
        {
            m_command = command;
            m_owner = owner;
        }

        /// <summary>The view context the operation blocks while it runs (null: none).</summary>
        public ViewContext ViewContext { get; private set; }

        public static BghBuilder FromBackgroundCommand(BackgroundCommand command, object owner = null)
        {
            return new BghBuilder(command, owner);
        }

        /// <summary>A command that runs <paramref name="action"/> (no result).</summary>
        public static BghBuilder FromBackgroundCommand(Action<IBackgroundHandler> action, object owner = null)
        {
            return new BghBuilder(Command(action), owner);
        }

        /// <summary>A command whose result is what <paramref name="func"/> returns.</summary>
        public static BghBuilder FromBackgroundCommand<TResult>(Func<IBackgroundHandler, TResult> func, object owner = null)
        {
            return new BghBuilder(Command(func), owner);
        }

        public static BghBuilder FromAction(Action<IBackgroundHandler> action, object owner = null)
        {
            return new BghBuilder(Command(action), owner);
        }

        public static BghBuilder FromAction(Action action, object owner = null)
        {
            return new BghBuilder(Command(action), owner);
        }

        /// <summary>A command whose result is what <paramref name="func"/> returns.</summary>
        public static BghBuilder FromFunc<TResult>(Func<IBackgroundHandler, TResult> func, object owner = null)
        {
            return new BghBuilder(Command(func), owner);
        }

        /// <summary>A command whose result is what <paramref name="func"/> returns; the completion is told it.</summary>
        public static BghBuilder<TResult> FromFunc<TResult>(Func<TResult> func, object owner = null)
        {
            return new BghBuilder<TResult>(func, owner);
        }

        protected static BackgroundCommand Command(Action<IBackgroundHandler> action)
        {
            return (IBackgroundHandler bghandler, out object result, object[] arguments) =>
            {
                action(bghandler);
                result = null;
                return true;
            };
        }

        protected static BackgroundCommand Command(Action action)
        {
            return Command(bghandler => action());
        }

        protected static BackgroundCommand Command<TResult>(Func<IBackgroundHandler, TResult> func)
        {
            return (IBackgroundHandler bghandler, out object result, object[] arguments) =>
            {
                result = func(bghandler);
                return true;
            };
        }

        /// <summary>
        /// The command runs with the owner in the first place of its arguments and <paramref name="arguments"/> after it
        /// (the command reads them from index 1; null: the command runs with no arguments).
        /// </summary>
        protected void WithArguments(object[] arguments)
        {
            m_arguments = arguments;
        }

        public BghBuilder BGHandlerType(BGHandlerTypes handlerType)
        {
            m_handlerType = handlerType;
            return this;
        }

        public BghBuilder OnCompleted(OnCompletedCommand completed)
        {
            m_completed += completed;
            return this;
        }

        public BghBuilder OnCompleted(Action<CompleteState> completed)
        {
            return OnCompleted((sender, state) => completed(state));
        }

        public BghBuilder OnFailed(OnFailedCommand failed)
        {
            m_failed += failed;
            return this;
        }

        /// <summary>What to do when the command fails: the error.</summary>
        public BghBuilder OnFailed(Action<Exception> failed)
        {
            return OnFailed((sender, error) => failed(error));
        }

        /// <summary>
        /// What to do when the user has stopped the operation (it ends cancelled): the handler gets the
        /// owner of the operation; its answer is not acted upon (see <see cref="TerminationType"/>).
        /// </summary>
        public BghBuilder OnTerminate(Func<object, TerminationType> terminated)
        {
            m_terminated += sender => terminated(sender);
            return this;
        }

        /// <summary>
        /// What to do when the user has stopped the operation (it ends cancelled): the handler gets the
        /// owner of the operation; its answer is not acted upon.
        /// </summary>
        public BghBuilder OnTerminate(Func<object, bool> terminated)
        {
            m_terminated += sender => terminated(sender);
            return this;
        }

        /// <summary>
        /// What to do when the user has stopped the operation (it ends cancelled): the handler gets the
        /// owner of the operation and <see cref="TerminateState.Terminated"/>.
        /// </summary>
        public BghBuilder OnTerminate(OnTerminateCommand terminated)
        {
            m_terminated += sender => terminated(sender, TerminateState.Terminated);
            return this;
        }

        /// <summary>
        /// The message the user is shown when the operation fails and no failure handler is set
        /// (else the handler's own message).
        /// </summary>
        public BghBuilder FailMessageResolver(Func<Exception, string> resolver)
        {
            m_failMessageResolver = resolver;
            return this;
        }

        /// <summary>Progress of the operation: the percent, and its message as the user state.</summary>
        public BghBuilder OnProgress(ProgressChangedEventHandler progress)
        {
            m_progress += progress;
            return this;
        }

        public BghBuilder BlockingViewContext(ViewContext viewContext)
        {
            ViewContext = viewContext;
            return this;
        }

        public IBackgroundHandler Build()
        {
            return Build(new BackgroundHandlerContext { BGHandlerType = m_handlerType }, null);
        }

        /// <summary>The handler of the command, of the kind of handler <paramref name="viewContext"/> asks for (no key).</summary>
        public IBackgroundHandler Build(ViewContext viewContext)
        {
            return Build(viewContext, null);
        }

        public IBackgroundHandler Build(ViewContext viewContext, BackgroundHandlerKey key)
        {
            return Build(new BackgroundHandlerContext { BGHandlerType = viewContext == null ? m_handlerType : viewContext.BGHandlerType }, key);
        }

        /// <summary>
        /// The handler of the command. While an operation with the same <paramref name="key"/> runs,
        /// that running handler is given instead (it is not ready, so the operation is not started twice).
        /// </summary>
        public IBackgroundHandler Build(BackgroundHandlerContext context, BackgroundHandlerKey key)
        {
            lock (s_running)
            {
                IBackgroundHandler running;
                if (key != null && s_running.TryGetValue(key, out running) && running.IsBusy)
                    return running;

                OnCompletedCommand completed = (sender, state) =>
                {
                    Release(key);
                    if (state == CompleteState.Canceled && m_terminated != null)
                        m_terminated(sender);
                    // the completion is told the handler (its Result, Arguments), as the presenters read it
                    if (m_completed != null)
                        m_completed(BackgroundHandler.Completing ?? sender, state);
                };
                OnFailedCommand failed = null;
                if (m_failed != null)
                {
                    failed = (sender, error) =>
                    {
                        Release(key);
                        m_failed(BackgroundHandler.Completing ?? sender, error);
                    };
                }
                else if (m_failMessageResolver != null)
                {
                    failed = (sender, error) =>
                    {
                        Release(key);
                        Allabex.Core.Utils.ErrorHelper.ShowError(m_failMessageResolver(error), error);
                    };
                }
                var handlerType = context == null || context.BGHandlerType == BGHandlerTypes.Default ? m_handlerType : context.BGHandlerType;
                var handler = new BackgroundHandler(handlerType, m_owner, Interlocked.Increment(ref s_lastId),
                    new BackgroundHelper(new BackgroundOperation(m_command), m_arguments == null ? new object[0] : new[] { m_owner }.Concat(m_arguments).ToArray()),
                    completed, failed);
                if (m_progress != null)
                    handler.ProgressChanged += (sender, e) => m_progress(handler, new ProgressChangedEventArgs(handler.Progress, handler.Message));
                if (key != null)
                    s_running[key] = handler;
                return handler;
            }
        }

        private static void Release(BackgroundHandlerKey key)
        {
            if (key == null)
                return;
            lock (s_running)
                s_running.Remove(key);
        }
    }
}
