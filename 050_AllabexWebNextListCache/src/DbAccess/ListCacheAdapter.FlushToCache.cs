/*
 * Merges freshly built list-cache data into the shared global cache tables in PostgreSQL. It reads
 * the schemas of the new records and links tables and creates the global links table and
 * key-column indexes if missing. Under an advisory lock it copies column descriptions into the
 * global description table, reading back the highest new link id and a column-id result in the
 * same batch. These feed SaveToCacheAsync, which runs either directly or, when concurrent is set,
 * while a second connection's transaction holds a session-mode advisory lock.
 */
using System;
using System.Linq;
using System.Text;
using System.Text.Json;
using System.Threading.Tasks;
using System.Collections.Generic;
using System.Collections.Concurrent;
using System.Data;
using System.Data.Common;
using System.Threading;

using Newtonsoft.Json.Linq;
using CancellationToken = System.Threading.CancellationToken;
using Allabex.DbClient;
using Allabex.DbClient.DataSchema;
using Allabex.DbClient.Interfaces;
using Allabex.Core.Data;
using Allabex.Core.Data.Pg;
using Allabex.Core.Performance;
using Allabex.Core.DomainObjects;
using Allabex.Core.DomainObjects.Adapters;
using Allabex.Core.DomainObjects.Caching;
using Allabex.Core.DomainObjects.Results;

