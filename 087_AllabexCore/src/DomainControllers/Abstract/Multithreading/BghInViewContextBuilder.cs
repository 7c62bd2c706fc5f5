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

        public static BghInViewContextBuilder FromAction(Action<IBackgroundHandler> action)
        {
            return new BghInViewContextBuilder(Command(action));
        }

        public static BghInViewContextBuilder FromAction(Action action)
        {
            return new BghInViewContextBuilder(Command(action));
        }
    }
}
