namespace Allabex.Svod.DomainObjects.ModelIdentifiers.EOD
{
    /// <summary>
    /// What an export of the consolidated reports does: the scheduled exports to the outside
    /// systems (Export*), the exports chosen in a list of reports (To*), the send to the 86N
    /// register and to the financial management queue, and the preparation of the reports' PDF
    /// files (all current, old or new ones).
    /// </summary>
    public enum MskExportMode
    {
        ExportToAM,
        ExportToAMMOD,
        ExportToBARS,
        ExportToBI,
        ExportToDEPR,
        ExportToGKU,
        ExportToKGH,
        ExportToKSP,
        ExportToKSPOGV,
        ExportToMMTS,
        ExportToOSM,
        ExportToUBP,
        ExportAnalyticReportToBI,
        ExportAudit,
        ExportFMPrognoz,
        ExportUploadStatusToBI,
        ExportAllCurPDF,
        ExportAllOldPDF,
        ExportAllNewPDF,
        SendMQFM,
        Send86N,
        ToAM,
        ToAMMod,
        ToBARS,
        ToBI,
        ToDEPR,
        ToFM,
        ToGKU,
        ToKGH,
        ToKSP,
        ToMskEA,
        ToUBP
    }
}
