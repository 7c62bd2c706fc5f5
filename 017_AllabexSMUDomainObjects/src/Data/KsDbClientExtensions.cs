/*
 * Extension methods on KsDbClient that forward the client's Arguments and Connection to helpers
 * expecting them separately. The helpers cover temp-table creation from DataTable schemas, user
 * settings through SettingsAdapter, sys values and links through CommandArgumentsExtensions, bulk
 * writes through DataProvider.WriteToServer, and HTML report building. Because client.Connection
 * is passed each time, these calls share the client's connection. A DataSourceTypes extension
 * builds a NotSupportedException for unhandled source types.
 */
using System;
using System.Data;
using System.Data.Common;
using System.Linq;
using Allabex.Core.Collections;
using Allabex.Core.Configuration;
using Allabex.Core.Data.Client;
using Allabex.Core.DomainObjects;
using Allabex.Core.DomainObjects.Adapters;
using Allabex.Core.DomainObjects.DataHelpers;

namespace Allabex.SMU.DomainObjects.Data
{
    public static class KsDbClientExtensions
    {
        public static void CreateTempTable(this KsDbClient client, DataSet data)
        {
            CreateTempTable(client, null, data);
        }

        /// <summary>
        /// Creates one table per DataTable, in the DataSet's Tables order, all under the same
        /// transaction. Passing a null transaction is allowed, as the DataSet-only overload does.
        /// </summary>
        public static void CreateTempTable(this KsDbClient client, DbTransaction transaction, DataSet data)
        {
            foreach (DataTable table in data.Tables.Cast<DataTable>())
            {
                CreateTempTable(client, transaction, table);
            }
        }

        public static void CreateTempTable(this KsDbClient client, DataTable table)
        {
            CreateTempTable(client, null, table);
        }

        /// <summary>
        /// The CREATE script comes from the client's SQLScriptGen, based on the table, and runs as
        /// a text command.
        /// </summary>
        public static void CreateTempTable(this KsDbClient client, DbTransaction transaction, DataTable table)
        {
            string createScript = client.SQLScriptGen.TempTableScript(table);
            client.ExecuteNonQueryText(transaction, createScript);
        }

        /// <summary>
        /// The SettingsUser value is cast to its int form before reaching SettingsAdapter; GetValue
        /// and SetValue do the same.
        /// </summary>
        public static int GetCaseValue(this KsDbClient client, string objCode, string propCode, SettingsUser user)
        {
            return SettingsAdapter.GetCaseValue(client.Arguments, client.Connection, objCode, propCode, (int) user);
        }

        public static string GetValue(this KsDbClient client, string objCode, string propCode, SettingsUser user)
        {
            return SettingsAdapter.GetValue(client.Arguments, client.Connection, objCode, propCode, (int) user);
        }

        public static void SetValue(this KsDbClient client, string objCode, string propCode, string propValue, SettingsUser user)
        {
            SettingsAdapter.SetValue(client.Arguments, client.Connection, objCode, propCode, propValue, (int) user);
        }

        /// <summary>
        /// Forwards the pair list with the client's connection, so the values go through the same
        /// connection as the client's other commands.
        /// </summary>
        public static void InsertSysValues(this KsDbClient client, DbParameter pRid,
            System.Collections.Generic.List<System.Collections.Generic.KeyValuePair<string, object>> values)
        {
            CommandArgumentsExtensions.InsertSysValues(client.Arguments, client.Connection, pRid, values);
        }

        public static void InsertSysValues(this KsDbClient client, DbParameter pRid,
            SerializableStringDictionary values)
        {
            CommandArgumentsExtensions.InsertSysValues(client.Arguments, client.Connection, pRid, values);
        }

        public static SaveResult DeleteSysValues(this KsDbClient client, DbParameter pRid)
        {
            return CommandArgumentsExtensions.DeleteSysValues(client.Arguments, client.Connection, pRid);
        }

        public static void InsertSysLinks(this KsDbClient client, DbParameter pRid, System.Collections.Generic.List<int> links)
        {
            CommandArgumentsExtensions.InsertSysLinks(client.Arguments, client.Connection, pRid, links);
        }

        public static void InsertSysLinks(this KsDbClient client, DbParameter pRid, System.Collections.Generic.List<string> links)
        {
            CommandArgumentsExtensions.InsertSysLinks(client.Arguments, client.Connection, pRid, links);
        }

        public static SaveResult DeleteSysLinks(this KsDbClient client, DbParameter pRid)
        {
            return CommandArgumentsExtensions.DeleteSysLinks(client.Arguments, client.Connection, pRid);
        }

        /// <summary>
        /// When columnMappings is omitted, null is forwarded to DataProvider.WriteToServer.
        /// </summary>
        public static void WriteToServer(this KsDbClient client, DataTable sourceTable,
            string destinationTableName,
            System.Collections.Specialized.OrderedDictionary columnMappings = null)
        {
            DataProvider.WriteToServer(client.Arguments, client.Connection,
                sourceTable, destinationTableName, columnMappings);
        }

        /// <summary>
        /// The returned Data is always set to the input DataSet. Result is overwritten only when a
        /// value is supplied; otherwise the value set by HtmlReportHelper stays.
        /// </summary>
        public static HtmlResult GetHtmlCode(this KsDbClient client, DataSet data, int? result = null)
        {
            var htmlResult = HtmlReportHelper.GetHtmlCode(client.Arguments, client.Connection, data);
            htmlResult.Data = data;

            if (result != null)
            {
                htmlResult.Result = result.Value;
            }

            return htmlResult;
        }

        /// <summary>
        /// Returns the exception instead of throwing it, so callers write "throw
        /// type.NotSupportedException()". The message says the source type is not supported.
        /// </summary>
        public static Exception NotSupportedException(this DataSourceTypes dataSourceType)
        {
            return new NotSupportedException(string.Format("Тип источника {0} не поддерживается.", dataSourceType));
        }
    }
}
