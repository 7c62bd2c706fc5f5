using System;
using System.Collections.Generic;
using System.Data;
using Allabex.Reports.DomainObjects.ReportManager;

namespace Allabex.Reports.DomainObjects
{
    /// <summary>
    /// What a print needs: the object and report printed, the templates found for it (as a table to
    /// choose from and as the chosen list) and the arguments of the print task.
    /// </summary>
    [Serializable]
    public class PrintOutcome
    {
        public string ObjectCode { get; set; }

        /// <summary>
        /// Code of the document or list printed.
        /// </summary>
        public string Code { get; set; }

        public string TemplateName { get; set; }

        public List<Template> Templates { get; set; } = new List<Template>();

        /// <summary>
        /// Templates found for the object, one row each (LINK, CHECKED, SHABLON, ISBASE, OBJ_NAME).
        /// </summary>
        public DataSet DataTemplate { get; set; }

        public PrintTaskArguments TaskArguments { get; set; } = new PrintTaskArguments();

        public int? ReportLink { get; set; }

        public string ReportXml { get; set; }

        public bool UseReportXml { get; set; }

        /// <summary>
        /// Set when the data comes from other databases (the print's MultiDataParams), so the print
        /// does not load it from its own database as well.
        /// </summary>
        public bool NoGetDataFromBase { get; set; }

        public int? SvodReportLink { get; set; }

        public string NastrReportPath { get; set; }

        /// <summary>
        /// Attributes of the print the user chose (as the client sends them).
        /// </summary>
        public string PrintAttributes { get; set; }

        /// <summary>
        /// Whether the print is built on the application server.
        /// </summary>
        public bool UseAppServer { get; set; }

        /// <summary>
        /// Whether the incoming documents of the documents printed are printed with them.
        /// </summary>
        public bool PrintIncomeDocs { get; set; }

        /// <summary>
        /// Whether the document is printed when its data query gives no rows.
        /// </summary>
        public bool AllowPrintWithoutData { get; set; }

        /// <summary>
        /// Link of the report variant printed.
        /// </summary>
        public int? LinkVariant { get; set; }

        /// <summary>
        /// Adds a line to the protocol of the print.
        /// </summary>
        public void Protocol(string message)
        {
            TaskArguments.InputProtocol.Add(message);
        }
    }
}
