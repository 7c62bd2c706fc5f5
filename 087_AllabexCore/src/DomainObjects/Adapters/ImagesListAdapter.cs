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
        /// The files attached to the identifier's record of its object (dbo.images_list_get, 045/sql/images_list.sql):
        /// a row per file with its link, the record's link (link_up), its path in the storage, name, size, note and
        /// order; on the data source of the caller's arguments.
        /// </summary>
        public async Task<DocumentEditOutcome> LoadOutcomeAsync(Allabex.Core.Data.CommandArguments arguments, Allabex.Core.DomainObjects.OutcomeIdentifiers.ImagesListIdentifier identifier, CancellationToken cancellationToken = default)
        {
            var dbAccess = GetDbAccess(arguments);
            var data = await dbAccess.ExecuteDataSetAsync(arguments.ConnectionSettings, null, CommandType.StoredProcedure, "dbo.images_list_get", 0, cancellationToken,
                dbAccess.CreateParameter("cObjCode", identifier.ObjectCode), dbAccess.CreateParameter("nLink", identifier.Link)).ConfigureAwait(false);
            foreach (DataTable table in data.Tables)
            foreach (DataColumn column in table.Columns)
                column.ReadOnly = false;
            return new DocumentEditOutcome { Data = data, Link = identifier.Link };
        }

        /// <summary>
        /// <see cref="GetFilePathsAsync(List{string}, CancellationToken)"/> of the links the arguments carry (a list of
        /// them, or each argument a link), on the data source of the arguments.
        /// </summary>
        public Task<StringDictionaryResult> GetFilePathsAsync(Allabex.Core.Data.CommandArguments arguments, CancellationToken cancellationToken = default)
        {
            var values = arguments.Arguments ?? new object[0];
            var links = values.Length == 1 && values[0] is IEnumerable<string> list
                ? new List<string>(list)
                : new List<string>(System.Linq.Enumerable.Select(values, v => System.Convert.ToString(v, System.Globalization.CultureInfo.InvariantCulture)));
            return new ImagesListAdapter(ContextOf(arguments)).GetFilePathsAsync(links, cancellationToken);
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
