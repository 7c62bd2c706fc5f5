/*
 * Two process-wide pending-message counters shared by the worker threads: the statistics worker
 * sets them from the queue sizes, and the status and response workers take one off per handled
 * message.
 */
using System.Threading;


namespace Allabex.Smev.Sync.Service.Workers.Smev3Old.Sync
{
    public static class Smev3OldSync
    {
        #region Private Fields
        private static long _responsesInQueueCount;
        private static long _statusesInQueueCount;
        #endregion

        #region Public Properties

        /// <summary>
        /// Interlocked keeps the 64-bit reads, writes and decrements atomic, including on 32-bit
        /// processes where a plain long access can tear.
        /// </summary>
        public static long ResponsesInQueueCount
        {
            get => Interlocked.Read(ref _responsesInQueueCount);
            set => Interlocked.Exchange(ref _responsesInQueueCount, value);
        }
        public static void ResponsesInQueueCountDecrement() => Interlocked.Decrement(ref _responsesInQueueCount);

        public static long StatusesInQueueCount
        {
            get => Interlocked.Read(ref _statusesInQueueCount);
            set => Interlocked.Exchange(ref _statusesInQueueCount, value);
        }
        public static void StatusesInQueueCountDecrement() => Interlocked.Decrement(ref _statusesInQueueCount);
        #endregion
    }
}
