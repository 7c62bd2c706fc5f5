/*
 * Merges a list cache's column descriptions into its description table within one pooled
 * transaction. The first schema of the outcome, minus the id column, becomes a DataTable that is
 * bulk-written into a newly created temporary table. SQL then takes an advisory lock, inserts
 * columns not yet described and refills rows whose DataType is still null. Any failure rolls back
 * and rethrows.
 */
using System;
using System.Data;
using System.Data.Common;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Runtime.ExceptionServices;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

using Allabex.Core.Data;
using Allabex.Core.Data.DataSchema;
using Allabex.Core.DomainObjects;
using Allabex.Core.DomainObjects.Adapters;
using Allabex.Core.DomainObjects.Caching;
using Allabex.Core.Performance;
using Allabex.DbClient;
using Allabex.DbClient.DataSchema;
using Allabex.DbClient.Interfaces;
using Allabex.Utilities;

namespace Allabex.WebNext.ListCache.DbAccess
{
    public partial class ListCacheAdapter : BaseAdapter, ICacheAdapter
    {
        public async Task CreateDescTableAsync(CommandArguments arguments, string g_cache, DocumentListOutcome outcome, CacheInfo cacheInfo, CancellationToken cancellationToken)
        {
            var dbAccess = GetDbAccess(arguments);

            await using (var connection = await dbAccess.GetOpenConnectionAsync(arguments, cancellationToken).ConfigureAwait(false))
            {
                await using (var transaction = await dbAccess.BeginPoolTransactionAsync(arguments, connection, cancellationToken).ConfigureAwait(false))
                {
                    try
                    {
                        var table_dsc           = CacheTables.GetDescriptionTableName(g_cache);
                        (var lock1, var lock2)  = GetLock(LockMode.DscToGlobal, cacheInfo, 0);
                        var sb                  = new StringBuilder();

                        // A non-SchemableRelationalOutcome fails the cast, and an empty DataSchema
                        // fails First; both land in the catch and roll back.
                        var tableResult = ((SchemableRelationalOutcome)outcome).DataSchema.First()
                            .ToDataTable(cs => !cs.ColumnName.Equals(COLUMN_ID, StringComparison.OrdinalIgnoreCase));

                        DbUtilities.ExtractSchemaName(g_cache, out var sch_cache, out var tbl_cache);

                        // The name is built from the schema part of g_cache and a hex-formatted
                        // value from Utils.GetULink31.
                        var table_nocache       = $"tmp_{sch_cache}_nocache_{Utils.GetULink31():x}";

                        // The returned name, not table_nocache, is the one used for the bulk write
                        // and the SQL below.
                        var table_tmp           = await CreateDescTableAsync(arguments, connection, transaction, table_nocache, true, true, cancellationToken).ConfigureAwait(false);

                        await dbAccess.WriteToServerAsync(arguments, connection, transaction,
                            tableResult,
                            table_tmp,
                            cancellationToken
                        ).ConfigureAwait(false);

                        // The same lowercased, quoted list feeds the insert target, the select and
                        // the update, so values line up by position.
                        var columnNames = ColumnSchema.GetDataColumns()
                            .Select(column => $"\"{column.ColumnName.ToLower()}\"").ToList();

                        // pg_advisory_xact_lock is held until commit or rollback, so callers
                        // taking the same lock pair merge one at a time. The insert skips names
                        // already present. The update only touches rows with a null DataType, and
                        // its exists guard prevents setting columns to null where the temp table
                        // has no match. For example, an existing "price" row with null DataType is
                        // refilled, while "qty" missing from table_dsc is inserted.
                        sb.AppendLine($@"
select pg_advisory_xact_lock({lock1}, {lock2});

insert into {table_dsc} ({String.Join(", ", columnNames)})
  select {String.Join(", ", columnNames.Select(c => $"dsc.{c}"))}
    from {table_tmp} dsc
    where not exists (select * from {table_dsc} g_dsc where dsc.{nameof(ColumnSchema.ColumnName)}=g_dsc.{nameof(ColumnSchema.ColumnName)});

update {table_dsc} g_dsc
  set ({String.Join(", ", columnNames)}) =
    (select {String.Join(", ", columnNames)}
      from {table_tmp} dsc
      where dsc.{nameof(ColumnSchema.ColumnName)}=g_dsc.{nameof(ColumnSchema.ColumnName)}
    )
  where g_dsc.{nameof(ColumnSchema.DataType)} is null and
        exists (select * from {table_tmp} dsc where dsc.{nameof(ColumnSchema.ColumnName)}=g_dsc.{nameof(ColumnSchema.ColumnName)});
");

                        await dbAccess.ExecuteNonQueryAsync(
                            arguments, connection, transaction,
                            CommandType.Text, sb.ToString(),
                            cancellationToken
                        ).ConfigureAwait(false);

                        await dbAccess.CommitTransactionAsync(arguments, transaction, cancellationToken).ConfigureAwait(false);
                    }
                    catch (Exception e)
                    {
                        await dbAccess.RollbackTransactionAsync(arguments, transaction, cancellationToken).ConfigureAwait(false);

                        // Rethrowing through ExceptionDispatchInfo keeps the original stack trace
                        // after the rollback.
                        ExceptionDispatchInfo.Capture(e).Throw();
                    }
                }
            }
        }
    }
}
