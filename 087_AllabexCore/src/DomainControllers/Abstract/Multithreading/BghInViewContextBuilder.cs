using System;
using Allabex.Core.Multithreading;

namespace Allabex.Core.DomainControllers.Abstract.Multithreading
{
    /// <summary>
    /// Builds a background handler for a command that runs in the view context of the presenter
    /// that starts it (the presenter's BeginBackgroundCommand).
    /// </summary>
    public class BghInViewContextBuilder : BghBuilder
    {
        protected BghInViewContextBuilder(BackgroundCommand command)
            : base(command, null)
        {
        }

        public static BghInViewContextBuilder FromBackgroundCommand(BackgroundCommand command)
        {
            return new BghInViewContextBuilder(command);
        }

        /// <summary>
        /// A command run with <paramref name="arguments"/>; they follow the owner's place in the handler's arguments, so the
        /// command reads them from index 1.
        /// </summary>
        public static BghInViewContextBuilder FromBackgroundCommand(BackgroundCommand command, params object[] arguments)
        {
            var builder = new BghInViewContextBuilder(command);
            builder.WithArguments(arguments);
            return builder;
        }

        public static BghInViewContextBuilder FromAction(Action<IBackgroundHandler> action)
        {
            return new BghInViewContextBuilder(Command(action));
        }

        /// <summary>A command that runs <paramref name="action"/> (no result).</summary>
        public static BghInViewContextBuilder FromBackgroundCommand(Action<IBackgroundHandler> action)
        {
            return new BghInViewContextBuilder(Command(action));
        }

        /// <summary>A command whose result is what <paramref name="func"/> returns.</summary>
        public static BghInViewContextBuilder FromBackgroundCommand<TResult>(Func<IBackgroundHandler, TResult> func)
        {
            return new BghInViewContextBuilder(Command(func));
        }

        public new BghInViewContextBuilder OnCompleted(OnCompletedCommand completed)
        {
            base.OnCompleted(completed);
            return this;
        }

        public new BghInViewContextBuilder OnCompleted(Action<CompleteState> completed)
        {
            base.OnCompleted(completed);
            return this;
        }

        public new BghInViewContextBuilder OnFailed(OnFailedCommand failed)
        {
            base.OnFailed(failed);
            return this;
        }

        public new BghInViewContextBuilder OnTerminate(Func<object, TerminationType> terminated)
        {
            base.OnTerminate(terminated);
            return this;
        }

        public new BghInViewContextBuilder OnTerminate(Func<object, bool> terminated)
        {
            base.OnTerminate(terminated);
            return this;
        }

        public new BghInViewContextBuilder OnTerminate(OnTerminateCommand terminated)
        {
            base.OnTerminate(terminated);
            return this;
        }

        public new BghInViewContextBuilder FailMessageResolver(Func<Exception, string> resolver)
        {
            base.FailMessageResolver(resolver);
            return this;
        }

        public new BghInViewContextBuilder OnProgress(System.ComponentModel.ProgressChangedEventHandler progress)
        {
            base.OnProgress(progress);
            return this;
        }

        public static BghInViewContextBuilder FromAction(Action action)
        {
            return new BghInViewContextBuilder(Command(action));
        }
    }
}
