namespace Allabex.Core.MonoControls
{
    /// <summary>
    /// Default behaves the same as StartsWith.
    /// </summary>
    public enum MonoAutoSuggestFilterMode
    {
        /// <summary>
        /// Displays the first suggested text that partially matches already inserted user input.
        /// </summary>
        Default,

        /// <summary>
        /// Displays the first suggested text that partially matches already inserted user input.
        /// </summary>
        StartsWith,

        /// <summary>
        /// Displays the first suggested text that contains any sub-string that matches of the already inserted user input.
        /// </summary>
        Contains,
    }
}
