/*
 * Loads and saves accounting operation documents through stored procedures. LoadOutcomeAsync reads
 * four result sets into a DocumentEditOutcome and names them. For the template object code it also
 * appends two include tables, and in every case it ends with an analytics settings table. Three
 * lookup methods wrap single procedure calls in DataSetResult objects. SaveProvod stores the
 * edited fields and details through SaveDocumentAdapter, then runs a follow-up procedure on the
 * same connection and turns its first table into an HTML result.
 */
using Allabex.Core.Data;
using Allabex.Core.DomainObjects;
using Allabex.Core.DomainObjects.Abstract.Adapters;
using Allabex.Core.DomainObjects.Adapters;
using Allabex.Core.DomainObjects.DataHelpers;
using Allabex.Core.DomainObjects.OutcomeIdentifiers;
using Allabex.Core.DomainObjects.Results;
using Allabex.Smeta.DomainObjects.OutcomeIdentifiers;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace Allabex.Smeta.DomainObjects.Adapters
{
    public class SmetaOperationAdapter : DocumentEditAdapter<SmetaOperationIdentifier, DocumentEditOutcome>
    {
        /// <summary>
        /// Used only by SaveProvod, which hands it the already open connection so both save steps
        /// share it.
        /// </summary>
        private readonly SaveDocumentAdapter m_saveDocumentAdapter;

        public SmetaOperationAdapter
        (
          IAdapterContext context,
          SettingsAdapter settingsAdapter,
          HtmlReportAdapter htmlReportAdapter,
          RegistrationAdapter registrationAdapter,
          DocumentSettingsAdapter documentSettingsAdapter,
          ObjectsAdapter objectsAdapter,
          SaveDocumentAdapter saveDocumentAdapter
        )
          : base(context, settingsAdapter, htmlReportAdapter, registrationAdapter, documentSettingsAdapter, objectsAdapter)
        {
            m_saveDocumentAdapter = saveDocumentAdapter;
        }

        public override async Task<DocumentEditOutcome> LoadOutcomeAsync(SmetaOperationIdentifier identifier, CancellationToken cancellationToken = default)
        {
            // Only the object code "SHABLON_DOCUMENTS_PROV" takes the template path: it sends the
            // document filter code and loads the include tables further down.
            var isTypeOper = identifier.ObjectCode == "SHABLON_DOCUMENTS_PROV";
            var documentEdit = new DocumentEditOutcome();
            // Stays null, so cOBJCODE gets no filter value, unless the template path has a
            // non-empty DocCodeForFilter.
            string objectCode = null;
            if (isTypeOper && !string.IsNullOrEmpty(identifier.DocCodeForFilter))
            {
                objectCode = identifier.DocCodeForFilter;
            }

            await using var connection = await GetOpenConnectionAsync(cancellationToken).ConfigureAwait(false);

            // int.Parse throws a FormatException when Link is not an integer (for example "12a"),
            // before any query runs.
            await using (var dataReader = await ExecuteDataReaderAsync(connection, CommandType.StoredProcedure,
                "dbo.BK_GET_PROV_DOC", 4, cancellationToken,
                Param("intLINK_DOC", int.Parse(identifier.Link)),
                Param("cOBJCODE", objectCode)).ConfigureAwait(false))
            {
                await documentEdit.ReadAsync(dataReader, cancellationToken: cancellationToken).ConfigureAwait(false);
                // Tables are renamed by position, so the procedure must return them in the order
                // OPERATIONS, PROVOD, ANALYTICS, ACCOUNTS. With fewer than four, Tables[3] throws.
                // Data and DataSchema are renamed together so their entries keep matching names.
                documentEdit.Data.Tables[0].TableName = "OPERATIONS";
                documentEdit.DataSchema[0].TableName = "OPERATIONS";
                documentEdit.Data.Tables[1].TableName = "PROVOD";
                documentEdit.DataSchema[1].TableName = "PROVOD";
                documentEdit.Data.Tables[2].TableName = "ANALYTICS";
                documentEdit.DataSchema[2].TableName = "ANALYTICS";
                documentEdit.Data.Tables[3].TableName = "ACCOUNTS";
                documentEdit.DataSchema[3].TableName = "ACCOUNTS";
            }

            if (isTypeOper)
            {
                // The include procedure takes no parameters, so it returns the same lists whatever
                // document is loaded.
                await using var dataReaderXML = await ExecuteDataReaderAsync(null, CommandType.StoredProcedure,
                    "dbo.X_GET_DOC_INCLUDE", 2, cancellationToken).ConfigureAwait(false);
                var outcomeTemp = new DocumentEditOutcome();
                await outcomeTemp.ReadAsync(dataReaderXML, cancellationToken: cancellationToken).ConfigureAwait(false);
                // The table is copied because a DataTable can belong to only one DataSet, and
                // adding outcomeTemp's own table would throw.
                var docIncludeSv = outcomeTemp.Data.Tables[0].Copy();
                docIncludeSv.TableName = "DOC_INCLUDE_SV";
                documentEdit.Data.Tables.Add(docIncludeSv);
                // A schema entry is added only when one exists, so DataSchema can end up with
                // fewer entries than Data.Tables.
                var docIncludeSvSchema = outcomeTemp.DataSchema.FirstOrDefault();
                if (docIncludeSvSchema != null)
                {
                    docIncludeSvSchema.TableName = "DOC_INCLUDE_SV";
                    documentEdit.DataSchema.Add(docIncludeSvSchema);
                }

                var depIncludeSv = outcomeTemp.Data.Tables[1].Copy();
                depIncludeSv.TableName = "DEP_INCLUDE_SV";
                documentEdit.Data.Tables.Add(depIncludeSv);
                // This entry is read by index and not with FirstOrDefault, so a reply with fewer
                // than two schema entries throws here rather than skipping.
                var depIncludeSvSchema = outcomeTemp.DataSchema[1];
                if (depIncludeSvSchema != null)
                {
                    depIncludeSvSchema.TableName = "DEP_INCLUDE_SV";
                    documentEdit.DataSchema.Add(depIncludeSvSchema);
                }
            }

            var aps = await ExecuteDataSetAsync(connection, CommandType.StoredProcedure,
                "dbo.XD_DOC_NASTR_GET_APS", 1, cancellationToken,
                Param("cOBJECT", identifier.ObjectCode)).ConfigureAwait(false);
            
            // Copied for the same single-owner reason. No schema entry is added for NASTR_ANALIT,
            // so Data always holds one table more than the schema entries added for it.
            var nastrAnalytics = aps.Tables[0].Copy();
            nastrAnalytics.TableName = "NASTR_ANALIT";
            documentEdit.Data.Tables.Add(nastrAnalytics);

            return documentEdit;
        }

        /// <summary>
        /// isKt is sent as 1 or 0. A linkDep of 0 leaves a null in the parameter list in place of
        /// iDEP_LINK, so no department is passed.
        /// </summary>
        public async Task<DataSetResult> GetAnalyticsAsync(int link, bool isKt, int linkDep, DateTime dateDoc, CancellationToken cancellationToken = default)
        {
            return new DataSetResult(await ExecuteDataSetAsync(null, CommandType.StoredProcedure,
                "dbo.BK_CHOOSE_ACCOUNT_PROV", 2, cancellationToken,
                Param("intACCOUNT", link),
                Param("intDT_KT", isKt ? 1 : 0),
                Param("dDATE", dateDoc),
                linkDep == 0 ? null : Param("iDEP_LINK", linkDep)).ConfigureAwait(false));
        }
        
        /// <summary>
        /// Same department rule as GetAnalyticsAsync: a linkDep of 0 sends no LINK_DEP parameter.
        /// </summary>
        public async Task<DataSetResult> GetDocIncludeAsync(int linkProv, int linkDep, CancellationToken cancellationToken = default)
        {
            return new DataSetResult(await ExecuteDataSetAsync(null, CommandType.StoredProcedure,
                "dbo.X_OPERATIONS_DOCUMENTS_INCLUDE", 1, cancellationToken,
                Param("varKSnLink", linkProv),
                linkDep == 0 ? null : Param("LINK_DEP", linkDep)));
        }

        /// <summary>
        /// Unlike the other lookups, all four parameters are always sent, including a depLink of 0.
        /// </summary>
        public async Task<DataSetResult> SearchAccountAsync(string source, string synth, int ekrLink, int depLink, CancellationToken cancellationToken = default)
        {
            return new DataSetResult(await ExecuteDataSetAsync(null, CommandType.StoredProcedure,
                "dbo.XK_GET_ACCOUNT_BY_EKR", 1, cancellationToken,
                Param("cSource", source),
                Param("cSinth", synth),
                Param("analit_ekr", ekrLink),
                Param("DEP_LINK", depLink)).ConfigureAwait(false));
        }

        /// <summary>
        /// Runs two steps on one connection: ExecuteDataAsync saves the fields and details, then
        /// dbo.doc_oper_prov_s_s builds the HTML result. Returns null when the second step fails or
        /// returns no tables.
        /// </summary>
        public async Task<HtmlResult> SaveProvod
        (DocumentSaveIdentifier identifier, CancellationToken cancellationToken = default)
        {
            DocumentEditOutcome outcome = identifier.DocumentEditOutcome;
            HtmlResult returnResult;

            var ridValue = identifier.FilterData.Rid;
            // The same RID parameter goes to both the save step and the follow-up procedure.
            var paramRid = Param("RID", ridValue);

            // Opened by hand rather than with await using, so it can be shared across both steps
            // and closed in the finally block.
            var connection = await GetOpenConnectionAsync(cancellationToken).ConfigureAwait(false);
            try
            {
                await m_saveDocumentAdapter.ExecuteDataAsync(outcome, identifier, connection, null, paramRid,
                    identifier.Aliases,
                    SaveDocumentAdapter.ExecDataMode.FieldsAndDetails, cancellationToken).ConfigureAwait(false);

                var parameters = new List<DbParameter>
            {
                Param("Link", identifier.Link),
                Param("ObjCode", identifier.ObjectCode)
            };

                parameters.Add(paramRid);

                // Only the follow-up call is guarded. Exceptions from ExecuteDataAsync above still
                // reach the caller, while any failure here becomes a null result.
                try
                {
                    var dataSet = await ExecuteDataSetAsync(connection, CommandType.StoredProcedure,
                        "dbo.doc_oper_prov_s_s", 1, cancellationToken, parameters.ToArray());

                    if (dataSet == null || dataSet.Tables.Count == 0)
                        return null;

                    // Only the first table is rendered as HTML, but the whole DataSet is kept in
                    // Data for the caller.
                    returnResult = HtmlReportHelper.GetHtmlCode(dataSet.Tables[0]);
                    returnResult.Data = dataSet;
                }
                catch
                {
                    return null;
                }

                return returnResult;
            }
            finally
            {
                // Runs on every exit, including the early null returns and exceptions from the
                // save step.
                await connection.DisposeAsync();
            }
        }
    }
}
