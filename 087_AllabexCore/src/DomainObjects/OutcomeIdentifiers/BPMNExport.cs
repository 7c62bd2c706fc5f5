namespace Allabex.Core.DomainObjects.OutcomeIdentifiers
{
    /// <summary>
    /// What is exported or imported with routes of business processes, and the file formats.
    /// </summary>
    public enum BPMNExport
    {
        /// <summary>Routes as XML of their tables.</summary>
        xml = 0,

        /// <summary>Routes in the XPDL format of process definitions.</summary>
        xpdl = 1,

        /// <summary>Dictionaries of the business processes.</summary>
        dictionary = 2,

        /// <summary>Routes of the powerBPMN editor.</summary>
        powerBPMN = 3,

        XML = xml,

        XPDL = xpdl,

        ExportXML = 10,

        ImportXML = 11,

        ExportXPDL = 12,

        ImportXPDL = 13,

        ExportDict = 14,

        ImportDict = 15,

        ExportRouter = 16,

        ImportRouter = 17
    }
}
