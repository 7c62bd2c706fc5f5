using System;
using Allabex.Core.Logging;

namespace Allabex.Core.Utils
{
    /// <summary>
    /// Reports errors of the application: to the log and to the user.
    /// </summary>
    public static class ErrorHelper
    {
        /// <summary>
        /// Writes the error message to the main log.
        /// </summary>
        public static void LogError(string message)
        {
            Loggers.Main.Error(message);
        }

        /// <summary>
        /// Writes the error to the main log, with what was being done when it happened.
        /// </summary>
        public static void LogError(string action, Exception exception)
        {
            Loggers.Main.Error(action, exception);
        }

        /// <summary>
        /// Writes the error to the main log and shows its message to the user.
        /// </summary>
        public static void ShowError(string action, Exception exception)
        {
            LogError(action, exception);
            ChooseBox.Show(exception.Message, action, ChooseBoxButtons.OK, ChooseIcons.Error);
        }

        /// <summary>
        /// Writes the error to the main log and shows the message to the user under the caption.
        /// </summary>
        public static void ShowAndLogError(string caption, string message, Exception exception)
        {
            LogError(message, exception);
            ChooseBox.Show(message, caption, ChooseBoxButtons.OK, ChooseIcons.Error);
        }

        /// <summary>
        /// Writes the error to the main log and shows the message to the user.
        /// </summary>
        public static void ShowAndLogError(string message, Exception exception)
        {
            ShowAndLogError(null, message, exception);
        }

        /// <summary>
        /// Shows the error message to the user.
        /// </summary>
        public static void ShowError(string message)
        {
            ChooseBox.ShowError(message, "Ошибка");
        }
    }
}
