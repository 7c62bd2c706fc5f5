using System.Threading;
using System.Threading.Tasks;

namespace Allabex.Core.DomainObjects.Report
{
    /// <summary>
    /// Converts a spreadsheet or a text document to PDF (the preview of an attached file), giving the
    /// path of the PDF file.
    /// </summary>
    public interface IReportConverter
    {
        Task<string> ConvertExcelToPdfAsync(string fileName, string pdfFileName, bool overwrite, CancellationToken cancellationToken = default);

        Task<string> ConvertWordToPdfAsync(string fileName, string pdfFileName, bool overwrite, CancellationToken cancellationToken = default);
    }
}
