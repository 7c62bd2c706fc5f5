/*
 * Writes lists row by row into the two system tables and later deletes them, keying every
 * statement on pRid.Value alone. The caller must pass the same RID to the matching delete, or the
 * rows stay behind. Rows written under one RID add up across insert calls until that delete runs.
 * Each statement runs separately through DbAccess with the data source's connection settings, with
 * values sent as parameters.
 */
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Allabex.Core.Collections;
using Allabex.Core.DomainObjects.Abstract.Adapters;
using Allabex.Core.DomainObjects.Adapters;

namespace Allabex.Core.DomainObjects.DataHelpers
{
    /// <summary>
    /// Base of the adapters that hand lists to stored procedures through the system tables
    /// dbo.sys_links (rid, link) and dbo.sys_values (rid, name, value): rows are written under a
    /// row id (RID) the procedure receives, and deleted afterwards.
    /// </summary>
    public class BaseDataAdapter : BaseAdapter
    {
        public BaseDataAdapter(IAdapterContext context) : base(context)
        {
        }

        public Task InsertSysLinksAsync(DbConnection connection, DbParameter pRid, List<int> links, CancellationToken cancellationToken)
        {
            // Turns the ints into text, so [5, 12] is written as "5" and "12". A null list stays
            // null, and the string overload then writes nothing.
            return InsertSysLinksAsync(connection, pRid, links?.Select(link => link.ToString()).ToList(), cancellationToken);
        }

        /// <summary>
        /// Writes the links under the RID value of pRid.
        /// </summary>
        public async Task InsertSysLinksAsync(DbConnection connection, DbParameter pRid, List<string> links, CancellationToken cancellationToken)
        {
            var dbAccess = DbAccess;
            // A null list counts as empty. Each link costs one insert statement and one round
            // trip.
            foreach (var link in links ?? new List<string>())
            {
                // Fresh parameters are made for each statement from pRid's value, so pRid itself
                // is never attached to a command.
                var rid = dbAccess.CreateParameter("rid", pRid.Value);
                var value = dbAccess.CreateParameter("link", link);
                // Only provider placeholders go into the SQL text; the RID and the link travel as
                // parameter values.
                var text = $"insert into dbo.sys_links (rid, link) values ({dbAccess.GetParameterPlaceholder(rid.ParameterName)}, {dbAccess.GetParameterPlaceholder(value.ParameterName)})";
                await dbAccess.ExecuteNonQueryAsync(DataSource.ConnectionSettings, connection, CommandType.Text, text, cancellationToken, rid, value).ConfigureAwait(false);
            }
        }

        /// <summary>
        /// Deletes the links written under the RID value of pRid, on a connection of its own.
        /// </summary>
        public async Task<SaveResult> DeleteSysLinksAsync(DbParameter pRid, CancellationToken cancellationToken)
        {
            // Passes a null connection to the shared delete.
            return await DeleteAsync("dbo.sys_links", null, pRid, cancellationToken).ConfigureAwait(false);
        }

        public async Task<SaveResult> DeleteSysLinksAsync(DbConnection connection, DbParameter pRid, CancellationToken cancellationToken)
        {
            return await DeleteAsync("dbo.sys_links", connection, pRid, cancellationToken).ConfigureAwait(false);
        }

        /// <summary>
        /// Writes the name and value pairs under the RID value of pRid.
        /// </summary>
        public async Task InsertSysValuesAsync(DbConnection connection, DbParameter pRid, SerializableStringDictionary values, CancellationToken cancellationToken)
        {
            var dbAccess = DbAccess;
            // A null dictionary writes nothing. Otherwise there is one row per pair, keyed by the
            // same RID.
            foreach (var pair in values ?? new SerializableStringDictionary())
            {
                var rid = dbAccess.CreateParameter("rid", pRid.Value);
                var name = dbAccess.CreateParameter("name", pair.Key);
                var value = dbAccess.CreateParameter("value", pair.Value);
                var text = $"insert into dbo.sys_values (rid, name, value) values ({dbAccess.GetParameterPlaceholder(rid.ParameterName)}, " +
                           $"{dbAccess.GetParameterPlaceholder(name.ParameterName)}, {dbAccess.GetParameterPlaceholder(value.ParameterName)})";
                await dbAccess.ExecuteNonQueryAsync(DataSource.ConnectionSettings, connection, CommandType.Text, text, cancellationToken, rid, name, value).ConfigureAwait(false);
            }
        }

        public async Task<SaveResult> DeleteSysValuesAsync(DbConnection connection, DbParameter pRid, CancellationToken cancellationToken)
        {
            return await DeleteAsync("dbo.sys_values", connection, pRid, cancellationToken).ConfigureAwait(false);
        }

        /// <summary>
        /// Removes every row of the table under the RID, whichever insert call wrote it.
        /// </summary>
        private async Task<SaveResult> DeleteAsync(string table, DbConnection connection, DbParameter pRid, CancellationToken cancellationToken)
        {
            var dbAccess = DbAccess;
            var rid = dbAccess.CreateParameter("rid", pRid.Value);
            // The table name goes straight into the text, so callers here pass only the two fixed
            // system table names.
            var text = $"delete from {table} where rid = {dbAccess.GetParameterPlaceholder(rid.ParameterName)}";
            await dbAccess.ExecuteNonQueryAsync(DataSource.ConnectionSettings, connection, CommandType.Text, text, cancellationToken, rid).ConfigureAwait(false);
            // Always returns new SaveResult(false); the number of deleted rows is not reported.
            return new SaveResult(false);
        }
    }
}
