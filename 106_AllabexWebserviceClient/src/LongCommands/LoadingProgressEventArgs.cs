using System;

namespace Allabex.Webservice.Client.LongCommands
{
    /// <summary>
    /// Progress of loading data: how many rows have been loaded so far.
    /// </summary>
    public class LoadingProgressEventArgs : EventArgs
    {
        public LoadingProgressEventArgs(int rowsCount)
        {
            RowsCount = rowsCount;
        }

        public int RowsCount { get; }
    }
}
