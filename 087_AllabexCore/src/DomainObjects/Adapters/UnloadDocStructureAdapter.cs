using System;
using System.Collections.Generic;
using System.Data;
using System.Threading;
using System.Threading.Tasks;
using Allabex.Core.Data;
using Allabex.Core.DomainObjects.Abstract.Adapters;

namespace Allabex.Core.DomainObjects.Adapters
{
    /// <summary>
    /// Unloads the structure of documents (dbo.unload_doc_structure, 045/sql/doc_structure.sql): a row without a
    /// file name is the structure's text, each other row a file that goes with it, given as its text or by its
    /// path in the attachments storage.
    /// </summary>
    public class UnloadDocStructureAdapter : BaseAdapter
    {
        public UnloadDocStructureAdapter(IAdapterContext context) : base(context)
        {
        }

        /// <summary>
        /// The structure of the documents of the given links (the objects' codes), on the data source of the
        /// caller's arguments.
        /// </summary>
        public async Task<DocumentStructure> UnloadDocStructureAsync(CommandArguments arguments, IEnumerable<string> objectLinks, CancellationToken cancellationToken = default)
        {
            var dbAccess = GetDbAccess(arguments);
            var table = await dbAccess.ExecuteDataTableAsync(arguments.ConnectionSettings, null, CommandType.StoredProcedure, "dbo.unload_doc_structure", 0, cancellationToken,
                dbAccess.CreateParameter("cLinks", string.Join(",", objectLinks ?? Array.Empty<string>()))).ConfigureAwait(false);
            var structure = new DocumentStructure();
            foreach (DataRow row in table.Rows)
            {
                if (row["file_name"] is DBNull)
                {
                    structure.Data += Convert.ToString(row["file_data"]);
                    continue;
                }
                structure.AdditionalFiles.Add(new DocumentStructureFile
                {
                    FileName = Convert.ToString(row["file_name"]),
                    FileData = row["file_data"] is DBNull ? null : Convert.ToString(row["file_data"]),
                    RemoteData = !(row["remote_path"] is DBNull),
                    RemoteFilePath = row["remote_path"] is DBNull ? null : Convert.ToString(row["remote_path"])
                });
            }
            return structure;
        }
    }
}
