namespace Allabex.Svod.Views.UI.EOD.SavedForm
{
    /// <summary>
    /// The options of a batch export of saved reports the view gives.
    /// </summary>
    public class BatchExportSettings
    {
        /// <summary>Whether all files go to the root folder (no folders of the budget hierarchy).</summary>
        public bool IgnoreFolderStructure { get; set; }

        /// <summary>Whether the printed forms are saved as spreadsheets.</summary>
        public bool ExcelExport { get; set; }

        /// <summary>The converter the printed forms are saved with.</summary>
        public object Converter { get; set; }

        public bool AddOrganizationCodeToExportFileName { get; set; }

        public bool AddOrganizationCodeToPrintFileName { get; set; }
    }
}
