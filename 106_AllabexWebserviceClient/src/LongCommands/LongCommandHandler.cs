using System;

namespace Allabex.Webservice.Client.LongCommands
{
    /// <summary>
    /// Handler of a command that takes long: it reports its progress to whoever listens.
    /// </summary>
    public abstract class LongCommandHandler
    {
        /// <summary>
        /// Progress of the command.
        /// </summary>
        public event EventHandler<LoadingProgressEventArgs> Progress;

        protected void OnProgress(int rowsCount)
        {
            Progress?.Invoke(this, new LoadingProgressEventArgs(rowsCount));
        }
    }
}
