namespace Allabex.Core.Multithreading
{
    /// <summary>
    /// Progress of a long operation as told to the user.
    /// </summary>
    public class ProgressInfo
    {
        public ProgressInfo()
        {
        }

        public ProgressInfo(string text)
        {
            Text = text;
        }

        /// <summary>
        /// Text of the current step.
        /// </summary>
        public string Text { get; set; }

        /// <summary>
        /// Percent done; null when the operation cannot tell.
        /// </summary>
        public int? Percent { get; set; }
    }
}
