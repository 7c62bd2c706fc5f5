namespace Aspose.Words
{
    #region ProtectionType

    /// <summary>
    /// Specifies the type of protection to enforce.
    /// </summary>
    public enum ProtectionType
    {
        /// <summary>
        /// Restricts the types of additions that can be made to the active document. Only comments can be inserted.
        /// </summary>
        AllowOnlyComments = 1,
        /// <summary>
        /// Restricts the types of additions that can be made to the active document. Only data can be entered into form fields.
        /// </summary>
        AllowOnlyFormFields = 2,
        /// <summary>
        /// Restricts the types of additions that can be made to the active document. Only revisions can be entered.
        /// This value can not be used to apply document protection. Use this value to detect revisions protection.
        /// </summary>
        AllowOnlyRevisions = 0,
        /// <summary>
        /// Restricts the types of additions that can be made to the active document. No changes are permitted.
        /// </summary>
        ReadOnly = 3,
        /// <summary>
        /// Removes protection from the document.
        /// </summary>
        NoProtection = -1
    }

    #endregion
}
