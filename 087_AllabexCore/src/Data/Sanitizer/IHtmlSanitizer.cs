namespace Allabex.Core.Data.Sanitizer
{
    /// <summary>
    /// Cleans text coming from the browser of markup that can run script (cross-site scripting):
    /// tags, attributes and URLs outside the allowed set are removed.
    /// </summary>
    public interface IHtmlSanitizer
    {
        /// <summary>
        /// The text with the unsafe markup removed; null stays null.
        /// </summary>
        string Sanitize(string html);
    }
}
