/*
 * Replaces each run of whitespace, including tabs and newlines, with one space, so "a\t\n b"
 * becomes "a b"; null and empty strings are returned unchanged.
 */
using System.Text.RegularExpressions;

namespace Allabex.SMU.ROI.Utils
{
    public static class StringUtils
    {
        private static readonly Regex RegexNormalizeWhiteSpace = new Regex(@"\s+", RegexOptions.Compiled | RegexOptions.IgnoreCase);

        public static string NormalizeWhiteSpace(this string s)
        {
            return string.IsNullOrEmpty(s) ? s : RegexNormalizeWhiteSpace.Replace(s, " ");
        }
    }
}
