namespace Allabex.Core.Multithreading
{
    /// <summary>
    /// Where a background operation runs: the kind of handler that shows it.
    /// </summary>
    public class BackgroundHandlerContext
    {
        public BackgroundHandlerContext()
        {
        }

        public BackgroundHandlerContext(BGHandlerTypes bgHandlerType)
        {
            BGHandlerType = bgHandlerType;
        }

        public BGHandlerTypes BGHandlerType { get; set; }
    }
}
