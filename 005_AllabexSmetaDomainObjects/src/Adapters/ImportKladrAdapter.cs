/*
 * Moves rows into the KLADR table and drives its update on the database. KladrToServer turns
 * KladrRow items into a DataTable whose rows all carry one batch Guid in row_id and bulk-writes it
 * under a raised command timeout. UpdateKladr runs three stored procedures in a fixed order and
 * returns the second one's return code. Both DeleteTempRows overloads remove every KLADR row with
 * a non-null ROW_ID, and GetSysLog renders an event report as HTML. Timeout changes are made on
 * the shared ConnectionSettings and undone in finally blocks.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Threading;
using Allabex.Core.Data;
using Allabex.Core.Data.Client;
using Allabex.Core.DomainObjects;
using Allabex.Core.DomainObjects.Abstract.Adapters;
using Allabex.Core.DomainObjects.Adapters;
using Allabex.Core.DomainObjects.DataHelpers;
using Allabex.Smeta.DomainObjects.SaveResults;
using Allabex.Smeta.DomainObjects.Utils;

namespace Allabex.Smeta.DomainObjects.Adapters
{
    /// <summary>
    /// Адаптер для поддержки действий, связанных с КЛАДР.
    /// </summary>
    public class ImportKladrAdapter : BaseDataAdapter
    {
        #region Константы

        /// <summary>
        /// Command timeout put on ConnectionSettings for the bulk write and the bulk delete in
        /// place of the caller's value, which is restored afterwards.
        /// </summary>
        private const int TIMEOUT = 10800;
        #endregion

        #region Конструкторы

        public ImportKladrAdapter(IAdapterContext context)
            : base(context)
        {
        }
        #endregion

        #region Методы

        /// <summary>
        /// Builds the in-memory table sent by WriteToServer. Only the eight text columns come from
        /// each KladrRow; the other six are filled by DefaultValue when NewRow is called, so every
        /// row gets link 0, user_added 0, row_id equal to guid and null link_self, type and
        /// link_oksm. Example: two input rows with batch Guid G yield two rows, both tagged G. An
        /// empty sequence yields a table with columns and no rows.
        /// </summary>
        private static DataTable CreateKladrTable(IEnumerable<KladrRow> rows, Guid guid)
        {
            var shortType = typeof (short);
            var stringType = typeof (string);
            var result = new DataTable();
            result.Columns.Add("link", shortType).DefaultValue = 0;
            result.Columns.Add("link_self", shortType).DefaultValue = DBNull.Value;
            result.Columns.Add("code", stringType);
            result.Columns.Add("name", stringType);
            result.Columns.Add("socr", stringType);
            result.Columns.Add("p_index", stringType);
            result.Columns.Add("gninmb", stringType);
            result.Columns.Add("uno", stringType);
            result.Columns.Add("ocatd", stringType);
            result.Columns.Add("korp", stringType).DefaultValue = DBNull.Value;
            result.Columns.Add("type", shortType).DefaultValue = DBNull.Value;
            result.Columns.Add("user_added", shortType).DefaultValue = 0;
            result.Columns.Add("link_oksm", shortType).DefaultValue = DBNull.Value;
            result.Columns.Add("row_id", typeof (Guid)).DefaultValue = guid;
            foreach (var r in rows)
            {
                var row = result.NewRow();
                row["code"] = r.Code;
                row["name"] = r.Name;
                row["socr"] = r.Socr;
                row["p_index"] = r.Index;
                row["gninmb"] = r.Gninmb;
                row["uno"] = r.Uno;
                row["ocatd"] = r.Ocatd;
                row["korp"] = r.Korp;
                result.Rows.Add(row);
            }
            return result;
        }

        /// <summary>
        /// Отправка данных КЛАДР на сервер.
        /// </summary>
        /// <param name="arguments">Параметры выполнения.</param>
        /// <param name="cancellationToken">Для отмены.</param>
        /// <returns>Результат операции.</returns>
        public BaseSmetaSaveResult KladrToServer(CommandArguments arguments, CancellationToken cancellationToken = default(CancellationToken))
        {
            // Argument 0 must be an IEnumerable<KladrRow> and argument 1 a Guid; other types make
            // these casts throw before any connection opens.
            var rows = (IEnumerable<KladrRow>)arguments.Arguments[0];
            var guid = (Guid)arguments[1];
            var kladr = CreateKladrTable(rows, guid);
            // The argument array is cleared once the table holds the data, so the caller's
            // CommandArguments no longer references the rows.
            arguments.Arguments = null;
            var oldTimeout = arguments.ConnectionSettings.CommandTimeout;
            try
            {
                using (var connection = DataProvider.GetOpenConnection(arguments))
                {
                    // The timeout is raised only after the connection opens; the outer finally
                    // restores oldTimeout even if opening or writing fails.
                    arguments.ConnectionSettings.CommandTimeout = TIMEOUT;
                    try
                    {
                        DataProvider.WriteToServer(arguments, connection, kladr, "kladr");
                    }
                    catch (Exception)
                    {
                        // On a failed write the partly written data is removed on the same
                        // connection before the exception is rethrown; this delete also removes
                        // any other rows with a non-null ROW_ID, and if it throws, its exception
                        // replaces the original one.
                        DeleteTempRows(arguments, connection);
                        throw;
                    }
                }
                return new BaseSmetaSaveResult();
            }
            finally
            {
                arguments.ConnectionSettings.CommandTimeout = oldTimeout;
            }
        }

        /// <summary>
        /// Runs dbo.X_KLADR_UPDATE, dbo.X_KLADR_UPDATE_LINK_SELF and dbo.KLADR_COMPLETE_UPDATE in
        /// that order on one connection under the caller's own timeout. Only the second procedure
        /// gets the return-value parameter, and its Int32 value becomes the result code.
        /// </summary>
        public BaseSmetaSaveResult UpdateKladr(CommandArguments arguments, CancellationToken cancellationToken = default(CancellationToken))
        {
            var returnCodeParameter = AdapterUtils.SetType(DataProvider.CreateParameter(arguments, "ret",
                        ParameterDirection.ReturnValue, null), DbType.Int32);
            using (var connection = DataProvider.GetOpenConnection(arguments))
            {
                DataProvider.ExecuteNonQuery(
                    arguments,
                    connection,
                    CommandType.StoredProcedure,
                    "dbo.X_KLADR_UPDATE",
                    DataProvider.CreateParameter(arguments, "cAppName", "smart"));
                DataProvider.ExecuteNonQuery(
                    arguments,
                    connection,
                    CommandType.StoredProcedure,
                    "dbo.X_KLADR_UPDATE_LINK_SELF",
                    returnCodeParameter);
                DataProvider.ExecuteNonQuery(
                    arguments,
                    connection,
                    CommandType.StoredProcedure,
                    "dbo.KLADR_COMPLETE_UPDATE");
            }
            return new BaseSmetaSaveResult((int)returnCodeParameter.Value);
        }

        /// <summary>
        /// Удалить временные строки из базы данных.
        /// </summary>
        /// <param name="arguments">Параметры.</param>
        /// <param name="connection">Соединение.</param>
        private static void DeleteTempRows(CommandArguments arguments, DbConnection connection)
        {
            // Deletes by presence of ROW_ID, not by batch Guid, so every staged batch is removed
            // at once.
            DataProvider.ExecuteNonQuery(
                arguments,
                connection,
                CommandType.Text,
                "DELETE FROM KLADR WHERE ROW_ID IS NOT NULL");
        }

        /// <summary>
        /// Удалить временные строки из таблицы.
        /// </summary>
        /// <param name="arguments">Параметры.</param>
        /// <param name="cancellationToken">Для отмены.</param>
        /// <returns>Результат операции.</returns>
        public BaseSmetaSaveResult DeleteTempRows(CommandArguments arguments,
            CancellationToken cancellationToken = default (CancellationToken))
        {
            // Raises the timeout for the delete and puts the caller's value back in finally
            // whether or not the delete succeeds; the private overload is given a null connection.
            var oldTimeout = arguments.ConnectionSettings.CommandTimeout;
            try
            {
                arguments.ConnectionSettings.CommandTimeout = TIMEOUT;
                DeleteTempRows(arguments, null);
                return new BaseSmetaSaveResult();
            }
            finally
            {
                arguments.ConnectionSettings.CommandTimeout = oldTimeout;
            }
        }

        public HtmlResult GetSysLog(CommandArguments arguments, CancellationToken cancellationToken = default(CancellationToken))
        {
            using (var connection = DataProvider.GetOpenConnection(arguments))
            {
                var dataSet = DataProvider.ExecuteDataSet(
                    arguments,
                    connection,
                    CommandType.StoredProcedure,
                    "dbo.x_events_get_info_kladr",
                    1);
                // HtmlReportHelper receives the same open connection along with the DataSet; the
                // connection is disposed only after the HTML has been built.
                var code = HtmlReportHelper.GetHtmlCode(arguments, connection, dataSet);
                return code;
            }
        }
        #endregion
    }
}
