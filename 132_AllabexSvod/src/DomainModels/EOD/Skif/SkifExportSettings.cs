namespace Allabex.Svod.DomainModels.EOD.Skif
{
    /// <summary>
    /// What the export of reports from the Skif BP database is set up by: the server and database of
    /// Skif BP and the folder the exported reports are written to.
    /// </summary>
    public class SkifExportSettings
    {
        /// <summary>Server of the Skif BP database.</summary>
        public string ServerName { get; set; }

        /// <summary>Name of the Skif BP database.</summary>
        public string DataBaseName { get; set; }

        /// <summary>Folder the exported reports are written to.</summary>
        public string SaveCatalog { get; set; }
    }
}
