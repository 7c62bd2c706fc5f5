/*
 * Stores and reads saved report forms and their tasks in the database, mostly by calling stored
 * procedures and wrapping each DataSet in a DataSetResult. Two methods stage rows in a '#'
 * temporary table and then run a command on the same open connection, because such a table exists
 * only for that connection's session. SaveDataSvodAsync stages rows from a caller's DataSet on the
 * adapter's own database. LoadListReportAsync reads the user's departments locally, stages them on
 * a second data source opened through the session provider, and queries saved forms there.
 * GetDataReportAsync combines three private queries into one PrintData, and the remaining methods
 * each run one statement.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Allabex.Core.DomainObjects;
using Allabex.Core.DomainObjects.Abstract.Adapters;
using Allabex.Core.DomainObjects.Adapters;
using Allabex.Core.DomainObjects.DataHelpers;
using Allabex.Core.DomainObjects.Results;
using Allabex.Core.Data;
using Allabex.Core.Data.Client;
using Allabex.DbClient;
using Allabex.Reports.DomainObjects.ReportManager;
using Allabex.Reports.DomainObjects.ReportManager.TaskArguments;
using Allabex.Smeta.DomainObjects.OutcomeIdentifiers;
using Allabex.Smeta.DomainObjects.Utils;

namespace Allabex.Smeta.DomainObjects.Adapters
{
    /// <summary>
    /// Adapter for summary report lists, keyed by SvodIdentifier; the base class supplies Param,
    /// the Execute methods, temp-table helpers and the open connection used below.
    /// </summary>
    public class SvodAdapter : DocumentListAdapter<SvodIdentifier, DocumentListOutcome>
    {
        /// <summary>
        /// Used only by LoadListReportAsync, to open a session against a data source other than
        /// this adapter's own.
        /// </summary>
        private readonly DbSessionProvider m_dbSessionProvider;

        #region Constructor

        public SvodAdapter(IAdapterContext context, SettingsAdapter settingsAdapter,
            HtmlReportAdapter htmlReportAdapter, ObjectsAdapter objectsAdapter,
            DbSessionProvider dbSessionProvider)
            : base(context, settingsAdapter, htmlReportAdapter, objectsAdapter)
        {
            m_dbSessionProvider = dbSessionProvider;
        }
        #endregion Constructor



        #region Public Methods

        /// <summary>
        /// Expects table 0 of dataSet to describe columns through its ColumnName, DataTypeName and
        /// ColumnSize fields, and table 1 to hold the rows. For structure rows (Code, varchar, 20)
        /// and (Link, int) the column definitions become "Code varchar(20)" and "Link int", and the
        /// name list becomes "Code,Link". Those rows are loaded into a temp table before
        /// safeFromMacros runs as plain SQL text, with CODE_FORM and cObjCode bound as parameters.
        /// </summary>
        public async Task<EmptyResult> SaveDataSvodAsync(DataSet dataSet, string safeFromMacros, string codeForm, SvodIdentifier identifier, CancellationToken cancellationToken = default)
        {
            var values = new List<string[]>();
            var tableName = "#TempReportList";
            var columnsList = new List<string>();
            string columnsNames = "";
            using (var dtReportStructure = dataSet.Tables[0])
            {
                foreach (DataRow row in dtReportStructure.Rows)
                {
                    var rowTypesSql = row["ColumnName"]?.ToString() + " " + row["DataTypeName"]?.ToString();
                    // Only varchar, matched case-insensitively, gets a length appended; every
                    // other type name is used exactly as given.
                    if (row["DataTypeName"].ToString().Equals("varchar", StringComparison.InvariantCultureIgnoreCase))
                    {
                        rowTypesSql = rowTypesSql + "(" + row["ColumnSize"]?.ToString() + ")";
                    }


                    columnsList.Add(rowTypesSql);
                    columnsNames = columnsNames + row["ColumnName"]?.ToString() + ",";
                }
            }

            // Drops the trailing comma left by the loop; the list stays empty when table 0 has no
            // rows.
            if (columnsNames.Length > 0)
            {
                columnsNames = columnsNames.Substring(0, columnsNames.Length - 1);
            }

            // The temp table is created, filled and then read by the final command on this one
            // connection, because a '#' table is dropped when its session ends.
            using (var connection = await GetOpenConnectionAsync(cancellationToken).ConfigureAwait(false))
            {
                // The name returned by the helper replaces the requested one, and the insert below
                // uses it.
                tableName = await CreateTempTableAsync(tableName, connection, transaction: null, columns: columnsList.ToArray(), cancellationToken: cancellationToken).ConfigureAwait(false);

                foreach (DataRow data in dataSet.Tables[1].Rows)
                {
                    // Turns one data row into string values in the order of columnsNames,
                    // formatted for this adapter's data source type.
                    var rowValues = AdapterUtils.BuildRowValues(DataSource.DataSourceType, dataSet.Tables[1], columnsNames, data);
                    values.Add(rowValues.ToArray());
                }

                // The insert gets the full column definitions, not just the names, together with
                // every row collected above.
                await InsertValuesAsync(tableName, connection, transaction: null, collumns: columnsList.ToArray(), records: values, cancellationToken: cancellationToken).ConfigureAwait(false);

                var parCODE_FORM = Param("CODE_FORM", codeForm);
                var parcObjCode = Param("cObjCode", identifier.ObjectCode);

                if (codeForm == null)
                {
                    throw new ArgumentNullException(nameof(codeForm));
                }

                // The caller's SQL runs after the insert, so it can read the staged rows from the
                // temp table.
                await ExecuteNonQueryAsync(connection, CommandType.Text, safeFromMacros, cancellationToken, parCODE_FORM, parcObjCode).ConfigureAwait(false);
            }

            return new EmptyResult();
        }

        /// <summary>
        /// Runs the caller's query text unchanged and returns every result table it produces.
        /// </summary>
        public async Task<DataSetResult> GetDataFileAsync(string query, CancellationToken cancellationToken = default)
        {
            DataSet ds = await ExecuteDataSetAsync(cancellationToken: cancellationToken, commandText: query).ConfigureAwait(false);
            return new DataSetResult(ds);
        }

        /// <summary>
        /// Reads the whole file at path into memory and writes it to the File column of the
        /// Reports_Smeta rows whose Link_saved_form matches, setting Changed to timeStamp. If the
        /// file cannot be read, the exception is thrown before any database work starts.
        /// </summary>
        public async Task<EmptyResult> SaveCalcReportAsync(string path, string linkSavedForm, object timeStamp, CancellationToken cancellationToken = default)
        {
            var query = "Update [Reports_Smeta] set  [File]=@file_data,Changed=@Changed where [Link_saved_form]=@link_saved_form";
            DbParameter parFileData = Param("file_data", DBNull.Value);
            // Both byte-valued parameters are created with DBNull and retyped as Binary before
            // their real values are set.
            parFileData.DbType = DbType.Binary;
            parFileData.Value = File.ReadAllBytes(path);
            DbParameter parChanged = Param("Changed", DBNull.Value);
            parChanged.DbType = DbType.Binary;
            parChanged.Value = timeStamp;
            DbParameter parLinkSavedForm = Param("link_saved_form", linkSavedForm);

            await ExecuteNonQueryAsync(cancellationToken: cancellationToken, commandText: query, parameters: new[] { parFileData, parChanged, parLinkSavedForm }).ConfigureAwait(false);

            return new EmptyResult();
        }

        /// <summary>
        /// Returns the result of dbo.SI_SELECT_SAVED_FORM_CHANGES for one saved form link, with a
        /// 255 second timeout.
        /// </summary>
        public async Task<DataSetResult> GetReportFormForCheckAsync(string linkSavedForm, CancellationToken cancellationToken = default)
        {
            var parvcLinkList = Param("vcLinkList", linkSavedForm);
            DataSet ds = await ExecuteDataSetAsync(cancellationToken: cancellationToken, commandType: CommandType.StoredProcedure, commandText: "dbo.SI_SELECT_SAVED_FORM_CHANGES", commandTimeout: 255, parameters: parvcLinkList).ConfigureAwait(false);

            return new DataSetResult(ds);
        }

        /// <summary>
        /// Calls dbo.SI_DELETE_TASK for the saved form and form links, passing the user name from
        /// the current data source's connection settings.
        /// </summary>
        public async Task<DataSetResult> DeleteReportSvodAsync(int savedFormLink, int linkForm, CancellationToken cancellationToken = default)
        {
            var parSavedFormLink = Param("@iLinkSavedForm ", savedFormLink);
            var parLinkForm = Param("@iLINK_FORM", linkForm);
            var DataSourceConnectionSettings = DataSource.ConnectionSettings;
            var parUserName = Param("@USER_NAME ", DataSourceConnectionSettings.UserName);

            DataSet ds = await ExecuteDataSetAsync(cancellationToken: cancellationToken, commandType: CommandType.StoredProcedure, commandText: "dbo.SI_DELETE_TASK", commandTimeout: 255, parameters: new[] { parSavedFormLink, parLinkForm, parUserName }).ConfigureAwait(false);

            return new DataSetResult(ds);
        }

        /// <summary>
        /// Sets the status of a summary task through dbo.SI_CHANGE_TASK_STATUS; here the status is
        /// passed as a string, unlike the integer status of the Smeta variant.
        /// </summary>
        public async Task<DataSetResult> ChangeTaskStatusSvodAsync(int linkSavedForm, string dataStatus, CancellationToken cancellationToken = default)
        {
            var parLinkSavedForm = Param("@iLinkSavedForm ", linkSavedForm);
            var parReportStatus = Param("@vReportStatus", dataStatus);

            var ds = await ExecuteDataSetAsync(cancellationToken: cancellationToken, commandType: CommandType.StoredProcedure, commandText: "dbo.SI_CHANGE_TASK_STATUS", commandTimeout: 255, parameters: new[] { parLinkSavedForm, parReportStatus });

            return new DataSetResult(ds);
        }

        /// <summary>
        /// Uses the same procedure as ChangeTaskStatusSmetaAsync but fixes the status at -1 and
        /// bMode at 1, while that method passes the caller's status with bMode 0.
        /// </summary>
        public async Task<DataSetResult> DeleteReportSmetaAsync(int savedFormLink, CancellationToken cancellationToken = default)
        {
            var parSavedFormLink = Param("@iLinkSavedForm ", savedFormLink);
            var parLinkStatus = Param("@iLinkStatus", -1);
            var parMode = Param("@bMode", 1);

            DataSet ds = await ExecuteDataSetAsync(cancellationToken: cancellationToken, commandType: CommandType.StoredProcedure, commandText: "dbo.REPORTS_SQL_UPDATE ", commandTimeout: 255, parameters: new[] { parSavedFormLink, parLinkStatus, parMode }).ConfigureAwait(false);

            return new DataSetResult(ds);
        }

        public async Task<DataSetResult> ChangeTaskStatusSmetaAsync(int linkSavedForm, int linkStatus, CancellationToken cancellationToken = default)
        {
            var parSavedFormLInk = Param("@iLinkSavedForm ", linkSavedForm);
            var parLinkStatus = Param("@iLinkStatus", linkStatus);
            var parMode = Param("@bMode", 0);

            DataSet ds = await ExecuteDataSetAsync(cancellationToken: cancellationToken, commandType: CommandType.StoredProcedure, commandText: "dbo.REPORTS_SQL_UPDATE ", commandTimeout: 255, parameters: new DbParameter[] { parSavedFormLInk, parLinkStatus, parMode }).ConfigureAwait(false);

            return new DataSetResult(ds);
        }

        /// <summary>
        /// Mode 1 of dbo.RA_PRINT_SAVED_FORM_SELECT returns the print data; the flag is sent as 1
        /// or 0 instead of a boolean.
        /// </summary>
        private async Task<DataSet> GetPrintDataAsync(int linkSavedForm, bool excludeEmptyRows, CancellationToken cancellationToken)
        {
            var parMode = Param("tMode", ParameterDirection.Input, 1, sourceColumn: false);
            var parSavedFormLink = Param("iLINK_SAVED_FORM", ParameterDirection.Input, linkSavedForm, sourceColumn: false);
            var parExcludeEmptyRows = Param("bExcludeEmptyRows", ParameterDirection.Input, excludeEmptyRows ? 1 : 0, sourceColumn: false);

            DataSet ds = await ExecuteDataSetAsync(
                                                   cancellationToken: cancellationToken,
                                                   commandType: CommandType.StoredProcedure,
                                                   commandText: "dbo.RA_PRINT_SAVED_FORM_SELECT",
                                                   commandTimeout: 255,
                                                   parameters: new[] { parMode, parSavedFormLink, parExcludeEmptyRows }).ConfigureAwait(false);

            // Names the tables by position starting at one, so three result sets become C_DATA1,
            // C_DATA2 and C_DATA3.
            foreach (DataTable tbl in ds.Tables)
            {
                tbl.TableName = $"C_DATA{ds.Tables.IndexOf(tbl) + 1}";
            }

            return ds;
        }

        /// <summary>
        /// Calls the same procedure as GetPrintDataAsync in mode 0, without the empty-row flag, and
        /// returns its tables under their default names.
        /// </summary>
        private async Task<DataSet> GetSettingsAsync(int savedFormLink, CancellationToken cancellationToken)
        {
            var parMode = Param("tMode", ParameterDirection.Input, 0, sourceColumn: false);
            var parLinkSavedForm = Param("iLINK_SAVED_FORM", ParameterDirection.Input, savedFormLink, sourceColumn: false);

            var ds = await ExecuteDataSetAsync(
                                         cancellationToken: cancellationToken,
                                         commandType: CommandType.StoredProcedure,
                                         commandText: "RA_PRINT_SAVED_FORM_SELECT",
                                         commandTimeout: 1,
                                         parameters: new[] { parMode, parLinkSavedForm });

            return ds;
        }

        /// <summary>
        /// Looks up a template by name with dbo.m_get_shabl_prop, mapping useAppServer to nMode 1
        /// or 0.
        /// </summary>
        private async Task<DataSet> GetTemplateAsync(string templateName, bool useAppServer, CancellationToken cancellationToken)
        {
            return await ExecuteDataSetAsync(
                                          cancellationToken: cancellationToken,
                                          commandType: CommandType.StoredProcedure,
                                          commandText: "dbo.m_get_shabl_prop",
                                          commandTimeout: 8,
                                          parameters: new[] { Param("Shabl", templateName), Param("nMode", useAppServer ? 1 : 0) });
        }

        /// <summary>
        /// Get report data for generation
        /// </summary>
        public async Task<PrintData> GetDataReportAsync(int linkSavedForm, bool excludeEmptyRows, string templateName, CancellationToken cancellationToken = default)
        {
            // The three queries are awaited one after another in initializer order: print data,
            // then settings, then the template, which is always requested with useAppServer false.
            var result = new PrintData
            {
                Data = await GetPrintDataAsync(linkSavedForm, excludeEmptyRows, cancellationToken).ConfigureAwait(false),
                Nastr = await GetSettingsAsync(linkSavedForm, cancellationToken).ConfigureAwait(false),
                Template = new Template
                {
                    TemplateData = await GetTemplateAsync(templateName: templateName, useAppServer: false, cancellationToken).ConfigureAwait(false)
                }
            };

            return result;
        }

        #endregion Public Methods

        #region Overrides
        /// <summary>
        /// Lists reports for the identifier's object code through dbo.REPORTS_SQL_LIST and places
        /// the DataSet in the outcome without changing it.
        /// </summary>
        public override async Task<DocumentListOutcome> LoadOutcomeAsync(SvodIdentifier identifier, CancellationToken cancellationToken = default)
        {
            var documentList = new DocumentListOutcome();

            var parObjCode = Param("cObjCode", ParameterDirection.Input, identifier.ObjectCode, sourceColumn: false);

            var Data = await ExecuteDataSetAsync(
                cancellationToken: cancellationToken,
                commandType: CommandType.StoredProcedure,
                commandText: "dbo.REPORTS_SQL_LIST",
                commandTimeout: 1,
                parameters: new[] { parObjCode }
            );
            documentList.Data = Data;

            return documentList;
        }

        /// <summary>
        /// Reads the departments available to the current user from the local database, copies them
        /// into #SmetaOrgList on remoteDataSource, and then runs dbo.SI_SELECT_SAVED_FORM there for
        /// codeForm. Only the remote procedure's results are returned; the department rows serve as
        /// input to it.
        /// </summary>
        public async Task<DataSetResult> LoadListReportAsync(DataSource remoteDataSource, string codeForm, CancellationToken cancellationToken = default)
        {
            var departmentsDS = new DataSet();

            DataTable departmentsCommon = null;

            using (DbConnection connLocal = await GetOpenConnectionAsync(cancellationToken).ConfigureAwait(false))
            {
                // Selects only departments whose link appears in dbo.USER_DEPARTMENTS(default).
                using (DbDataReader pretendentReader = await ExecuteDataReaderAsync(connLocal, CommandType.Text,
                                      commandText: "select Link,Code,Inn,KPP,Name,Full_Name from  departments g  where exists(select * from dbo.USER_DEPARTMENTS(default) A where A.DEP_LINK = g.LINK)",
                                      commandTimeout: 255,
                                      cancellationToken: cancellationToken).ConfigureAwait(false))
                {
                    // Each result set adds its schema table first and then its data table. For the
                    // first set the count is 0, so the tables are named Tbl0 and TblData0 and sit
                    // at indexes 0 and 1, which is where the remote staging code below looks for
                    // them.
                    do
                    {
                        var departmentsSchems = pretendentReader.GetSchemaTable();
                        if (departmentsSchems != null)
                        {
                            departmentsCommon = new DataTable
                            {
                                TableName = "TblData" + departmentsDS.Tables.Count
                            };

                            departmentsSchems.TableName = "Tbl" + departmentsDS.Tables.Count;
                            departmentsDS.Tables.Add(departmentsSchems);
                            foreach (DataRow fldProps in departmentsSchems.Rows)
                            {
                                // Column names pass through FixColumnNameCase, and each column
                                // takes its CLR type from the schema row's DataType.
                                var columnName = ColumnNameFixer.FixColumnNameCase(fldProps["ColumnName"].ToString());
                                departmentsCommon.Columns.Add(columnName, (Type)fldProps["DataType"]);
                            }

                            while (pretendentReader.Read())
                            {
                                // Values are copied positionally into an array sized to
                                // FieldCount, so Rows.Add fills the columns in reader order.
                                var data = new Object[pretendentReader.FieldCount];
                                pretendentReader.GetValues(data);

                                departmentsCommon.Rows.Add(data);
                            }

                            departmentsDS.Tables.Add(departmentsCommon);
                        }
                    } while (await pretendentReader.NextResultAsync(cancellationToken).ConfigureAwait(false));
                }
            }

            var resultDS = new DataSet();
            var savedForms = new DataTable();

            // A separate session is opened on the other data source; everything in the block below
            // runs on that session's connection.
            DbSession remoteSessionReports = m_dbSessionProvider.CreateSession(dataSource: remoteDataSource);

            using (DbConnection connRemote = await remoteSessionReports.GetOpenConnectionAsync(cancellationToken).ConfigureAwait(false))
            {
                var values = new List<string[]>();
                var tablename = "#SmetaOrgList";
                var columnsList = new List<string>();
                string columnsNames = "";
                // Builds column definitions from the department schema table with the same varchar
                // rule as SaveDataSvodAsync.
                using (var dtReportStructure = departmentsDS.Tables[0])
                {
                    foreach (DataRow row in dtReportStructure.Rows)
                    {
                        var rowTypesSql = row["ColumnName"]?.ToString() + " " + row["DataTypeName"]?.ToString();
                        if (row["DataTypeName"].ToString().Equals("varchar", StringComparison.InvariantCultureIgnoreCase))
                        {
                            rowTypesSql = rowTypesSql + "(" + row["ColumnSize"]?.ToString() + ")";
                        }


                        columnsList.Add(rowTypesSql);
                        columnsNames = columnsNames + row["ColumnName"]?.ToString() + ",";
                    }
                }

                if (columnsNames.Length > 0)
                {
                    columnsNames = columnsNames.Substring(0, columnsNames.Length - 1);
                }

                tablename = await remoteSessionReports.CreateTempTableAsync(tablename, connRemote, transaction: null, columns: columnsList.ToArray(), cancellationToken: cancellationToken).ConfigureAwait(false);

                // For each department row, every name in the list is looked up in the data table.
                // DataColumnCollection falls back to a case-insensitive match there, which lets
                // raw schema names find columns renamed by FixColumnNameCase.
                foreach (DataRow data in departmentsDS.Tables[1].Rows)
                {
                    var columnsNamesList = columnsNames.Split(',');
                    var listvalues = new List<string>();
                    foreach (var col in columnsNamesList)
                    {
                        var column = departmentsDS.Tables[1].Columns[col.Trim()];
                        DataTypes TypeUse;
                        // Converts the value to a string suited to the remote data source type;
                        // the type reported through the out parameter is not used.
                        var value = DbUtilities.GetDbAwareValue(remoteSessionReports.ConnectionSettings.DataSourceType, data[column.ColumnName], out TypeUse);
                        listvalues.Add(value);
                    }
                    values.Add(listvalues.ToArray());
                }

                await remoteSessionReports.InsertValuesAsync(tablename, connRemote, transaction: null, collumns: columnsList.ToArray(), records: values, cancellationToken: cancellationToken).ConfigureAwait(false);

                var parCodeForm = remoteSessionReports.Param("code_form", codeForm);

                // The procedure runs on the same remote connection that holds #SmetaOrgList, so it
                // can read the staged departments.
                using (DbDataReader reader = await remoteSessionReports.ExecuteDataReaderAsync(connRemote, CommandType.StoredProcedure, commandText: "dbo.SI_SELECT_SAVED_FORM", commandTimeout: 1, cancellationToken: cancellationToken, parameters: new DbParameter[] { parCodeForm }).ConfigureAwait(false))
                {
                    do
                    {
                        var dataTableSchemas = reader.GetSchemaTable();
                        if (dataTableSchemas != null)
                        {
                            savedForms = new DataTable();
                            // The first schema table keeps the name the reader gives it, and later
                            // ones are named by the current table count; with two tables already
                            // added, the next becomes SchemaTable2.
                            if (resultDS.Tables.Count > 0)
                            {
                                dataTableSchemas.TableName = "SchemaTable" + resultDS.Tables.Count;
                            }
                            resultDS.Tables.Add(dataTableSchemas);

                            foreach (DataRow fldProps in dataTableSchemas.Rows)
                            {
                                var columnName = ColumnNameFixer.FixColumnNameCase(fldProps["ColumnName"].ToString());
                                savedForms.Columns.Add(columnName, (Type)fldProps["DataType"]);
                            }

                            // Data tables are added unnamed right after their schema table, so the
                            // result alternates schema and data tables, one pair per result set.
                            while (await reader.ReadAsync(cancellationToken).ConfigureAwait(false))
                            {
                                var data = new Object[reader.FieldCount];
                                reader.GetValues(data);

                                savedForms.Rows.Add(data);
                            }

                            resultDS.Tables.Add(savedForms);
                        }
                    } while (await reader.NextResultAsync(cancellationToken).ConfigureAwait(false));
                }
            }
            return new DataSetResult(resultDS);
        }
        #endregion Overrides
    }
}
