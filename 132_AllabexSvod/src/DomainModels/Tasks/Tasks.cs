using Allabex.Core.Utils;

namespace Allabex.Svod.DomainModels.Tasks
{
    /// <summary>
    /// Common steps of the tasks of the consolidation application.
    /// </summary>
    public static class Tasks
    {
        /// <summary>
        /// Saves the error to the log and shows it to the user under <paramref name="message"/>.
        /// </summary>
        public static void SaveAndShowSvodError(string message, Exception exception)
        {
            ErrorHelper.ShowError(message, exception);
        }
    }
}
