namespace Allabex.Core.Multithreading
{
    /// <summary>
    /// The other names the presenters give the kinds of background handlers (each the same kind as the member it returns).
    /// </summary>
    public static class BGHandlerTypesSynonyms
    {
        extension(BGHandlerTypes)
        {
            public static BGHandlerTypes WithProgressBar => BGHandlerTypes.Progress;
            public static BGHandlerTypes Asynchronic => BGHandlerTypes.Async;
            public static BGHandlerTypes InBackgroundThread => BGHandlerTypes.Thread;
        }
    }
}
