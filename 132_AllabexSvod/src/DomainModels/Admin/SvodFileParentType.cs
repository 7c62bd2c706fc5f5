namespace Allabex.Svod.DomainModels.Admin
{
    /// <summary>
    /// What a file kept by the application belongs to.
    /// </summary>
    public enum SvodFileParentType
    {
        None,
        /// <summary>A file attached to a saved form.</summary>
        SavedForm,
        /// <summary>A file of the list of files of saved forms.</summary>
        SavedForms,
        /// <summary>A file opened for viewing.</summary>
        FileView,

        /// <summary>A file of a user of the administration.</summary>
        User
    }
}
