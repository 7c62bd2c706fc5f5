/*
 * Loads a document-keyed selection DataSet plus a set of follow-up lookups, with no state kept
 * between calls. LoadOutcomeAsync merges the results of two procedures into one DataSet for a
 * RelationalOutcome. Most other methods run one procedure with the given links and wrap its
 * DataSet. LoadProvFullTextAsync instead reads a string output parameter and builds a one-cell
 * DataSet from it.
 */
using System;
using System.Data;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Allabex.Core.Data;
using Allabex.Core.DomainObjects;
using Allabex.Core.DomainObjects.Abstract.Adapters;
using Allabex.Core.DomainObjects.Adapters;
using Allabex.Core.DomainObjects.Results;
using Allabex.Smeta.DomainObjects.OutcomeIdentifiers;
using Allabex.Smeta.DomainObjects.Utils;

namespace Allabex.Smeta.DomainObjects.Adapters;

public class SelectDictHOAdapter : BaseAdapter, IAsyncLoadingAdapter<SelectDictHOIdentifier, RelationalOutcome>, IAdapter
{
	public SelectDictHOAdapter(IAdapterContext context) : base(context)
	{
	}

	public async Task<RelationalOutcome> LoadOutcomeAsync(SelectDictHOIdentifier identifier, CancellationToken cancellationToken = default)
	{
		// A DocLink of 0 is sent as DBNull, with the parameter typed Int32 so the database still
		// receives an integer-typed parameter.
		var data = await ExecuteDataSetAsync(null, CommandType.StoredProcedure, "dbo.BX_XOZ_OPER_SELECT_BY_DOC", 1, cancellationToken,
			AdapterUtils.SetType(Param("intDocObject", identifier.DocLink == 0 ? DBNull.Value : (object)identifier.DocLink),DbType.Int32)
		).ConfigureAwait(false);
		var res = await ExecuteDataSetAsync(null, CommandType.StoredProcedure, "dbo.BX_XOZ_OPER_SELECT_TABLE", 1, cancellationToken).ConfigureAwait(false);
		// ToList takes a snapshot because the loop removes tables from res.Tables. Each table must
		// leave res before joining data, since a DataTable can belong to only one DataSet.
		foreach (var dataTable in res.Tables.OfType<DataTable>().ToList())
		{
			res.Tables.Remove(dataTable);
			// Names follow the growing table count: if data holds one table, the moved tables
			// become Table1, then Table2, and so on.
			dataTable.TableName = "Table" + data.Tables.Count;
			data.Tables.Add(dataTable);
		}
		var outcome = new RelationalOutcome
		{
			Data = data
		};
		return outcome;
	}

	public async Task<DataSetResult> GetCorrProvByDtKtAsync(int link, int linkDt, int linkKt, CancellationToken cancellationToken = default)
	{
		var res = await ExecuteDataSetAsync(null, CommandType.StoredProcedure, "dbo.BX_XOZ_FIND_CORR_OPER", 2, cancellationToken, Param("iHOZOPER", link), Param("iDEBET", linkDt), Param("iKREDIT", linkKt)).ConfigureAwait(false);
		return new DataSetResult(res);
	}

	public async Task<DataSetResult> LoadFinSourceAsync(int link, int linkDt, int linkKt, CancellationToken cancellationToken = default)
	{
		var result = await ExecuteDataSetAsync(null, CommandType.StoredProcedure, "dbo.BK_GET_FIN_SOURCE_BY_XO", 1, cancellationToken, Param("intLINK_XO", link), Param("intDT", linkDt), Param("intKT", linkKt));
		return new DataSetResult(result);
	}

	public async Task<DataSetResult> LoadCorrProvAsync(int linkHo, CancellationToken cancellationToken = default)
	{
		var result = await ExecuteDataSetAsync(null, CommandType.StoredProcedure, "dbo.BX_XOZ_OPER_SELECT_CORR_PROV", 1, cancellationToken, Param("intXO", linkHo)).ConfigureAwait(false);
		return new DataSetResult(result);
	}

	public async Task<DataSetResult> LoadSelectProv(int hozOperLink, int debetCorr, int kreditCorr, string cSource, CancellationToken cancellationToken = default)
	{
		var result = await ExecuteDataSetAsync(null, CommandType.StoredProcedure, "dbo.BX_XOZ_OPER_SELECT_PROV_EKR", 3, cancellationToken, Param("intXOZ", hozOperLink), Param("intDTCorr", debetCorr), Param("intKTCorr", kreditCorr), Param("chrSource", cSource)).ConfigureAwait(false);
		return new DataSetResult(result);
	}

	public async Task<DataSetResult> LoadKbkAsync(int debetSelProv, int kreditSelProv, int department, CancellationToken cancellationToken = default)
	{
		var result = await ExecuteDataSetAsync(null, CommandType.StoredProcedure, "dbo.BX_XOZ_OPER_SELECT_KBK_DTKT", 2, cancellationToken, Param("Debet", debetSelProv), Param("Kredit", kreditSelProv), Param("DepLink", department));
		return new DataSetResult(result);
	}

	public async Task<DataSetResult> LoadProvFullTextAsync(int debetSelProv, int kreditSelProv, int debetKbk, int kreditKbk, int debetEkr, int kreditEkr, CancellationToken cancellationToken = default)
	{
		// The output parameter is sized to 254 characters, which bounds the text the procedure can
		// hand back.
		var strResult = AdapterUtils.SetSize(Param("strResult", ParameterDirection.Output, null), 254);
		await ExecuteNonQueryAsync(null, CommandType.StoredProcedure, "dbo.BX_XOZ_OPER_GET_PROVFULLTEXT", cancellationToken,
			strResult,
			Param("intDT", debetSelProv),
			Param("intKT", kreditSelProv),
			Param("intDTKBK", debetKbk),
			Param("intKTKBK", kreditKbk),
			Param("intDTSGU", debetEkr),
			Param("intKTSGU", kreditEkr)
		).ConfigureAwait(false);

		// The output value is wrapped as a one-row table with a single strResult column, so
		// callers get the same DataSetResult shape as the other methods. AcceptChanges then leaves
		// that row Unchanged rather than Added.
		var data = new DataSet();
		var table = new DataTable();

		table.Columns.Add("strResult", typeof(string));
		table.Rows.Add(new object[] { strResult.Value });

		data.Tables.Add(table);
		data.AcceptChanges();
		return new DataSetResult(data);
	}
}
