namespace Allabex.Archiver
{
    /// <summary>
    /// Progress of an archiving operation, in percent of the entries written.
    /// </summary>
    public class ProgressEventArgs : EventArgs
    {
        public ProgressEventArgs(int progress)
        {
            Progress = progress;
        }

        public int Progress { get; }
    }
}
