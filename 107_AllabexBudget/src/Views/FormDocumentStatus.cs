namespace Allabex.Budget.Views
{
    /// <summary>
    /// Result of the check of a form's document before it is saved or closed.
    /// </summary>
    public enum FormDocumentStatus
    {
        /// <summary>The document is right.</summary>
        OK,
        /// <summary>The document has errors (the user has been told).</summary>
        Error,
        /// <summary>The form may close.</summary>
        Allow,
        /// <summary>The form stays open.</summary>
        DoNotClose,
        /// <summary>The document is not to be saved (the user has been told why).</summary>
        SaveFalse,
        /// <summary>The document is right and may be saved.</summary>
        Document
    }
}
