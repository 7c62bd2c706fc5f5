using Allabex.Core.ReportManager.Enumerators;

namespace Allabex.Core.DomainObjects.ReportManager
{
    /// <summary>How the user's printed reports are made and shown: the format of the file and the viewer that shows it.</summary>
    public class ViewerPrintFormat
    {
        public ReportFormatEnum Format { get; set; }

        /// <summary>The viewer that shows the printed report (as the report task's <see cref="ReportTaskParameters.Viewer"/>).</summary>
        public string Viewer { get; set; }
    }
}
