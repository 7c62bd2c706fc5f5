namespace Aspose.Words
{
    /// <summary>
    /// Provides access to methods for working with hyphens.
    /// </summary>
    public interface IHyphenationCallback
    {
        /// <summary>
        /// Requests additional hyphenation dictionary for the specified language.
        /// </summary>
        [AbstractMarker(true)]
        void RequestDictionary(string language);
    }
}
