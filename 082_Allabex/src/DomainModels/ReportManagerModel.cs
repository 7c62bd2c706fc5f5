using System.IO;
using System.Threading;
using System.Threading.Tasks;
using Allabex.Core.DomainModels.Abstract;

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
    }
}
