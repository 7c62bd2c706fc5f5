namespace Allabex.Core.Multithreading
{
    /// <summary>
    /// What a loader of a list's outcome reports as the user state of its progress: the text the
    /// list shows while it loads.
    /// </summary>
    /// <typeparam name="TOutcome">The outcome the loader fills.</typeparam>
    public class DataLoaderProgressState<TOutcome>
    {
        public string Message { get; set; }
    }
}
