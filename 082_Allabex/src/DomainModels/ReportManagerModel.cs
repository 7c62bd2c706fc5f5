using System.IO;
using System.Threading;
using System.Threading.Tasks;
using Allabex.Core.DomainModels.Abstract;
using Allabex.Core.DomainObjects;
using Allabex.Reports.DomainObjects.ReportManager;

namespace Allabex.Reports.DomainModels
{
    /// <summary>
    /// The report manager of the user: the files printed with the documents.
    /// </summary>
    public class ReportManagerModel : BaseModel
    {
        public ReportManagerModel(BaseModelDeps baseModelDeps) : base(baseModelDeps)
        {
        }

        /// <summary>
        /// Copies a file the server keeps (an attachment of a document) into the folder, under the
        /// given name or its own. Gives the path of the copy; an empty string when the file is still
        /// being written (it cannot be opened for reading alone); null when it is not found.
        /// </summary>
        public async Task<string> DownloadFileAsync(string path, string folder, string fileName, CancellationToken cancellationToken)
        {
            if (string.IsNullOrEmpty(path) || !File.Exists(path))
                return null;

            var target = Path.Combine(folder, string.IsNullOrEmpty(fileName) ? Path.GetFileName(path) : fileName);
            try
            {
                using (var source = new FileStream(path, FileMode.Open, FileAccess.Read, FileShare.Read))
                using (var copy = File.Create(target))
                    await source.CopyToAsync(copy, 81920, cancellationToken).ConfigureAwait(false);
            }
            catch (IOException)
            {
                return string.Empty;
            }
            return target;
        }

        /// <summary>
        /// The arguments of saving a print's result with its document: the document, object and variant
        /// it was made for and its notes (joined by lines). The file is set by the caller. The error is
        /// null (nothing is missing).
        /// </summary>
        public static PrimaryServiceReportArguments FillPrimaryServiceReportArguments(PrintResultData resultData, out string error)
        {
            error = null;
            var input = resultData.InputParams ?? new ReportTaskParameters();
            return new PrimaryServiceReportArguments
            {
                DocumentCode = input.DocumentCode,
                DocumentLink = input.DocumentLink,
                DocumentName = input.RealDocumentName ?? input.DocumentName,
                ObjectCode = input.ObjectCode,
                VariantLink = input.VariantLink,
                VariantName = input.VariantName,
                NoteDate = input.DateInfo,
                Note = resultData.OutputParams?.Notes == null ? null : string.Join("\n", resultData.OutputParams.Notes)
            };
        }
    }
}