namespace Allabex.WebNext.ListCache.DbAccess
{
   public partial class ListCacheAdapter : BaseAdapter, ICacheAdapter
   {
      public async Task<EmptyResult> FlushToCacheAsync(
         CommandArguments arguments,
         CacheTables cacheTables,
         CacheInfo cacheInfo,
         DocumentListAdjuster dataAdjuster,
         bool concurrent,
         CancellationToken cancellationToken)
      {
         using DebugPerformanceCounter counter = new(false, true, "#######  ListCacheAdapter. FlushToCacheAsync");
         Allabex.DbClient.DbAccess db = GetDbAccess(arguments);
         await using var threadConnection = await db.GetOpenConnectionAsync(arguments, cancellationToken).ConfigureAwait(false);

         TableSchema dscTableSchema = await GetTableSchemaAsync(arguments, threadConnection, null, cacheTables.RecordsNewTableName, cancellationToken).ConfigureAwait(false);
         // Every column of the new records table except the id column, lowercased and
         // double-quoted for SQL, for SaveToCacheAsync.
         List<string> dscColumns = dscTableSchema.Columns.Keys.Where(col => !col.Equals(COLUMN_ID, StringComparison.OrdinalIgnoreCase)).Select(col => $"\"{col.ToLower()}\"").ToList();
         StringBuilder globalDdlBuilder = new();

         TableSchema globalTableSchema = await GetTableSchemaAsync(arguments, threadConnection, null, cacheTables.LinksTableName, cancellationToken).ConfigureAwait(false);
         List<string> globalColumns = globalTableSchema.Columns.Keys.Where(col => !col.Equals(COLUMN_ID, StringComparison.OrdinalIgnoreCase)).Select(col => $"\"{col.ToLower()}\"").ToList();

         // The id column is excluded from globalColumns but must appear in the create-table
         // declaration, so it is added as an int when the links schema lacks it.
         if (!globalTableSchema.Contains(COLUMN_ID))
            globalTableSchema.Columns.Add(COLUMN_ID, new ColumnSchema(new DataColumn(COLUMN_ID, typeof(int)), COLUMN_ID));

         var globalColumnsInfo = globalTableSchema.GetColumnsDeclarationPg(cacheTables.OriginDataSourceType, true, true);
         // The global links table mirrors the new links table's columns plus an extra jsonb column
         // named columns; if not exists leaves an existing table untouched.
         globalDdlBuilder.AppendLine($"\ncreate table if not exists {cacheTables.GlobalLinksTableName} ({string.Join(", ", globalColumnsInfo.Values.ToArray())}, columns jsonb);");

         if (dataAdjuster.KeyColumns != null && dataAdjuster.KeyColumns.Length > 0)
         {
            foreach (var col in dataAdjuster.KeyColumns)
            {
               // Only key columns present in the links schema get an index; dots are replaced so
               // the index name is one identifier, e.g. table cache.links and column code give
               // idx_cache_links_code.
               if (globalTableSchema.Contains(col))
                  globalDdlBuilder.AppendLine($"\ncreate index if not exists idx_{cacheTables.GlobalLinksTableName.Replace('.', '_')}_{col} on {cacheTables.GlobalLinksTableName} (\"{col}\");");
            }
            globalDdlBuilder.AppendLine();
         }

         // Quoted lowercase column names of the description table, shared by the insert, the
         // update and both select lists below.
         List<string> inserterColumns = ColumnSchema.GetDataColumns().Select(column => $"\"{column.ColumnName.ToLower()}\"").ToList();

         string globalTableName = cacheTables.GlobalCacheTableName;
         string linksTableName = cacheTables.GlobalLinksTableName;
         string descriptionTableName = Allabex.Core.DomainObjects.Caching.CacheTables.GetDescriptionTableName(globalTableName);
         string newTable = cacheTables.LinksNewTableName;
         string newTableData = cacheTables.RecordsNewTableName;
         string newDescrTable = Allabex.Core.DomainObjects.Caching.CacheTables.GetDescriptionTableName(newTableData);
         string closeCode = dataAdjuster.CloseCode;
         string closeCodeUnique = dataAdjuster.CloseCodeUnique;
         string mergerCode = dataAdjuster.MergingCode;
         // The unique close code is used only when it is set and the new links table really has
         // that column; otherwise closeCode is used.
         bool multiCloses = !string.IsNullOrEmpty(closeCodeUnique) && await ColumnExistsAsync(arguments, threadConnection, null, newTable, closeCodeUnique, cancellationToken).ConfigureAwait(false);
         string closeCodeUsed = multiCloses ? closeCodeUnique : closeCode;
         var (id1, id2) = GetLock(LockMode.DscToGlobal, cacheInfo, 0);
         // After the lock, descriptions whose ColumnName is new are inserted, and existing rows
         // with a null DataType are overwritten from the new data. Result sets come back in order:
         // lock, max id, column ids.
         globalDdlBuilder.AppendLine($@"
select pg_advisory_xact_lock({id1}, {id2});

insert into {descriptionTableName} ({string.Join(", ", inserterColumns)})
  select {string.Join(", ", inserterColumns.Select(c => $"dsc.{c}"))}
    from {newDescrTable} dsc
    where not exists (select * from {descriptionTableName} g_dsc where dsc.{"ColumnName"}=g_dsc.{"ColumnName"});

update {descriptionTableName} g_dsc
  set ({string.Join(", ", inserterColumns)}) =
    (select {string.Join(", ", inserterColumns)}
      from {newDescrTable} dsc
      where dsc.{"ColumnName"}=g_dsc.{"ColumnName"}
    )
  where g_dsc.{"DataType"} is null and
        exists (select * from {newDescrTable} dsc where dsc.{"ColumnName"}=g_dsc.{"ColumnName"});

select max({COLUMN_ID}) from {newTable};

select {GetColumnsIds(dataAdjuster, descriptionTableName, newDescrTable)};
");
         // One round trip runs the DDL, the description merge and both reads, so the advisory lock
         // covers the whole merge.
         DataSet dataset = await db.ExecuteDataSetAsync(
            arguments, 
            threadConnection, 
            null, 
            CommandType.Text, 
            globalDdlBuilder.ToString(), 
            4, 
            cancellationToken).ConfigureAwait(false);
         // Result set 1 holds max(id); any value that is not an int, including DBNull from an
         // empty new links table, gives 0.
         int lastId = dataset.Tables[1].Rows[0][0] is int ? Convert.ToInt32(dataset.Tables[1].Rows[0][0]) : 0;
         // Result set 2 is the single value produced by GetColumnsIds, passed on to
         // SaveToCacheAsync.
         string? updColumns = dataset.Tables[2].Rows[0][0].ToString();

         if (concurrent)
         {
            await using var connectionForTransaction = await db.GetOpenConnectionAsync(arguments, cancellationToken).ConfigureAwait(false);
            await using var transaction = await db.BeginTransactionAsync(arguments, connectionForTransaction, cancellationToken).ConfigureAwait(false);
            try
            {
               // A session-mode lock taken with pg_advisory_xact_lock stays held until this
               // transaction commits or rolls back, so it spans the whole SaveToCacheAsync call.
               var (id12, id21) = GetLock(LockMode.Session, cacheInfo, 0);
               await GetDbAccess(arguments).ExecuteNonQueryAsync(arguments, connectionForTransaction, transaction, CommandType.Text,
               $"select pg_advisory_xact_lock({id12}, {id21});", cancellationToken).ConfigureAwait(false);

               await SaveToCacheAsync(
                  arguments, 
                  threadConnection, 
                  updColumns, 
                  lastId, 
                  globalTableName, 
                  linksTableName, 
                  newTable, 
                  newTableData, 
                  closeCodeUsed, 
                  mergerCode, 
                  globalColumns, 
                  dscColumns, 
                  cancellationToken).ConfigureAwait(false);
               await db.CommitTransactionAsync(arguments, transaction, cancellationToken).ConfigureAwait(false);
            }
            catch (Exception)
            {
               // Rolling back releases the advisory lock; the exception is then rethrown to the
               // caller unchanged.
               await db.RollbackTransactionAsync(arguments, transaction, cancellationToken).ConfigureAwait(false);
               throw;
            }
         }
         else
         {
            // Without concurrency no session lock is taken and the save runs straight on
            // threadConnection.
            await SaveToCacheAsync(
               arguments, 
               threadConnection, 
               updColumns, 
               lastId, 
               globalTableName, 
               linksTableName, 
               newTable, 
               newTableData, 
               closeCodeUsed, 
               mergerCode, 
               globalColumns, 
               dscColumns, 
               cancellationToken).ConfigureAwait(false);
         }

         // Failures surface as exceptions, so success carries no data.
         return new EmptyResult();
      }
   }

}
