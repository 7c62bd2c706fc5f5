namespace Allabex.Reports.Core.BackgroundTasks
{
    /// <summary>
    /// Asks the print task service for the print templates of an object.
    /// </summary>
    public class GetPrintTemplatesRequest
    {
        /// <summary>
        /// Code of the object (document or report) whose templates are listed.
        /// </summary>
        public string ObjectCode { get; set; }
    }
}
