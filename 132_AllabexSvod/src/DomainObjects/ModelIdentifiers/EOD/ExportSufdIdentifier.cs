namespace Allabex.Svod.DomainObjects.ModelIdentifiers.EOD
{
    /// <summary>
    /// The export of a document (<see cref="Link"/>) to the files of SUFD (the treasury's document system).
    /// </summary>
    public class ExportSufdIdentifier : BaseSvodExportIdentifier
    {
        /// <summary>The link of the document exported.</summary>
        public int Link { get; set; }
    }
}
