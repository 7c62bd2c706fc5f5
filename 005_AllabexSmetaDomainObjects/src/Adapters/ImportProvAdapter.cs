/*
 * Imports a DataSet for a named procedure and turns the procedure's answer into HTML. On one
 * connection it stores the supplied values as system values under a new RID and copies every table
 * into a temp table of the same name. It then runs the procedure with the RID, and deletes the
 * system values in finally whether or not those steps succeed. The first result table decides
 * whether HtmlReportAdapter, HtmlReportHelper or nothing builds the report.
 */
using Allabex.Core.Collections;
using Allabex.Core.DomainObjects;
using Allabex.Core.DomainObjects.Abstract.Adapters;
using Allabex.Core.DomainObjects.Adapters;
using Allabex.Core.DomainObjects.DataHelpers;
using Allabex.Smeta.DomainObjects.Utils;
using Allabex.Utilities;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace Allabex.Smeta.DomainObjects.Adapters;

public class ImportProvAdapter : BaseDataAdapter
{
	private readonly HtmlReportAdapter m_htmlReportAdapter;

	public ImportProvAdapter(IAdapterContext context, HtmlReportAdapter htmlReportAdapter)
		: base(context)
	{
		m_htmlReportAdapter = htmlReportAdapter;
	}

	public async Task<HtmlResult> ImportProvAsync(DataSet data, SerializableStringDictionary values, string procName, CancellationToken cancellationToken = default)
	{
		HtmlResult htmlResult = null;
		using var connection = await GetOpenConnectionAsync(cancellationToken).ConfigureAwait(false);
		var rid = Param("RID", Guid.NewGuid());
		await InsertSysValuesAsync(connection, rid, values, cancellationToken).ConfigureAwait(false);
		DataSet res;
		try
		{
			foreach (DataTable table in data.Tables)
			{
				// Column names are taken once per table and drive both the temp-table definition
				// and the per-row value extraction, so both use the same column order.
				var Columns = table.Columns.OfType<DataColumn>().Select(c => c.ColumnName).ToArray();
				var columnsDict = new StringObjDictionary();
				foreach (var col in Columns)
				{
					columnsDict.Add(col, col);
				}

				var columnsList = SaveDocumentAdapter.CreateTempColumns(null, DataSource.DataSourceType, columnsDict, table, "",data.Tables.IndexOf(table));

				// Temp tables take the source table name (with a hash prefix on SQL Server); the
				// procedure must read them under those names.
				string tableName = await CreateTempTableAsync("#" + table.TableName, connection, null, columnsList.ToArray(), cancellationToken).ConfigureAwait(false);
				var values2 = new List<string[]>();
				foreach (DataRow row in table.Rows)
				{
					var rowValues = AdapterUtils.BuildRowValues(DataSource.DataSourceType, table, Columns.ToString(','), row);

					values2.Add(rowValues.ToArray());
				}

				await InsertValuesAsync(tableName, connection, null, columnsList.ToArray(), values2, cancellationToken).ConfigureAwait(false);
			}

			res = await ExecuteDataSetAsync(connection, CommandType.StoredProcedure, procName, 1, cancellationToken, rid).ConfigureAwait(false);
		}
		finally
		{
			await DeleteSysValuesAsync(connection, rid, cancellationToken).ConfigureAwait(false);
		}
		// A procedure that returns no tables yields null rather than an empty HtmlResult.
		if (res.Tables.Count == 0)
		{
			return null;
		}
		// Any XML report column in the first table sends the whole result set to the report
		// adapter. Otherwise an empty first table followed by a second table renders that second
		// table directly, and every other case returns null.
		if (res.Tables[0].Columns.IndexOf("XMLHEADER") >= 0 || res.Tables[0].Columns.IndexOf("XMLCOLUMN") >= 0 || res.Tables[0].Columns.IndexOf("XMLDATA") >= 0)
		{
			htmlResult = await m_htmlReportAdapter.GetHtmlCodeAsync(null, res, cancellationToken).ConfigureAwait(false);
		}
		else if (res.Tables[0].Rows.Count == 0 && res.Tables.Count > 1)
		{
			htmlResult = HtmlReportHelper.GetHtmlCode(res.Tables[1]);
		}
		return htmlResult;
	}
}
