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

        public BackgroundOperation Operation { get; private set; }

        public object[] Arguments { get; private set; }
    }
}
