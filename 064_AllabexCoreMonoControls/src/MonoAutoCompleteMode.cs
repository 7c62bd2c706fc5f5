namespace Allabex.Core.MonoControls
{
    /// <summary>
    /// Sets the auto complete mode of the combo box where text chosen in the dropdown text field may de displayed as auto-completed.
    /// </summary>
    public enum MonoAutoCompleteMode
    {
        /// <summary>
        /// Defaults to Suggest
        /// </summary>
        Default,

        /// <summary>
        /// Turned off.
        /// </summary>
        None,

        /// <summary>
        /// Displays the first match as suggestion (the remainder of the text is selected). If no match is available, the editor will display the text to the left of the cursor.
        /// </summary>
        Suggest,

        /// <summary>
        /// Displays the first match as suggestion (the remainder of the text is selected). If no match is available, the editor will not change the text within the text-box.
        /// </summary>
        Append,

        /// <summary>
        /// Combination of Suggest plus Append.
        /// </summary>
        SuggestAppend,
        ReplaceSelection,
    }
}
