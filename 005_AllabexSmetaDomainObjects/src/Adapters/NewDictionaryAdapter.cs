/*
 * Saves a dictionary record and reports a result value from two follow-up procedures.
 * GetRecordLink writes the outcome's data through SaveDocumentAdapter under the filter's RID. It
 * then runs dbo.XK_CHECK_DOUBLE_DICT and dbo.XA_SET_VISIBLE_DICT_REC on the same connection, both
 * keyed by the object code and the first alias table's system table name.
 */
using System;
using System.Data;
using System.Threading;
using System.Threading.Tasks;
using Allabex.Core.Data;
using Allabex.Core.DomainObjects;
using Allabex.Core.DomainObjects.Abstract.Adapters;
using Allabex.Core.DomainObjects.Adapters;
using Allabex.Core.DomainObjects.DataHelpers;
using Allabex.Core.DomainObjects.OutcomeIdentifiers;

namespace Allabex.Smeta.DomainObjects.Adapters;

public class NewDictionaryAdapter : DocumentEditAdapter<DocumentEditIdentifier, DocumentEditOutcome>
{
	private readonly SaveDocumentAdapter m_saveDocumentAdapter;

	public NewDictionaryAdapter(IAdapterContext context, SettingsAdapter settingsAdapter, HtmlReportAdapter htmlReportAdapter, RegistrationAdapter registrationAdapter, DocumentSettingsAdapter documentSettingsAdapter, ObjectsAdapter objectsAdapter, SaveDocumentAdapter saveDocumentAdapter)
		: base(context, settingsAdapter, htmlReportAdapter, registrationAdapter, documentSettingsAdapter, objectsAdapter)
	{
		m_saveDocumentAdapter = saveDocumentAdapter;
	}

	public async Task<QueryResult> GetRecordLink(DocumentSaveIdentifier identifier, CancellationToken cancellationToken = default)
	{
		var outcome = identifier.DocumentEditOutcome;
		var rid = identifier.FilterData.Rid;
		// One InputOutput parameter, seeded with 1, is shared by both procedures. The second one
		// receives whatever value the first left in it, and the value after the second call
		// becomes the returned QueryResult text.
		var pResult = Param("RESULT", ParameterDirection.InputOutput, 1);

		using (var connection = await GetOpenConnectionAsync(cancellationToken).ConfigureAwait(false))
		{
			var parameters = Param("RID", rid);
			// ExecDataMode.SaveQueryExecute selects how SaveDocumentAdapter writes the outcome,
			// and the RID parameter ties that write to identifier.FilterData.Rid.
			await m_saveDocumentAdapter.ExecuteDataAsync(outcome, identifier, connection, null, parameters, identifier.Aliases, SaveDocumentAdapter.ExecDataMode.SaveQueryExecute, cancellationToken).ConfigureAwait(false);
			await ExecuteNonQueryAsync(connection, CommandType.StoredProcedure, "dbo.XK_CHECK_DOUBLE_DICT", cancellationToken, Param("obj_code", identifier.ObjectCode), Param("table_name", identifier.Aliases.Tables[0].SysTable), pResult).ConfigureAwait(false);
			await ExecuteNonQueryAsync(connection, CommandType.StoredProcedure, "dbo.XA_SET_VISIBLE_DICT_REC", cancellationToken, Param("obj_code", identifier.ObjectCode), Param("table_name", identifier.Aliases.Tables[0].SysTable), pResult).ConfigureAwait(false);
		}
		// The value is read after the using block has disposed the connection; a DBNull value here
		// becomes an empty string.
		return new QueryResult(pResult.Value.ToString());
	}
}
