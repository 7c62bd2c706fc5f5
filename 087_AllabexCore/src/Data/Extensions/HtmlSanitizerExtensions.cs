using Allabex.Core.Data.Sanitizer;

namespace Allabex.Core.Data.Extensions
{
    /// <summary>
    /// Cleaning of single values with an <see cref="IHtmlSanitizer"/>.
    /// </summary>
    public static class HtmlSanitizerExtensions
    {
        /// <summary>
        /// The cleaned value and whether cleaning changed it; null or empty values come back
        /// unchanged.
        /// </summary>
        public static (string Value, bool IsSanitized) SanitizeString(this IHtmlSanitizer sanitizer, string value)
        {
            if (string.IsNullOrEmpty(value))
                return (value, false);

            var sanitized = sanitizer.Sanitize(value);
            return (sanitized, sanitized != value);
        }
    }
}
