namespace Allabex.Core.Multithreading
{
    /// <summary>
    /// Builds a background handler for a command that runs in the view context of the presenter that
    /// starts it (the presenter's BeginBackgroundCommand gives the context when it builds the handler).
    /// </summary>
    public class BackgroundHandlerInViewContextBuilder : BghBuilder
    {
        public BackgroundHandlerInViewContextBuilder(BackgroundCommand command)
            : base(command, null)
        {
        }

        /// <summary>
        /// The command runs with <paramref name="arguments"/>.
        /// </summary>
        public BackgroundHandlerInViewContextBuilder(BackgroundCommand command, params object[] arguments)
            : base(WithArguments(command, arguments), null)
        {
        }

        private static BackgroundCommand WithArguments(BackgroundCommand command, object[] arguments)
        {
            return (IBackgroundHandler bghandler, out object result, object[] ignored) => command(bghandler, out result, arguments);
        }
    }
}
