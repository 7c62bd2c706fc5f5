namespace Allabex.Svod.DomainModels.EOD
{
    /// <summary>
    /// The kinds of the mail log the report exports write (the mode of the log's record; the exports'
    /// journals are 1 GKU, 2 KSP, 4 AM, the message queue's protocols <see cref="LogMode.MQRead"/>).
    /// </summary>
    public enum LogType : short
    {
        /// <summary>The reports of a form sent by mail in a format.</summary>
        EmailExportFormId = 16
    }
}
