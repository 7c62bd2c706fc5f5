/*
 * Wraps stored-procedure calls for primary file records: saving a file path, fetching file links
 * for a set of object links, listing a document's files and setting a file's system flag.
 * SaveFilePathAsync and GetPrimaryFilesLinksAsync open their own connection and dispose it in a
 * finally block, while the other two methods pass null to the base helpers instead of a
 * connection. GetPrimaryFilesLinksAsync stages the given link ids under a new Guid, runs the query
 * with that Guid and removes the staged rows on the same connection.
 */
using System.Data;
using System.Data.Common;
using Allabex.Core.DomainObjects.Abstract.Adapters;
using Allabex.Core.DomainObjects.Adapters;
using Allabex.Core.DomainObjects.DataHelpers;

namespace Allabex.WebNext.GZ.Models.Adapters;

public class GzPrimaryFilesAdapter : BaseDataAdapter
{
    public GzPrimaryFilesAdapter(IAdapterContext context) : base(context)
    {
    }
  
    /// <summary>
    /// nLink and templateLink are nullable and are passed through as given, and fileSize is sent as
    /// nSize.
    /// </summary>
    public async Task SaveFilePathAsync(int? nLink, string cPath, string fileName, string cFileCode, int? templateLink, string cObjCode, int fileSize, CancellationToken cancellationToken = default)
    {
        var connection = await GetOpenConnectionAsync(cancellationToken);

        try
        {
            DbParameter[] parameters =
            {
                Param("nLink", nLink),
                Param("cPath", cPath),
                Param("cFileName", fileName),
                Param("cFileCode", cFileCode),
                Param("cObjCode", cObjCode),
                Param("templateLink", templateLink),
                Param("nSize", fileSize)
            };

            await ExecuteNonQueryAsync(connection, CommandType.StoredProcedure, "GZW_SAVE_FILE_PATH",
                cancellationToken, parameters);
        }
        finally
        {
            if (connection != null)
            {
                await connection.DisposeAsync();
            }
        }
    }

    public async Task<DataSet> GetPrimaryFilesLinksAsync(string cObjCode, string fileTypes, List<int> links, CancellationToken token = default)
    {
        var connection = await GetOpenConnectionAsync(token);

        try
        {
            // The same Guid parameter object is used to insert the staged links, to run the
            // procedure and to delete the rows afterwards.
            var pRid = Param("rid", Guid.NewGuid());

            // With an empty list nothing is staged or deleted, but the procedure still runs with
            // the new Guid, and a null list throws here.
            if (links.Count > 0)
            {
                await InsertSysLinksAsync(connection, pRid, links, token);
            }

            DataSet outcome;

            try
            {
                var dbParameters = new List<DbParameter>
                {
                    Param("cObjCode", cObjCode),
                    Param("cFileTypes", fileTypes),
                    pRid
                };

                outcome = await ExecuteDataSetAsync(connection, CommandType.StoredProcedure,
                    "dbo.wt_get_file_links_for_sign",
                    1, token, dbParameters.ToArray());
            }
            finally
            {
                // The staged rows are deleted even when the query throws, and this happens before
                // the outer finally disposes the connection.
                if (links.Count > 0)
                {
                    await DeleteSysLinksAsync(connection, pRid, token);
                }
            }

            return outcome;
        }
        finally
        {
            if (connection != null)
            {
                await connection.DisposeAsync();
            }
        }
    }
    
    public async Task<List<DataRow>> GetFilesListAsync(int docLink, string docCode, CancellationToken cancellationToken = default)
    {
        DbParameter[] parameters =
        {
            Param("cObjCode", docCode),
            Param("nLinkDoc", docLink)
        };

        var ds = await ExecuteDataSetAsync(null, CommandType.StoredProcedure, "dbo.gzw_get_files_list", 1,
            cancellationToken,
            parameters);
        
        // A result with no tables yields an empty list rather than an exception.
        if (ds.Tables.Count == 0)
        {
            return [];
        }

        var dt = ds.Tables[0];
        
        // Only rows of the first table are returned, and any further tables are ignored.
        return dt.AsEnumerable().ToList();
    }
    
    public async Task SetSystemFileFlagAsync(int nLink, bool isSystem, CancellationToken cancellationToken = default)
    {
        // isSystem maps to 1 for true and 0 for false.
        DbParameter[] parameters =
        {
            Param("nLink", nLink),
            Param("nIsSystem", isSystem ? 1 : 0)
        };

        await ExecuteNonQueryAsync(null, CommandType.StoredProcedure, "dbo.GZW_SAVE_FILE_SYSTEM_FLAG", cancellationToken,
            parameters);
    }
    
}
