namespace Allabex.Core.Multithreading
{
    /// <summary>
    /// Starting a handler's operation without a message of its own.
    /// </summary>
    public static class BackgroundHandlerExtensions
    {
        /// <summary>Starts the operation; the host shows its own waiting text.</summary>
        public static System.IAsyncResult ExecuteOperation(this IBackgroundHandler handler)
        {
            return handler.ExecuteOperation(null);
        }
    }
}
