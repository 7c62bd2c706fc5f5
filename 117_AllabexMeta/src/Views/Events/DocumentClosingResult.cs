namespace Allabex.Meta.Views.Events
{
    /// <summary>
    /// What the handlers of a document form's closing decided.
    /// </summary>
    public enum DocumentClosingResult
    {
        /// <summary>Nothing decided: the form closes as asked.</summary>
        None,

        /// <summary>The form stays open.</summary>
        FormNotClose,

        /// <summary>The form closes and is not asked again.</summary>
        FormClose
    }
}
