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

        /// <summary>
        /// The text of <paramref name="exception"/> meant for the user (<paramref name="show"/>: it has one): the first line
        /// after the mark #MSG# of a link of its chain (the mark the data base's logic errors carry), else the message of an
        /// informative exception (a soft one, or one opened by the word of its kind); otherwise its own message.
        /// </summary>
        public static void GetUserExceptionText(Exception exception, out string text, out bool show)
        {
            for (var inner = exception; inner != null; inner = inner.InnerException)
            {
                var index = inner.Message.IndexOf(USER_TEXT_MARK, StringComparison.Ordinal);
                if (index == -1)
                    continue;
                text = inner.Message.Substring(index + USER_TEXT_MARK.Length);
                var endOfLine = text.IndexOf('\n');
                if (endOfLine != -1)
                    text = text.Substring(0, endOfLine);
                text = text.Trim();
                show = true;
                return;
            }
            var type = Allabex.Core.Exceptions.ExceptionType.Error;
            string message = null;
            show = Allabex.Core.Exceptions.ExceptionUtils.IsInformativeException(exception, ref type, ref message);
            text = show ? message : exception.Message;
        }

        /// <summary>The mark of the text of an error meant for the user.</summary>
        private const string USER_TEXT_MARK = "#MSG#";
    }
}
