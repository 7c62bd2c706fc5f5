namespace Allabex.Core.Multithreading
{
    /// <summary>
    /// A background operation together with the arguments it is run with.
    /// </summary>
    public class BackgroundHelper
    {
        public BackgroundHelper(BackgroundOperation operation, params object[] arguments)
        {
            Operation = operation;
            Arguments = arguments;
        }

        /// <summary>
        /// A helper running the background command (a <see cref="BackgroundCommand"/>) with the
        /// arguments; typed as Delegate so that a method or lambda given directly still makes a
        /// <see cref="BackgroundOperation"/>.
        /// </summary>
        public BackgroundHelper(System.Delegate command, params object[] arguments)
            : this(new BackgroundOperation((BackgroundCommand)command), arguments)
        {
        }

        public BackgroundOperation Operation { get; private set; }

        public object[] Arguments { get; private set; }
    }
}
