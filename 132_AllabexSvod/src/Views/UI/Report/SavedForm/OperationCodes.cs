namespace Allabex.Svod.Views.UI.Report.SavedForm
{
    /// <summary>
    /// The codes of the background operations the settings screens of the batch import and export of reports ask for.
    /// </summary>
    public static class OperationCodes
    {
        /// <summary>Load the dictionary of the statuses of saved reports.</summary>
        public const string LOAD_STATUSES = "LOAD_STATUSES";
    }
}
