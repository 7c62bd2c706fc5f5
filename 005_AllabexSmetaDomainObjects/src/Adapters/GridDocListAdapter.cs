/*
 * Loads document-list data for a grid through stored procedures and returns either a
 * DocumentEditOutcome or DataSetResult wrappers. LoadOperRestAsync keeps one connection across
 * several steps. It may store the object parameters as system values under a fresh RID, then runs
 * the mode procedure with that RID and renames the result tables. It removes the system values in
 * a finally block. The other three methods each make a single procedure call with a null
 * connection and wrap the returned DataSet.
 */
using System;
using System.Data;
using System.Data.Common;
using Allabex.Core.Collections;
using Allabex.Core.Data;
using Allabex.Core.DomainObjects;
using Allabex.Core.DomainObjects.Abstract.Adapters;
using Allabex.Core.DomainObjects.Adapters;
using Allabex.Core.DomainObjects.DataHelpers;
using Allabex.Core.DomainObjects.Results;
using Allabex.Smeta.DomainObjects.OutcomeIdentifiers;
using System.Threading;
using System.Threading.Tasks;

namespace Allabex.Smeta.DomainObjects.Adapters;

public class GridDocListAdapter : SmetaDocumentEditAdapter<GridDocListIdentifier>
{
	public GridDocListAdapter(IAdapterContext context, SettingsAdapter settingsAdapter, HtmlReportAdapter htmlReportAdapter, RegistrationAdapter registrationAdapter, DocumentSettingsAdapter documentSettingsAdapter, ObjectsAdapter objectsAdapter)
		: base(context, settingsAdapter, htmlReportAdapter, registrationAdapter, documentSettingsAdapter, objectsAdapter)
	{
	}

	public async Task<DocumentEditOutcome> LoadOperRestAsync(SerializableStringDictionary objectParameters, string mode, string objCode, CancellationToken cancellationToken = default)
	{
		var outcome = new DocumentEditOutcome();
		using var connection = await GetOpenConnectionAsync(cancellationToken).ConfigureAwait(false);
		// Stays null when no object parameters are given, so the procedure then gets a null RID
		// parameter and the finally block passes null to DeleteSysValuesAsync.
		DbParameter pPRid = null;
		try
		{
			if (objectParameters is not null && !objectParameters.IsEmpty)
			{
				var rid = Guid.NewGuid();
				pPRid = Param("RID", rid);
				await InsertSysValuesAsync(connection, pPRid, objectParameters, cancellationToken).ConfigureAwait(false);
			}
			var pCObjCode = Param("cObjCode", objCode);
			var pCMode = Param("cMode", mode);
			using var reader = await ExecuteDataReaderAsync(connection, CommandType.StoredProcedure, "dbo.DOC_ALL_MODE_EXEC", 15, cancellationToken, pCObjCode, pCMode, pPRid).ConfigureAwait(false);
			outcome.Read(reader);
			// The first result table is named cDOCUMENTS in both the data and its schema, which
			// keeps the two aligned by name.
			outcome.Data.Tables[0].TableName = "cDOCUMENTS";
			outcome.DataSchema[0].TableName = "cDOCUMENTS";
			// INVENTORY_CARD expects a second table, indexed without a count check, named
			// cHISTORY_DETAILS in both places. The early return still runs the finally cleanup.
			if (objCode == "INVENTORY_CARD")
			{
				outcome.Data.Tables[1].TableName = "cHISTORY_DETAILS";
				outcome.DataSchema[1].TableName = "cHISTORY_DETAILS";
				return outcome;
			}

			// For other object codes the second table, when present, becomes cDOC_SUMM; only the
			// data table is renamed here, not the schema entry.
			if (outcome.Data.Tables.Count > 1)
			{
				outcome.Data.Tables[1].TableName = "cDOC_SUMM";
			}
		}
		finally
		{
			await DeleteSysValuesAsync(connection, pPRid, cancellationToken).ConfigureAwait(false);
		}
		return outcome;
	}

	public async Task<DataSetResult> LoadOperations(int link, string apCode, int dicLink, CancellationToken cancellationToken = default)
	{
		var result = await ExecuteDataSetAsync(null, CommandType.StoredProcedure, "dbo.BK_GET_PROV_DOC_FOR_LIST", 2, cancellationToken, Param("intLINK_DOC", link), Param("strAP_CODE", apCode), Param("iDIC_LINK", dicLink)).ConfigureAwait(false);
		return new DataSetResult(result);
	}

	public async Task<DataSetResult> LoadHistoryDetailsAsync(int link, CancellationToken cancellationToken = default)
	{
		var result = await ExecuteDataSetAsync(null, CommandType.StoredProcedure, "dbo.GET_HISTORY_DETAILS", 1, cancellationToken, Param("iLINK_DOC", link)).ConfigureAwait(false);
		return new DataSetResult(result);
	}

	public async Task<DataSetResult> LoadHistoryDetailsFieldsAsync(int link, string code, CancellationToken cancellationToken = default)
	{
		var result = await ExecuteDataSetAsync(null, CommandType.StoredProcedure, "dbo.GET_HISTORY_DETAILS_FIELDS", 1, cancellationToken, Param("LINK_DOC", link), Param("HO_CODE", code)).ConfigureAwait(false);
		return new DataSetResult(result);
	}
}
