using Allabex.Core.Data;
using Allabex.Core.Utils;

namespace Allabex.Svod.Utils.Utils
{
    /// <summary>
    /// Saves (to the main log) and shows the errors of the Svod screens.
    /// </summary>
    public static class ExceptionUtils
    {
        /// <summary>
        /// Saves the error with what was being done on the data source.
        /// </summary>
        public static void SaveError(this DataSource dataSource, string action, Exception exception)
        {
            ErrorHelper.LogError(action, exception);
        }

        /// <summary>
        /// Saves the error and shows its message to the user under the caption <paramref name="action"/>.
        /// </summary>
        public static void SaveAndShowError(this DataSource dataSource, string action, Exception exception)
        {
            ErrorHelper.ShowError(action, exception);
        }

        /// <summary>
        /// Saves the error and shows its message to the user under the caption <paramref name="action"/>.
        /// </summary>
        public static void SaveAndShowError(string action, Exception exception)
        {
            ErrorHelper.ShowError(action, exception);
        }
    }
}
