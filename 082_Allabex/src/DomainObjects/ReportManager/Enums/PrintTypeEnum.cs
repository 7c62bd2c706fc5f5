namespace Allabex.Reports.DomainObjects.ReportManager.Enums
{
    /// <summary>
    /// Kind of print a print task carries out.
    /// </summary>
    public enum PrintTypeEnum
    {
        PRINT,
        vstPrinterDoc,
        FULLREPORT,
        ListSimple,
        BigReport,
        Extract,
        Ftp,
        Kds
    }
}
