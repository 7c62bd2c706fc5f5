/*
 * Finds client data rows linked to a set of source rows. A row is returned when any of its group
 * columns matches a row whose close code is in the source links table, and its own close code is
 * not in that table. One connection serves the schema lookup, the union query over the cache
 * tables and the final select, and it is disposed at the end. The rows come either from that union
 * or from the client data table, as the out flag of GetDataColumns decides, and are read into a
 * SchemableRelationalOutcome.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Linq;
using System.Reflection.Emit;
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
using Newtonsoft.Json;

namespace Allabex.WebNext.ListCache.DbAccess
{
	public partial class ListCacheAdapter: BaseAdapter, ICacheAdapter
	{
		public async Task<SchemableRelationalOutcome> GetLinksAsync(
			CommandArguments arguments,
			TableSchema tableSchema,
			TableSchema tableSchemaNocache,
			string[] dataColumns,
			string[] groupColumns,
			string columnChecked,
			string columnCheckedOrder,
			string srcLinksTableName,
			CacheTables cacheTables,
			DocumentListAdjuster dataAdjuster,
			int[] exLinks,
			CancellationToken cancellationToken
		) {
			// The group columns form the join condition below, so at least one is required; with
			// none the ON clause would be empty.
			if (groupColumns == null || groupColumns.Length == 0) {
				throw new ArgumentNullException("groupColumns");
			}
			using (new DebugPerformanceCounter(false, true, "#######  ListCacheAdapter. GetDataAsync")) {
				DbConnection conn = null;
				try {
					conn = await GetDbAccess(arguments).GetOpenConnectionAsync(arguments, cancellationToken).ConfigureAwait(false);

					string tableSchemaName = cacheTables.RecordsNewTableName;
					string tableSchemaNocacheName = cacheTables.NocacheTableName;
					string clientDataTableName = cacheTables.ClientDataTableName;
					string tempTableName = srcLinksTableName;

					// A null schema is read from the new-records table on the already open
					// connection.
					if (tableSchema == null) {
						tableSchema = await GetTableSchemaAsync(arguments, conn, null, tableSchemaName, cancellationToken).ConfigureAwait(false);
					}

					string closeCode = dataAdjuster.CloseCode;
					string closeCodeUnique = dataAdjuster.CloseCodeUnique;

					#region коды закрытия дополнительной таблицы

					bool isCloseCodeUniqueExists = !string.IsNullOrEmpty(closeCodeUnique);
					//код закрытия основной таблице, как "правильный", если указан уникальный код для основной то используем его, иначе общий
					string closeCodeMaster = isCloseCodeUniqueExists ? closeCodeUnique : closeCode;

					//код закрытия дополнительной таблице, если указана доп. таблица и уникальный код, то используем уникальный код. Иначе, "правильный" общий
					bool isNocacheCloseCodeUniqueExists =
						tableSchemaNocacheName != null //доп таблица существует
						&& tableSchemaNocache != null //схема доп. таблицы существует
						&& isCloseCodeUniqueExists //переопределение кода закрытия  уникальным указано
						&& tableSchemaNocache.Contains(closeCodeUnique); // уникальный код закрытия есть в таблице
					// For example, with close code a and unique code b, the nocache table uses b
					// only when that table exists, has a schema and contains a column b; otherwise
					// it uses a.
					string notCacheCloseCode = isNocacheCloseCodeUniqueExists ? closeCodeUnique : closeCode;

					#endregion

					// The parameter is created only for a non-empty array, and the same object is
					// passed both to the union builder and to the final execution.
					DbParameter exlinkPar = exLinks?.Length > 0 ?
						GetDbAccess(arguments).CreateParameter("exLinks", exLinks) : null;

					string clientDataQuery = await GetCacheTablesUnionAsync(
						arguments,
						conn,
						null,
						cacheTables,
						tableSchemaNocache,
						closeCode,
						closeCodeUnique,
						notCacheCloseCode,
						exlinkPar,
						cancellationToken
					).ConfigureAwait(false);

					//ограничение для поиска по параметру из tempLinks 
					string isRelationLimit = null;
					
					// With group columns g1 and g2 this builds src."g1"=data."g1" or
					// src."g2"=data."g2", with the names case-fixed, so a row matches on any
					// shared group value.
					foreach (var groupColumn in groupColumns) {
						if (isRelationLimit!=null) isRelationLimit += " or ";
						var sGroupColumno = ColumnNameFixer.FixColumnNameCase(groupColumn);
						isRelationLimit += $"src.\"{sGroupColumno}\"=data.\"{sGroupColumno}\"";
					}
					
					string dataColumnsList = dataColumns.Where(c=>c!=null).Aggregate((string)null, (current, c) => current + ($"data.\"{ColumnNameFixer.FixColumnNameCase(c)}\", ")).TrimEnd(' ', ',');
					// Group columns are merged case-insensitively into the selected columns, so
					// both sides of the join expose them.
					string _dataColumns = GetDataColumns(tableSchema, tableSchemaNocache, cacheTables.OriginDataSourceType, closeCode, closeCodeUnique, columnChecked, columnCheckedOrder, dataColumns.Union(groupColumns, StringComparer.OrdinalIgnoreCase).ToArray(), false, out bool isnoChachetable);


					var query = new StringBuilder();

					// Both sides of the join read the same source. The src side keeps only rows
					// listed in the links table, and the outer where clause removes those same
					// rows from the result.
					if (isnoChachetable) {
						query.Append($@"
select distinct {dataColumnsList}

from (
    select {_dataColumns}
    from ({clientDataQuery}
         ) d
) data

inner join (
    select {_dataColumns}
    from ({clientDataQuery}
         ) d
    where exists (select * from {tempTableName} src_links where d.""{closeCode}""=src_links.""{closeCode}"")
) src
    on {isRelationLimit}

where not exists (select * from {tempTableName} src_links where data.""{closeCode}""=src_links.""{closeCode}"");
");
					} else {
							query.Append($@"
select distinct {dataColumnsList}

from (
    select {_dataColumns}
    from {clientDataTableName} data
) data

inner join (
    select {_dataColumns}
    from {clientDataTableName} data
    where exists (select * from {tempTableName} src_links where data.""{closeCode}""=src_links.""{closeCode}"")
) src
    on {isRelationLimit}

where not exists (select * from {tempTableName} src_links where data.""{closeCode}""=src_links.""{closeCode}"");
");

					}
					
					SchemableRelationalOutcome rOutcome = new SchemableRelationalOutcome();
					// The reader is disposed before the method returns, after the outcome has read
					// all of its rows.
					using (var reader = await GetDbAccess(arguments)
						.ExecuteDataReaderAsync(arguments, conn, CommandType.Text, query.ToString(), 1, cancellationToken, exlinkPar)
						.ConfigureAwait(false)//CommandTimeout
					) {
						await rOutcome.ReadAsync(reader, null, cancellationToken).ConfigureAwait(false);
					}
					return rOutcome;
				} finally {
					if (conn != null) await conn.DisposeAsync();
				}
			}
		}
	}
}
