namespace Allabex.Json.Utils.Extensions
{
    /// <summary>
    /// String checks called as extensions.
    /// </summary>
    public static class StringExtensions
    {
        /// <summary>
        /// True when the string is null or empty (as string.IsNullOrEmpty).
        /// </summary>
        public static bool IsNullOrEmpty(this string value)
        {
            return string.IsNullOrEmpty(value);
        }
    }
}
