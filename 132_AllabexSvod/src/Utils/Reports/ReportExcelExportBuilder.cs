using System.Xml;
using Allabex.Core.Multithreading;

namespace Allabex.Svod.Utils.Reports
{
    /// <summary>
    /// Writes the commands of the spreadsheet client (opening reports in it) into its document of commands.
    /// </summary>
    public class ReportExcelExportBuilder
    {
        /// <summary>
        /// Appends the command that opens the reports to <paramref name="context"/> and hands it to the client. The client's
        /// commands are shown in no part, so this refuses.
        /// </summary>
        public void AppendOpenCommand(IBackgroundHandler bgHandler, XmlDocument context)
        {
            throw new System.NotSupportedException("The commands of the spreadsheet client (opening reports in it) are shown in no part.");
        }
    }
}
