using System;
using System.Collections.Generic;

namespace Allabex.Reports.DomainObjects.ReportManager
{
    /// <summary>
    /// Result of a finished print task as the web client gets it; the result files are replaced by the
    /// names of the local copies once they are fetched.
    /// </summary>
    public class PrintResultDto
    {
        public PrintResultDto()
        {
        }

        public PrintResultDto(PrintResultData printResultData)
        {
            TaskId = printResultData.TaskId;
            Title = printResultData.Title;
            Status = printResultData.Status;
            Message = printResultData.Message;
            ResultFiles = printResultData.ResultFiles != null ? new List<string>(printResultData.ResultFiles) : new List<string>();
        }

        public Guid TaskId { get; set; }

        public string Title { get; set; }

        public string Status { get; set; }

        public string Message { get; set; }

        public List<string> ResultFiles { get; set; }
    }
}
