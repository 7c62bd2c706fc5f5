using System.Collections.Generic;
using System.Data;
using System.Threading;
using System.Threading.Tasks;
using Allabex.Core.DomainObjects.Abstract.Adapters;
using Allabex.Core.DomainObjects.Results;

namespace Allabex.Core.DomainObjects.Adapters
{
    /// <summary>
    /// The attached files (images) of documents: where in the file storage each file lies, by the
    /// file's link (procedure dbo.images_get_file_paths, sql/images.sql).
    /// </summary>
    public class ImagesListAdapter : BaseAdapter
    {
        public ImagesListAdapter(IAdapterContext context) : base(context)
        {
        }

        /// <summary>
        /// The storage paths of the files with the given links, by link; links without a file are left
        /// out.
        /// </summary>
        public async Task<StringDictionaryResult> GetFilePathsAsync(List<string> links, CancellationToken cancellationToken = default)
        {
            var table = await ExecuteDataTableAsync(CommandType.StoredProcedure, "dbo.images_get_file_paths", 0, cancellationToken,
                Param("cLinks", string.Join(",", links))).ConfigureAwait(false);
            var paths = new Dictionary<string, string>();
            foreach (DataRow row in table.Rows)
                paths[row["link"].ToString()] = row["file_path"].ToString();
            return new StringDictionaryResult(paths);
        }
    }
}
