using System;
using System.Collections.Generic;

namespace Allabex.Reports.DomainObjects.ReportManager
{
    /// <summary>
    /// Built reports saved to the document storage, grouped by signing; IsSign tells they are to be
    /// signed.
    /// </summary>
    [Serializable]
    public class BatchPrimaryServiceReport
    {
        public bool? IsSign { get; set; }

        public List<BatchPrimaryServiceReportItem> List { get; set; } = new List<BatchPrimaryServiceReportItem>();

        /// <summary>
        /// The data source the files are saved to.
        /// </summary>
        [NonSerialized]
        private Allabex.Core.Data.DataSource m_dataSource;

        public Allabex.Core.Data.DataSource DataSource
        {
            get { return m_dataSource; }
            set { m_dataSource = value; }
        }

        /// <summary>
        /// The object the files are saved under; the documents' own when empty.
        /// </summary>
        public string SaveObjectCode { get; set; }

        public bool ShowComment { get; set; }

        public bool IsBatchExport { get; set; }

        /// <summary>
        /// The state of a save left running in the background; null when the save is done.
        /// </summary>
        public string TaskState { get; set; }

        /// <summary>
        /// The protocol of the save ("@error" marks where its errors go).
        /// </summary>
        public Allabex.Core.DomainObjects.HtmlResult Protocol { get; set; }

        public System.Text.StringBuilder Error { get; set; }
    }
}
