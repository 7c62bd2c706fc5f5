/*
 * Declares the operations the list cache runs against SQLite: building the client table, reading
 * rows by page, by record id or by link, reading tree branches and links, computing summaries and
 * totals, and writing or updating records. Most methods take CommandArguments, a
 * DocumentListAdjuster, an exLinks array, a dataBase name and a CancellationToken, so the target
 * database is chosen on each call rather than held by the adapter. Query results come back as
 * SchemableRelationalOutcome. The exceptions are record ids, which are long, and the tuple results
 * of the build and update methods.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using Allabex.Core.Data;
using Allabex.Core.Data.DataSchema;
using Allabex.Core.DomainObjects.Adapters;
using Allabex.DbClient.DataSchema;
using Allabex.WebNext.ListCache.Models;
using Allabex.WebNext.ListCache.SqlFilter;
using TableSchema = Allabex.DbClient.DataSchema.TableSchema;
using ColumnSchema = Allabex.DbClient.DataSchema.ColumnSchema;

namespace Allabex.WebNext.ListCache.Abstract
{
    /// <summary>
    /// Интерфейс взаимодействия с SQLite
    /// </summary>
    public interface IListCacheSQLiteAdapter
    {
        /// <summary>
        /// Takes two sort lists, the requested one and a default one, each as (column name, flag)
        /// pairs, plus filter text with its column list and a caller-supplied total row count. The
        /// result pairs a TableSchema with two int values.
        /// </summary>
        Task<Tuple<TableSchema, int, int>> BuildClientDataTableAsync(
            CommandArguments arguments,
            TableSchema tableSchema,
            string columnChecked,
            string columnCheckedOrder,
            Tuple<string, bool>[] arrSortColumns,
            Tuple<string, bool>[] arrDefaultSortColumns,
            string filterCondition,
            string[] arrFilterColumns,
            DocumentListAdjuster dataAdjuster,
            bool initial,
            int allRowsCount,            
            int[] exLinks,
            string dataBase,
            CancellationToken cancellationToken);

        /// <summary>
        /// The key is split into a nullable int link and an untyped linkUnique object. The returned
        /// id is a long, the same type as the recordIds and offset taken by the GetDataAsync
        /// overloads.
        /// </summary>
        Task<long> GetRecordIdAsync(CommandArguments arguments,
            TableSchema tableSchema,
            DocumentListAdjuster dataAdjuster,
            int? link,
            object linkUnique,
            string dataBase,
            CancellationToken cancellationToken);

        /// <summary>
        /// Reads a page of rows. The offset is a long and the limit an int. checkedValue is
        /// nullable, so a call can leave the checked-column condition unset.
        /// </summary>
        Task<SchemableRelationalOutcome> GetDataAsync(CommandArguments arguments,
            TableSchema tableSchema,
            string[] columns,
            string columnChecked,
            int? checkedValue,
            DocumentListAdjuster dataAdjuster,
            long offset,
            int limit,
            int[] exLinks,
            string dataBase,
            CancellationToken cancellationToken);

        /// <summary>
        /// Reads specific rows by their long record ids instead of by offset and limit.
        /// </summary>
        Task<SchemableRelationalOutcome> GetDataAsync(CommandArguments arguments,
            TableSchema tableSchema,
            string[] columns,
            DocumentListAdjuster dataAdjuster,
            long[] recordIds,
            int[] exLinks,
            string dataBase,
            CancellationToken cancellationToken);

        /// <summary>
        /// Takes neither a TableSchema nor a column list, unlike the other read methods.
        /// </summary>
        Task<SchemableRelationalOutcome> GetDataByLinksAsync(CommandArguments arguments,
            DocumentListAdjuster dataAdjuster,
            int[] links,
            int[] exLinks,
            string dataBase,
            CancellationToken cancellationToken);

        /// <summary>
        /// The parent-child relation is described by two column names: columnRelKey for the key and
        /// columnRelUp for the link to the parent.
        /// </summary>
        Task<SchemableRelationalOutcome> GetBranchAsync(CommandArguments arguments,
            TableSchema tableSchema,
            string[] columns,
            string columnRelKey,
            string columnRelUp,
            DocumentListAdjuster dataAdjuster,
            int[] exLinks,
            string dataBase,
            CancellationToken cancellationToken);

        /// <summary>
        /// groupColumns is passed separately from the output columns, along with the checked-column
        /// name.
        /// </summary>
        Task<SchemableRelationalOutcome> GetLinksAsync(CommandArguments arguments,
            string[] columns,
            string[] groupColumns,
            string columnChecked,
            DocumentListAdjuster dataAdjuster,
            int[] exLinks,
            string dataBase,
            CancellationToken cancellationToken);

        /// <summary>
        /// checkedOnly is a plain bool next to columnChecked, so a call can limit the summaries to
        /// checked rows.
        /// </summary>
        Task<SchemableRelationalOutcome> CalculateSummariesAsync(
            CommandArguments arguments,
            TableSchema tableSchema,
            DocumentListAdjuster dataAdjuster,
            string[] columns,
            string columnChecked,
            bool checkedOnly,
            int[] exLinks,            
            string dataBase,
            CancellationToken cancellationToken);

        /// <summary>
        /// This is the only member without CommandArguments, a database name or a cancellation
        /// token. It takes a ColumnSchema, rows of string values and a list of links, and returns a
        /// list of strings.
        /// </summary>
        Task<List<string>> WriteLinksAsync(ColumnSchema schema, List<string[]> values, List<string> links);

        /// <summary>
        /// Takes two schemas, updTableSchema and tableSchema. Here dataBase comes before exLinks,
        /// the reverse of the other methods, so positional callers must keep this order.
        /// </summary>
        Task<Tuple<int, int>> UpdateRecordsAsync(
            CommandArguments arguments,
            TableSchema updTableSchema,
            TableSchema tableSchema,
            DocumentListAdjuster dataAdjuster,
            string columnChecked,
            string columnCheckedOrder,
            string filterCondition,
            string[] filterColumns,
            string dataBase,
            int[] exLinks,
            CancellationToken cancellationToken);

        /// <summary>
        /// Grouping columns come as a name-to-bool dictionary, and the summed columns as a separate
        /// array.
        /// </summary>
        Task<SchemableRelationalOutcome> CalculateTotalsAsync(
            CommandArguments arguments,
            DocumentListAdjuster dataAdjuster,
            Dictionary<string, bool> groupingColumns,
            string[] sumColumns,
            string columnChecked,
            int[] exLinks,
            string dataBase,
            CancellationToken cancellationToken);
    }
}
