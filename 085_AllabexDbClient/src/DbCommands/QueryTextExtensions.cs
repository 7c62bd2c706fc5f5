using System.Text.RegularExpressions;

namespace Allabex.DbClient.DbCommands
{
    /// <summary>
    /// Texts of the commands as the SQL trace lists them.
    /// </summary>
    public static class QueryTextExtensions
    {
        private const int SUMMARY_LENGTH = 100;

        /// <summary>
        /// The command's text on one line (its runs of white space one space each), cut to 100 characters with "..."
        /// after a longer one.
        /// </summary>
        public static string GetQuerySummary(this string commandText)
        {
            var text = Regex.Replace(commandText ?? string.Empty, @"\s+", " ").Trim();
            return text.Length <= SUMMARY_LENGTH ? text : text.Substring(0, SUMMARY_LENGTH) + "...";
        }
    }
}
