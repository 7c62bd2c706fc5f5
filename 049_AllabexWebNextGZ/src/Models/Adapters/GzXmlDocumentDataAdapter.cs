/*
 * Wraps stored procedures and settings lookups in async methods. Each method builds a parameter
 * list and passes it to the execute helpers of BaseDataAdapter. Most optional arguments are added
 * only when they carry a value, so the procedure receives just the parameters that were supplied.
 * Methods that take a list of links or a dictionary of extra values first write them under a RID
 * parameter on one open connection. They then run the procedure with that key and remove the
 * staged rows in a finally block on the same connection. ChangeAnalitycSignAsync writes rows into
 * a temp table inside a transaction, commits, and then builds an HTML result from the returned
 * data.
 */
using Allabex.Core.Collections;
using Allabex.Core.DomainObjects;
using Allabex.Core.DomainObjects.Abstract.Adapters;
using Allabex.Core.DomainObjects.Adapters;
using Allabex.Core.DomainObjects.DataHelpers;
using Allabex.DbClient;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace Allabex.WebNext.GZ.Models.Adapters
{
    /// <summary>
    /// Declares no fields of its own. Each method opens its own connection, takes one from the
    /// caller, or passes null to the helper.
    /// </summary>
    public class GzXmlDocumentDataAdapter : BaseDataAdapter
    {
        public GzXmlDocumentDataAdapter(IAdapterContext context) : base(context) { }

        /// <summary>
        /// Stages the links with InsertSysLinksAsync, runs wt_primary_list keyed by the RID, and
        /// returns its DataSet. The staged links are deleted even when the procedure throws.
        /// </summary>
        public async Task<DataSet> PrimaryInfoByLinkAsync(List<int> links, string objCode, CancellationToken cancellationToken)
        {
            // The connection is opened before the try, so the delete in the finally runs on the
            // same connection as the insert. The await using disposes it only after that finally
            // has finished.
            await using var connect = await GetOpenConnectionAsync(cancellationToken);
            DbParameter rid = Param("RID", Guid.Empty);
            try
            {
                await InsertSysLinksAsync(connect, rid, links, cancellationToken);

                List<DbParameter> parameters = new List<DbParameter>();

                // rid.Value is read after InsertSysLinksAsync has run, so the procedure receives
                // whatever value that call left in the parameter, not necessarily the Guid.Empty
                // it started with.
                if (rid != null) parameters.Add(Param("cRID", rid.Value));
                if (!string.IsNullOrEmpty(objCode)) parameters.Add(Param("cDocCode", objCode));

                return await ExecuteDataSetAsync(connect, CommandType.StoredProcedure, "wt_primary_list", 1, cancellationToken, parameters.ToArray());
            }
            finally
            {
                await DeleteSysLinksAsync(connect, rid, cancellationToken);
            }
        }

        /// <summary>
        /// Reads the integer case value of the named setting through the supplied SettingsAdapter.
        /// The optional connection is passed through unchanged, so the read can share a caller's
        /// connection.
        /// </summary>
        public async Task<int> GetCaseOOSGz(SettingsAdapter settingsAdapter, DbConnection connection = null, CancellationToken token = default)
        {
            return await settingsAdapter.GetCaseValueAsync(connection, "NASTR_GZW_OOS_ATTACHED_FILES", "CASE_VALUE", 0, token);
        }

        public async Task<int> GetCaseCopySendAllFiles(SettingsAdapter settingsAdapter, DbConnection connection = null, CancellationToken token = default)
        {
            return await settingsAdapter.GetCaseValueAsync(connection, "NASTR_GZW_COPY_SEND_ALL_FILES", "CASE_VALUE", 0, token);
        }

        /// <summary>
        /// creditLink and templateLink are always sent. Every string argument is sent only when it
        /// is non-empty.
        /// </summary>
        public async Task<DataSet> GetDocumentTypeAsync(int creditLink, string codeFile, string generateMode, List<int> links, string cDocCode,
            int templateLink, string paramNames, string paramValues, CancellationToken token = default)
        {
            await using var connect = await GetOpenConnectionAsync(token);

            List<DbParameter> pars = new List<DbParameter>();
            // The links become one comma-separated string, for example [5, 12, 7] gives "5,12,7".
            // An empty list gives "", so _cLinks is left out. A null list makes string.Join throw
            // before any parameter is added.
            var cLinks = string.Join(",", links);
            pars.Add(Param("_nCreditLink", creditLink));

            if (!string.IsNullOrEmpty(codeFile))
                pars.Add(Param("_cCodeFile", codeFile));
            if (!string.IsNullOrEmpty(generateMode))
                pars.Add(Param("_cMode", generateMode));
            if (!string.IsNullOrEmpty(cLinks))
                pars.Add(Param("_cLinks", cLinks));
            if (!string.IsNullOrEmpty(cDocCode))
                pars.Add(Param("_cDocCode", cDocCode));

            pars.Add(Param("nTemplateLink", templateLink));
            if (!string.IsNullOrEmpty(paramNames))
                pars.Add(Param("_cParamNames", paramNames));
            if (!string.IsNullOrEmpty(paramValues))
                pars.Add(Param("_cParamValues", paramValues));


            return await ExecuteDataSetAsync(connect, CommandType.StoredProcedure, "GZW_SELECT_DOC_TYPE", 1, token, pars.ToArray());
        }

        /// <summary>
        /// Runs the check procedure and returns its cRes output. No connection is passed, so the
        /// helper supplies one.
        /// </summary>
        public async Task<string> CheckDocEditAnaliticStateAsync(int link, string objCode, CancellationToken token = default)
        {
            // The output parameter starts at 0. Its value is read only after the call, so the
            // result is whatever the procedure wrote there.
            DbParameter pRes = Param("cRes", ParameterDirection.Output, (object)0);
            var paramList = new DbParameter[]
            {
                Param("nLink", link),
                Param("cDoc", objCode),
                pRes
            };

            await ExecuteNonQueryAsync(null, CommandType.StoredProcedure, "GZW_CHECK_DOC_EDIT_ANALITIC_STATE", token, paramList);

            // A null Value returns null. A DBNull value is not null, so it returns an empty
            // string.
            return pRes.Value?.ToString();
        }

        /// <summary>
        /// Returns the first column of the first row as a string. The nullable link and mode are
        /// sent only when they have a value.
        /// </summary>
        public async Task<string> GetTagFileAttachableAsync(int? link, string codeFile, string docCode, int? mode, CancellationToken token = default)
        {

            await using var connect = await GetOpenConnectionAsync(token);

            List<DbParameter> pars = new List<DbParameter>();

            if (link.HasValue)
                pars.Add(Param("_nCreditLink", link));
            if (!string.IsNullOrEmpty(codeFile))
                pars.Add(Param("_cCodeFile", codeFile));
            if (!string.IsNullOrEmpty(docCode))
                pars.Add(Param("_cDocCode", docCode));
            if (mode.HasValue)
                pars.Add(Param("_nMode", mode));

            var result = await ExecuteDataTableAsync(connect, CommandType.StoredProcedure, "GET_TAG_FILE_ATTACHABLE", 1,
                token, pars.ToArray());

            // An empty result table makes Rows[0] throw. A DBNull cell becomes an empty string.
            return result.Rows[0][0].ToString();
        }

        /// <summary>
        /// All five filters are optional. With none set, GZW_GET_ATTACH_FILES_PATHS runs with no
        /// parameters at all.
        /// </summary>
        public async Task<DataSet> GetExistingFilesInfoAsync(int? nLink, string cDocCode, string cNeedDocCode, string cMethodCode, string cFileCode, CancellationToken token = default)
        {
            List<DbParameter> parameters = new List<DbParameter>();

            if (nLink.HasValue)
                parameters.Add(Param("nLink", nLink));
            if (!string.IsNullOrEmpty(cDocCode))
                parameters.Add(Param("cDocCode", cDocCode));
            if (!string.IsNullOrEmpty(cNeedDocCode))
                parameters.Add(Param("cNeedDocCode", cNeedDocCode));
            if (!string.IsNullOrEmpty(cMethodCode))
                parameters.Add(Param("cMethodCode", cMethodCode));
            if (!string.IsNullOrEmpty(cFileCode))
                parameters.Add(Param("cFileCode", cFileCode));

            return await ExecuteDataSetAsync(null, CommandType.StoredProcedure, "GZW_GET_ATTACH_FILES_PATHS", 1,
                token, parameters.ToArray());
        }

        /// <summary>
        /// Looks up a display name for a file type code. A null or empty code calls the procedure
        /// without cCode.
        /// </summary>
        public async Task<string> GetFileTypeNameByCodeAsync(string code, CancellationToken token = default)
        {
            await using var connect = await GetOpenConnectionAsync(token);

            List<DbParameter> pars = new List<DbParameter>();

            if (!string.IsNullOrEmpty(code))
                pars.Add(Param("cCode", code));

            var fileName = await ExecuteScalarAsync(connect, null, CommandType.StoredProcedure, "dbo.GZW_GET_FILE_TYPE_NAME_BY_CODE",
                token, pars.ToArray());

            // Only a null scalar falls back to the fixed default name. A DBNull result is not
            // null, so it returns an empty string instead.
            return fileName is not null ? fileName.ToString() : "Отчетная форма";
        }

        /// <summary>
        /// Writes one temp-table row per link inside a transaction and runs execute_service_modes
        /// against that table. It commits, then renders the returned DataSet to HTML through
        /// htmlReportAdapter. An empty result throws and rolls back.
        /// </summary>
        public async Task<HtmlResult> ChangeAnalitycSignAsync(List<int> links, string objCode, string modeCode, string comment, string rejectReason,
            HtmlReportAdapter htmlReportAdapter, CancellationToken token = default)
        {

            // sign and signStr are never assigned, so every inserted row carries null in both
            // columns.
            string sign = null;
            string signStr = null;

            // The connection is disposed in the outer finally, which runs after the inner finally
            // has disposed the transaction.
            DbConnection pdotcheckconnection = await GetOpenConnectionAsync(token);

            try
            {
                DbTransaction transaction = await BeginTransactionAsync(pdotcheckconnection, token);
                bool committed = false;

                try
                {
                    var pTable = "#sm_templinks";

                    // This one array is passed to both InsertValuesAsync and
                    // execute_service_modes. cTable carries the provider-specific name of the temp
                    // table, built by DbUtilities from "#sm_templinks".
                    var paramList = new[]
                    {
                        Param("cDocCode", objCode),
                        Param("cModeCode", modeCode),
                        Param("cTable", DbUtilities.GetDbTempTableName(pTable, DataSource.DataSourceType))
                    };

                    // The column type for signStr depends on DataSourceType: MSSQL gets
                    // varchar(max), any other source gets text.
                    var table = await CreateTempTableAsync(pTable, pdotcheckconnection, null, new[]
                    {
                        "link int",
                        "comment varchar(8000)",
                        "sign text",
                        DataSource.DataSourceType == DataSourceTypes.MSSQL ? "signStr varchar(max)" : "signStr text",
                        "rejectReason varchar(254)"
                    }, token);

                    var dataValues = new List<string[]>();

                    // A null links list leaves dataValues empty, so no rows are inserted, but the
                    // procedure still runs.
                    if (links is not null)
                    {
                        // Values are passed as SQL literals. The comment is wrapped in single
                        // quotes with inner quotes doubled, so O'Neil becomes 'O''Neil'. A null
                        // comment becomes '', while a null rejectReason stays null.
                        dataValues = links.Select(link => new[]
                        {
                            link.ToString(),
                            $"'{comment?.Replace("'", "''")}'",
                            sign,
                            signStr,
                            rejectReason is null ? null : $"'{rejectReason.Replace("'", "''")}'"
                        })
                        .ToList();
                    }

                    // The column names here must follow the same order as the five values in each
                    // row array built above.
                    await InsertValuesAsync(table, pdotcheckconnection, transaction, "link,comment,sign,signStr,rejectReason".Split(','), dataValues, token, paramList);

                    DataSet ds = await ExecuteDataSetAsync(pdotcheckconnection, transaction, CommandType.StoredProcedure, "execute_service_modes", 1, token, paramList);

                    // Treats a missing DataSet, no tables or an empty first table as failure. The
                    // throw reaches the catch before the commit, so the transaction is rolled
                    // back.
                    if (ds is null || ds.Tables.Count == 0 || ds.Tables[0].Rows.Count == 0)
                    {
                        throw new Exception("Сервер не вернул данные");
                    }

                    // The commit happens before the HTML is built, so a failure in
                    // GetHtmlCodeAsync reaches the catch after commit, where the rollback is
                    // skipped.
                    await transaction.CommitAsync(token);
                    committed = true;

                    var htmlData = await htmlReportAdapter.GetHtmlCodeAsync(pdotcheckconnection, ds, token);
                    // Result 1 marks success for the caller. The raw DataSet is attached alongside
                    // the HTML.
                    htmlData.Result = 1;
                    htmlData.Data = ds;

                    return htmlData;
                }
                catch (Exception)
                {
                    // committed guards the rollback so an exception from after the commit is only
                    // rethrown.
                    if (!committed) await transaction.RollbackAsync(token);
                    throw;
                }
                finally
                {
                    if (transaction != null) await transaction.DisposeAsync();
                }
            }
            finally
            {
                if (pdotcheckconnection != null) await pdotcheckconnection.DisposeAsync();
            }
        }

        /// <summary>
        /// Works like CheckDocEditAnaliticStateAsync but opens and disposes its own connection. The
        /// same null and DBNull outcomes apply to the returned string.
        /// </summary>
        public async Task<string> CheckDocPubStateAsync(int link, string codeFile, CancellationToken cancellationToken = default)
        {
            await using var connection = await GetOpenConnectionAsync(cancellationToken);

            DbParameter pRes = Param("cRes", ParameterDirection.Output, (object)0);

            var parameters = new[]
            {
                Param("nLink", link),
                Param("cDoc", codeFile),
                pRes
            };

            await ExecuteNonQueryAsync(connection, CommandType.StoredProcedure, "GZW_CHECK_DOC_PUB_STATE",
                cancellationToken, parameters);

            return pRes.Value?.ToString();

        }

        /// <summary>
        /// Takes no filter parameters. The whole result of the procedure is returned as is.
        /// </summary>
        public async Task<DataSet> GetRejectReasonListAsync(CancellationToken token = default)
        {
            var result = await ExecuteDataSetAsync(null, CommandType.StoredProcedure, "GZW_SELECT_SIMPLE_DICTIONARY_COMBO", 0, token);

            return result;
        }

        /// <summary>
        /// Connection and transaction are passed through, so the lookup can run inside a caller's
        /// transaction. A null scalar makes ToString throw, while DBNull gives an empty string.
        /// </summary>
        public async Task<string> GetHrefDocumentAsync(string docCode, string buttonCode, int link, DbTransaction transaction = null, DbConnection connection = null, CancellationToken cancellationToken = default)
        {
            DbParameter[] parameters = new DbParameter[]
            {
                Param("_creditLink", link),
                Param("_cMode", buttonCode),
                Param("cDocCode", docCode)
            };

            var hrefDocument = await ExecuteScalarAsync(connection, transaction, CommandType.StoredProcedure, "dbo.GZW_GET_HREF_DOCUMENT",
                cancellationToken, parameters);

            return hrefDocument.ToString();
        }

        /// <summary>
        /// Takes no cancellation token. parameters is passed by name, so the other helper arguments
        /// keep their defaults.
        /// </summary>
        public async Task<DataTable> CheckDetailsOfTempleAsync(int templateLink)
        {
            DbParameter[] parameters = new DbParameter[]
            {
                Param("nTemplateLink", templateLink)
            };

            var result = await ExecuteDataTableAsync(null, CommandType.StoredProcedure, "dbo.WT_IS_NEED_TO_SHOW_BINDING_FORM", 1,
                parameters: parameters);

            return result;
        }

        /// <summary>
        /// Returns the raw scalar of GZW_GET_ORDER_DATE. The dictionary entries are staged under
        /// rid only when there are any.
        /// </summary>
        public async Task<object> GetNewDateForOrderAsync(DateTime? parentDate, int? kolDay, int? flag, int? flag2, SerializableStringDictionary objParameters, CancellationToken cancellationToken = default)
        {
            DbParameter pPRid = null;
            List<DbParameter> pars = new List<DbParameter>();

            DbConnection connect = await GetOpenConnectionAsync(cancellationToken);
            try
            {
                // Extra parameters are staged only when the dictionary has entries; otherwise
                // pPRid stays null and is not sent.
                if (objParameters?.Dictionary is not null && objParameters.Dictionary.Count > 0)
                {
                    // InsertSysValuesAsync sits outside the inner try. If it throws, the delete is
                    // skipped and control goes straight to disposing the connection.
                    pPRid = Param("rid", Guid.Empty);
                    await InsertSysValuesAsync(connect, pPRid, objParameters, cancellationToken);
                }

                try
                {
                    if (parentDate.HasValue)
                    {
                        pars.Add(Param("dtDate", parentDate));
                    }
                    if (kolDay.HasValue)
                        pars.Add(Param("nKol", kolDay));
                    if (flag.HasValue)
                        pars.Add(Param("nFlag", flag));
                    if (flag2.HasValue)
                        pars.Add(Param("nFlag2", flag2));

                    if (pPRid != null)
                        pars.Add(pPRid);

                    return await ExecuteScalarAsync(connect, null, CommandType.StoredProcedure, "GZW_GET_ORDER_DATE",
                        cancellationToken, pars.ToArray());
                }
                finally
                {
                    // The same dictionary test as above, so DeleteSysValuesAsync runs only when
                    // values were inserted and pPRid is set.
                    if (objParameters?.Dictionary is not null && objParameters.Dictionary.Count > 0)
                    {
                        await DeleteSysValuesAsync(connect, pPRid, cancellationToken);
                    }
                }
            }
            finally
            {
                if (connect != null) await connect.DisposeAsync();
            }
        }

        /// <summary>
        /// Same staging and cleanup pattern as GetNewDateForOrderAsync. Both dates are optional,
        /// but flag is always sent.
        /// </summary>
        public async Task<object> GetWorkDaysBetweenAsync(DateTime? date1, DateTime? date2, int flag,
            SerializableStringDictionary objParameters, CancellationToken cancellationToken = default)
        {
            DbParameter pPRid = null;
            List<DbParameter> pars = new List<DbParameter>();

            DbConnection connect = await GetOpenConnectionAsync(cancellationToken);
            try
            {
                if (objParameters?.Dictionary is not null && objParameters.Dictionary.Count > 0)
                {
                    pPRid = Param("rid", Guid.Empty);
                    await InsertSysValuesAsync(connect, pPRid, objParameters, cancellationToken);
                }

                try
                {
                    if (date1.HasValue)
                    {
                        // Convert.ToDateTime unwraps the nullable, so the parameter holds a plain
                        // DateTime rather than a DateTime?.
                        pars.Add(Param("dtDate", Convert.ToDateTime(date1)));
                    }

                    if (date2.HasValue)
                    {
                        pars.Add(Param("dtDate2", Convert.ToDateTime(date2)));
                    }

                    pars.Add(Param("nFlag", flag));

                    if (pPRid != null)
                        pars.Add(pPRid);

                    return await ExecuteScalarAsync(connect, null, CommandType.StoredProcedure, "GZW_GET_DAY_BEETWEN",
                        cancellationToken, pars.ToArray());
                }
                finally
                {
                    if (objParameters?.Dictionary is not null && objParameters.Dictionary.Count > 0)
                    {
                        await DeleteSysValuesAsync(connect, pPRid, cancellationToken);
                    }
                }
            }
            finally
            {
                if (connect != null) await connect.DisposeAsync();
            }
        }

        /// <summary>
        /// Sends nImagesLink only when code equals "document_mode_primary_image" and link is
        /// positive. For any other code, or a link of zero or less, GZW_ADD_SAVE_TO_FTP_TASKS runs
        /// with no parameters.
        /// </summary>
        public async Task AddSaveToFtpTaskAsync(string code, int link, DbConnection connection = null, CancellationToken cancellationToken = default)
        {
            List<DbParameter> pars = new List<DbParameter>();

            if (code == "document_mode_primary_image")
            {
                if (link > 0)
                {
                    pars.Add(Param("nImagesLink", Convert.ToInt32(link)));
                }
                else if (link > 0)
                {
                    pars.Add(Param("nLink", Convert.ToInt32(link)));
                }
            }

            await ExecuteNonQueryAsync(null, CommandType.StoredProcedure, "GZW_ADD_SAVE_TO_FTP_TASKS", cancellationToken, pars.ToArray()).ConfigureAwait(false);
        }

        /// <summary>
        /// nLastLink is always sent as DBNull. Connection and transaction come from the caller, so
        /// the message can be written within their transaction.
        /// </summary>
        public async Task<DataSet> SetDiscussionMessageAsync(string code, string message, int link, DbTransaction transaction = null, DbConnection connection = null, CancellationToken cancellationToken = default)
        {
            DbParameter[] parameters = new DbParameter[]
            {
                Param("cObject", code),
                Param("cMess", message),
                Param("nLink", link),
                Param("nLastLink", DBNull.Value)
            };

            return await ExecuteDataSetAsync(connection, transaction, CommandType.StoredProcedure, "dbo.GZW_SET_DISCUSSION_MESSAGE", 1,
                cancellationToken, parameters);
        }

        /// <summary>
        /// Runs a text query rather than a stored procedure. coalesce replaces a null setting value
        /// with a fixed default string, so the scalar is never SQL NULL.
        /// </summary>
        public async Task<string> GetFileExtensionSettingsAsync(CancellationToken token = default)
        {
            await using var connect = await GetOpenConnectionAsync(token);

            var extension = await ExecuteScalarAsync(connect, null, CommandType.Text, "select coalesce(dbo.get_val('NASTR_GZW_DS_TYPE_FILE_EXT','case_value',0),'1#.doc')"
                , token);

            return extension.ToString();
        }

        /// <summary>
        /// Passes a null connection, so the settings adapter supplies its own.
        /// </summary>
        public async Task<int> GetShablNameSettingsAsync(SettingsAdapter settingsAdapter, CancellationToken cancellationToken = default)
        {
            return await settingsAdapter.GetCaseValueAsync(null, "NASTR_GZW_DS_USE_SHABL_NAME", "CASE_VALUE", 0, cancellationToken);
        }

        /// <summary>
        /// Without a name, WT_GET_TEMPLATE_BY_NAME runs with no parameters.
        /// </summary>
        public async Task<DataSet> GetTemplateByNameAsync(string name, CancellationToken token = default)
        {
            List<DbParameter> pars = new List<DbParameter>();

            if (!string.IsNullOrEmpty(name))
                pars.Add(Param("sname", name));

            var result = await ExecuteDataSetAsync(null, CommandType.StoredProcedure, "WT_GET_TEMPLATE_BY_NAME", 1, token, pars.ToArray());

            return result;
        }

        /// <summary>
        /// Mirrors PrimaryInfoByLinkAsync: links are staged under rid, WT_TEMPLATE_DOWNLOAD reads
        /// them with the optional cObjCode, and the staged rows are deleted in the finally.
        /// </summary>
        public async Task<DataSet> TemplateDownloadAsync(List<int> links, string objCode, CancellationToken token = default)
        {
            DbParameter rid = Param("RID", Guid.Empty);

            await using var connect = await GetOpenConnectionAsync(token);
            try
            {
                await InsertSysLinksAsync(connect, rid, links, token);

                List<DbParameter> dbParameters = new List<DbParameter>();

                if (rid != null) dbParameters.Add(Param("rid", rid.Value));
                if (!string.IsNullOrEmpty(objCode)) dbParameters.Add(Param("cObjCode", objCode));

                var result = await ExecuteDataSetAsync(connect, CommandType.StoredProcedure, "WT_TEMPLATE_DOWNLOAD", 1,
                    token, dbParameters.ToArray());

                return result;
            }
            finally
            {
                await DeleteSysLinksAsync(connect, rid, token);
            }
        }

        /// <summary>
        /// hash and checkExistsDictRecord are always sent. name, sname and lastEditDateTime are
        /// sent only when non-empty, and bin only when the buffer has at least one byte.
        /// </summary>
        public async Task<DataSet> TemplateUploadAsync(bool checkExistsDictRecord, byte[] hash, string lastEditDateTime,
            string name = null, string sname = null, byte[] buffer = null, CancellationToken token = default)
        {
            var pars = new List<DbParameter>();

            if (!string.IsNullOrEmpty(name)) pars.Add(Param("name", name));
            if (!string.IsNullOrEmpty(sname)) pars.Add(Param("sname", sname));
            if (buffer != null && buffer.Length > 0) pars.Add(Param("bin", buffer));
            if (!string.IsNullOrEmpty(lastEditDateTime)) pars.Add(Param("lastEditDateTime", lastEditDateTime));
            pars.Add(Param("hash", hash));
            pars.Add(Param("checkExistsDictRecord", checkExistsDictRecord));

            var result = await ExecuteDataSetAsync(null, CommandType.StoredProcedure, "WT_TEMPLATE_UPLOAD", 1, token, pars.ToArray());

            return result;
        }
    }
}
