/*
 * Runs SMEV and EGRN database operations for a command. Each public method opens its own client
 * from the factory, sets parameters, runs a stored procedure or ad hoc SQL, and returns either the
 * raw DataSet or HTML built by the inherited GetHtmlCodeAsync. Lookups by a list of links or user
 * ids first write that list under a fresh RID, and a finally block removes it after the procedure
 * has run. Imports push the caller's DataSet into temporary tables before the import procedure is
 * called. A separate group of methods reads, replaces and drops the SMEV_USERS_IMPORT procedure on
 * MS SQL or PostgreSQL, and puts the previous definition back when a replacement fails.
 */
using Allabex.Core.Data;
using Allabex.Core.DomainObjects;
using Allabex.Core.DomainObjects.Abstract.Adapters;
using Allabex.Core.DomainObjects.Adapters;
using Allabex.Core.DomainObjects.DataHelpers;
using Allabex.DbClient;
using Allabex.SMEV.DomainObjects.Data;
using Allabex.SMEV.Utils.Extensions;
using Allabex.SMEV.Utils.Tools;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace Allabex.SMEV.DomainObjects.Adapters
{
    public class TasksModuleAdapter : DbCommandAdapter
    {
        /// <summary>
        /// Kept here as well as passed to the base, so the methods below can open their own
        /// clients.
        /// </summary>
        private readonly KsDbClientFactory m_ksDbClientFactory;

        /// <summary>
        /// Name of the procedure that the read, create and drop methods act on; it passes the
        /// EnsureProcedureName check.
        /// </summary>
        private const string SMEV_USERS_IMPORT = "SMEV_USERS_IMPORT";

        public TasksModuleAdapter(
            IAdapterContext context,
            HtmlReportAdapter htmlReportAdapter,
            SettingsAdapter settingsAdapter,
            ObjSettingsAdapter objSettingsAdapter,
            BaseDataAdapter baseDataAdapter,
            KsDbClientFactory ksDbClientFactory)
            : base(
                  context,
                  htmlReportAdapter,
                  settingsAdapter,
                  objSettingsAdapter,
                  baseDataAdapter,
                  ksDbClientFactory)
        {
            m_ksDbClientFactory = ksDbClientFactory;
        }


        public async Task<HtmlResult> EgrnInfo_ShowObjInfoAsync(
            CommandArguments arguments,
            int link,
            CancellationToken cancellationToken)
        {
            using var client = await m_ksDbClientFactory.GetDbClientAsync(arguments, cancellationToken)
                .ConfigureAwait(false);
            client.AddParameter("Link", link);
            var data = await client.ExecuteDataSetSpAsync("dbo.egrn_info_show").ConfigureAwait(false);
            // The client that ran the procedure is passed to GetHtmlCodeAsync. The DataSet is also
            // attached to the result, so the caller gets both the rendered HTML and the raw
            // tables.
            var htmlResult = await this.GetHtmlCodeAsync(client, data).ConfigureAwait(false);
            htmlResult.Data = data;
            return htmlResult;
        }


        public async Task<DataSetResult> GetCurrentDataGroupsAsync(
            CommandArguments arguments,
            CancellationToken cancellationToken)
        {
            using var client = await m_ksDbClientFactory.GetDbClientAsync(arguments, cancellationToken)
                .ConfigureAwait(false);
            var result = await client.ExecuteDataSetSpAsync("dbo.SMEV_DATA_GROUPS_CURRENT_GET").ConfigureAwait(false);
            return result;
        }

        public async Task<DataSetResult> GetDataGroupsAsync(
            CommandArguments arguments,
            List<string> moLinks,
            CancellationToken cancellationToken)
        {
            using var client = await m_ksDbClientFactory.GetDbClientAsync(arguments, cancellationToken)
                .ConfigureAwait(false);
            // The client-level overload does the work, so the temporary link list lives and dies
            // within this one client.
            var result = await GetDataGroupsAsync(client, moLinks).ConfigureAwait(false);
            return result;
        }

        private async Task<DataSet> GetDataGroupsAsync(KsDbClientAsync client, List<string> moLinks)
        {
            // The RID is a new Guid on every call, so two calls never share one. The finally block
            // deletes the links written under it even when the procedure throws, and the result is
            // returned only after that deletion has finished.
            var pRid = client.AddParameter("RID", Guid.NewGuid());
            try
            {
                await InsertSysLinksAsync(client, pRid, moLinks).ConfigureAwait(false);

                var data = await client.ExecuteDataSetSpAsync("dbo.SMEV_DATA_GROUPS_GET").ConfigureAwait(false);
                return data;
            }
            finally
            {
                await DeleteSysLinksAsync(client, pRid).ConfigureAwait(false);
            }
        }


        // В параметре data должны быть две таблицы.
        public async Task<HtmlResult> ImportDataGroupsAsync(
            CommandArguments arguments,
            DataSet data,
            CancellationToken cancellationToken = default)
        {
            // Renaming happens before CreateTempTableAsync, which receives the DataSet with these
            // names. A DataSet with fewer than two tables throws here, before any connection is
            // opened.
            data.Tables[0].TableName = "data_groups_import";
            data.Tables[1].TableName = "data_groups_users";

            using var client = await m_ksDbClientFactory.GetDbClientAsync(arguments, cancellationToken)
                .ConfigureAwait(false);

            await client.CreateTempTableAsync(data).ConfigureAwait(false);

            // GetHtmlCodeAsync turns the procedure's output into the reply. Unlike
            // EgrnInfo_ShowObjInfoAsync, the DataSet is not attached to the result.
            var htmlData = await client.ExecuteDataSetSpAsync(
                "dbo.SMEV_DATA_GROUPS_IMPORT",
                1).ConfigureAwait(false);

            var htmlResult = await GetHtmlCodeAsync(client, htmlData).ConfigureAwait(false);
            return htmlResult;
        }


        public async Task<DataSetResult> GetUsersAsync(
            CommandArguments arguments,
            List<string> uids,
            CancellationToken cancellationToken)
        {
            using var client = await m_ksDbClientFactory.GetDbClientAsync(arguments, cancellationToken)
                .ConfigureAwait(false);
            var result = await GetUsersAsync(client, uids).ConfigureAwait(false);
            return result;
        }

        private async Task<DataSet> GetUsersAsync(KsDbClientAsync client, List<string> uids)
        {
            // Same RID pattern as the data group lookup: the user ids are written under a new Guid
            // and removed in the finally block, whatever the procedure does.
            var pRid = client.AddParameter("RID", Guid.NewGuid());
            try
            {
                await InsertSysLinksAsync(client, pRid, uids).ConfigureAwait(false);

                var data = await client.ExecuteDataSetSpAsync("dbo.SMEV_USERS_GET").ConfigureAwait(false);
                return data;
            }
            finally
            {
                await DeleteSysLinksAsync(client, pRid).ConfigureAwait(false);
            }
        }


        // В параметре data должны быть только одна таблица.
        public async Task<HtmlResult> ImportUsersAsync(
            CommandArguments arguments,
            DataSet data,
            CancellationToken cancellationToken)
        {
            // The table is reshaped before a connection is opened, so a missing binary column
            // fails without touching the database.
            PrepareUsersData(data.Tables[0]);

            using var client = await m_ksDbClientFactory.GetDbClientAsync(arguments, cancellationToken)
                .ConfigureAwait(false);

            await client.CreateTempTableAsync(data).ConfigureAwait(false);

            var htmlData = await client.ExecuteDataSetSpAsync(
                "dbo.SMEV_USERS_IMPORT",
                1).ConfigureAwait(false);

            var htmlResult = await GetHtmlCodeAsync(client, htmlData).ConfigureAwait(false);
            return htmlResult;
        }

        /// <summary>
        /// Renames the table to users_import. For each of pwd and sid it replaces the byte[] column
        /// {name}_bin with a string column {name}_str holding "0x" plus HexConverter's hex text of
        /// the bytes; for example, the bytes 0x0A and 0xFF become "0x" followed by four hex digits.
        /// A pair whose _str column already exists is left untouched, so a second run changes
        /// nothing; otherwise the _bin column must be present. Rows whose binary value converts to
        /// null keep a null string.
        /// </summary>
        private static void PrepareUsersData(DataTable table)
        {
            table.TableName = $"users_import";

            foreach (var kv in new[] { "pwd", "sid" })
            {
                var columnStr = $"{kv}_str";
                if (table.Columns.Contains(columnStr))
                    continue;

                var columnBin = $"{kv}_bin";
                table.Columns.Add(columnStr, typeof(string));

                foreach (var row in table.Rows.Cast<DataRow>())
                {
                    var binValue = row[columnBin].To<byte[]>();
                    if (binValue is null)
                        continue;

                    var hexValue = HexConverter.ToHexString(binValue);
                    row[columnStr] = "0x" + hexValue;
                    row[columnBin] = DBNull.Value;
                }

                table.Columns.Remove(columnBin);
            }
        }


        public async Task<ObjectResult<SqlProcedureText>> GetImportUsersProcedureText(
            CommandArguments arguments,
            CancellationToken cancellationToken)
        {
            using var client = await m_ksDbClientFactory.GetDbClientAsync(arguments, cancellationToken)
                .ConfigureAwait(false);
            // GetProcedureText yields null when the query does not find exactly one matching
            // procedure.
            var result = await GetProcedureText(client, SMEV_USERS_IMPORT).ConfigureAwait(false);
            return result;
        }

        public async Task<EmptyResult> CreateImportUsersProcedure(
            CommandArguments arguments,
            SqlProcedureText procedureText,
            CancellationToken cancellationToken)
        {
            using var client = await m_ksDbClientFactory.GetDbClientAsync(arguments, cancellationToken)
                .ConfigureAwait(false);
            // CreateProcedureSafe drops any existing procedure of that name and puts it back if
            // the new text fails.
            await CreateProcedureSafe(client, procedureText).ConfigureAwait(false);
            return EmptyResult.Result;
        }

        public async Task<EmptyResult> DropImportUsersProcedure(
            CommandArguments arguments,
            CancellationToken cancellationToken)
        {
            using var client = await m_ksDbClientFactory.GetDbClientAsync(arguments, cancellationToken)
                .ConfigureAwait(false);
            // Raises no error when the procedure is absent, since both dialects check for
            // existence first.
            await DropProcedure(client, SMEV_USERS_IMPORT).ConfigureAwait(false);
            return EmptyResult.Result;
        }


        /// <summary>
        /// Returns the name and full definition of one procedure. It returns null unless the query
        /// gives exactly one table with exactly one row; on PostgreSQL, several overloads with the
        /// same name give several rows and therefore null.
        /// </summary>
        private static async Task<SqlProcedureText> GetProcedureText(KsDbClientAsync client, string procedureName)
        {
            var data = await GetProcedureTextData(client, procedureName).ConfigureAwait(false);
            if (!(data is { Tables.Count: 1 } && data.Tables[0].Rows.Count == 1))
                return null;

            var row = data.Tables[0].Rows[0];
            return new SqlProcedureText(row["name"]?.ToString(), row["text"]?.ToString());
        }

        private static async Task<DataSet> GetProcedureTextData(KsDbClientAsync client, string procedureName)
        {
            // The name is placed inside a quoted SQL literal, so each single quote is doubled: O'x
            // becomes O''x.
            var escapedName = procedureName?.Replace("'", "''");
            switch (client.DataSourceType)
            {
                case DataSourceTypes.MsSql:
                    var query = $@"
select
    p.name as name, object_definition(p.object_id) as text
from sys.procedures as p
where (p.type = 'P') and (p.name = '{escapedName}')";
                    var data = await client.ExecuteDataSetTextAsync(query).ConfigureAwait(false);
                    return data;

                // PostgreSQL keeps these routines in pg_proc. ilike matches the name
                // case-insensitively, which matters because unquoted identifiers are folded to
                // lower case there while the constant is upper case.
                case DataSourceTypes.Npgsql:
                    var query2 = $@"
select
    p.proname as name, pg_get_functiondef(p.oid) as text
from pg_proc as p
where (p.proname ilike '{escapedName}');";
                    var data2 = await client.ExecuteDataSetTextAsync(query2).ConfigureAwait(false);
                    return data2;

                default:
                    throw new NotSupportedException($"Источник данных {client.DataSourceType} не поддерживается.");
            }
        }

        /// <summary>
        /// Reads the current definition first, then drops and recreates. If creation fails and
        /// there was no earlier procedure, the creation error is thrown. If the earlier text is
        /// restored, the creation error is still thrown, so the caller learns the new text was
        /// rejected. If restoring also fails, both errors are thrown together in an
        /// AggregateException, and no procedure of that name is left.
        /// </summary>
        private static async Task CreateProcedureSafe(KsDbClientAsync client, SqlProcedureText procedureText)
        {
            var existingProcedure = await GetProcedureText(client, procedureText.ProcedureName).ConfigureAwait(false);

            var exception = await CreateProcedure(client, procedureText).ConfigureAwait(false);
            if (exception is null)
                return;

            if (existingProcedure is null)
                throw exception;

            var exception2 = await CreateProcedure(client, existingProcedure).ConfigureAwait(false);
            if (exception2 is null)
                throw exception;

            throw new AggregateException(new[]
            {
                new Exception($"Ошибка при создании хранимой процедуры \"{procedureText.ProcedureName}\".", exception),
                new Exception(
                    $"Ошибка при восстановлении сохраненной хранимой процедуры \"{existingProcedure.ProcedureName}\".",
                    exception2)
            });

        }

        /// <summary>
        /// Drops first and then runs the creation text. An error from the creation is returned
        /// instead of thrown, so CreateProcedureSafe can decide whether to restore. Errors from the
        /// drop itself, and unsupported data sources, are still thrown.
        /// </summary>
        private static async Task<Exception> CreateProcedure(KsDbClientAsync client, SqlProcedureText procedureText)
        {
            if (client.DataSourceType == DataSourceTypes.MsSql || client.DataSourceType == DataSourceTypes.Npgsql)
            {
                await DropProcedure(client, procedureText.ProcedureName).ConfigureAwait(false);
                try
                {
                    await client.ExecuteNonQueryTextAsync(procedureText.GetProcedureText()).ConfigureAwait(false);
                }
                catch (Exception e)
                {
                    return e;
                }
                return null;
            }
            throw new NotSupportedException($"Источник данных {client.DataSourceType} не поддерживается.");
        }

        /// <summary>
        /// The name is checked before it is placed in the SQL text, because it goes in as an
        /// identifier and cannot be escaped like a literal. MS SQL looks in sysobjects under the
        /// dbo schema for an object that is a procedure; PostgreSQL drops a function by name with
        /// if exists.
        /// </summary>
        private static async Task DropProcedure(KsDbClientAsync client, string procedureName)
        {
            EnsureProcedureName(procedureName);
            switch (client.DataSourceType)
            {
                case DataSourceTypes.MsSql:
                    var dropPrcedure = $@"
if exists (select * from dbo.sysobjects where (id = object_id(N'dbo.{procedureName}')) and (objectproperty(id,N'IsProcedure') = 1))
    drop procedure dbo.{procedureName}
";
                    await client.ExecuteNonQueryTextAsync(dropPrcedure).ConfigureAwait(false);
                    break;

                case DataSourceTypes.Npgsql:
                    var dropFunction = $"drop function if exists {procedureName};";
                    await client.ExecuteNonQueryTextAsync(dropFunction).ConfigureAwait(false);
                    break;

                default:
                    throw new NotSupportedException($"Источник данных {client.DataSourceType} не поддерживается.");
            }

        }

        /// <summary>
        /// Accepts a name that starts with a letter or underscore and continues with letters,
        /// digits, underscores or dollar signs. SMEV_USERS_IMPORT passes, while 1abc, dbo.proc or
        /// an empty string throw ArgumentException. char.IsLetter accepts letters of any alphabet,
        /// not only Latin ones.
        /// </summary>
        private static void EnsureProcedureName(string procedureName)
        {
            if (string.IsNullOrEmpty(procedureName)
                || !(char.IsLetter(procedureName[0]) || procedureName[0] == '_')
                || !procedureName.All(c => char.IsLetterOrDigit(c) || c == '_' || c == '$'))
                throw new ArgumentException($"Недопустимое имя хранимой процедуры \"{procedureName}\".", nameof(procedureName));
        }


        public async Task<HtmlResult> LoadEgrnObjFromExcel(
            CommandArguments arguments,
            int linkEgrnReq,
            DataTableResult egrnObjData,
            CancellationToken cancellationToken)
        {
            using var client = await m_ksDbClientFactory.GetDbClientAsync(arguments, cancellationToken)
                .ConfigureAwait(false);

            // The Excel rows go into a temporary table before the request link is added and the
            // procedure runs. The DataSet is returned alongside the HTML.
            await client.CreateTempTableAsync(egrnObjData).ConfigureAwait(false);

            client.AddParameter("LinkEgrnReq", linkEgrnReq);
            var data = await client.ExecuteDataSetSpAsync("dbo.RR_EGRN_STATEMENT_REQ_ADD_OBJS", 1).ConfigureAwait(false);
            var htmlResult = await GetHtmlCodeAsync(client, data).ConfigureAwait(false);
            htmlResult.Data = data;
            return htmlResult;
        }
    }
}
