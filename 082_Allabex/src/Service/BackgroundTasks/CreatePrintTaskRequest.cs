using System.Collections.Generic;
using System.Data;
using Allabex.Reports.DomainObjects.ReportManager;
using Allabex.Reports.DomainObjects.ReportManager.Enums;

namespace Allabex.Reports.Service.BackgroundTasks
{
    /// <summary>
    /// Asks the print task service to build and print a document in the background.
    /// </summary>
    public class CreatePrintTaskRequest
    {
        public string ObjectCode { get; set; }

        public string TemplateName { get; set; }

        public List<Template> Templates { get; set; }

        public DataSet DataTemplate { get; set; }

        public PrintTypeEnum PrintTargetType { get; set; }

        public PrintTaskInfo PrintTaskInfo { get; set; }
    }
}
