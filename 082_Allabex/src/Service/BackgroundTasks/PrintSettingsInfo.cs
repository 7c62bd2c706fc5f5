/*
 * Holds the switches and settings of a background print task as plain settable properties with no
 * logic of their own. PrintTaskInfo carries it, with the task's documents, report and list, in a
 * request to the print task service.
 */
using Allabex.Core.Collections;
using Allabex.Reports.DomainObjects;

namespace Allabex.Reports.Service.BackgroundTasks
{
    /// <summary>
    /// Switches of a print task.
    /// </summary>
    public class PrintSettingsInfo
    {
        public bool IsTrace { get; set; }

        public bool IsLogging { get; set; }

        public bool IsDebugMode { get; set; }

        public bool NoLoadTemplate { get; set; }

        public bool NoUsePrintService { get; set; }

        public DocumentReportEnum.VariousDBMode VariousDbMode { get; set; }

        public PrintServiceFlags Flags { get; set; }

        public SerializableStringDictionary ReportsServiceSettings { get; set; }

        public string FeedbackReportFileName { get; set; }
    }
}
