namespace Aspose.Words
{
    /// <summary>
    /// Provides access to methods that control the progress of loading and saving operations and document rendering.
    /// </summary>
    public interface IWarningCallback
    {
        /// <summary>
        /// Receives notification about loading/saving problems.
        /// </summary>
        void Warning(WarningInfo info);
    }
}
