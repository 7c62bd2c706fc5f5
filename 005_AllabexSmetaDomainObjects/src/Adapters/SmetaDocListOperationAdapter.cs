/*
 * Adapter methods that map command arguments to stored procedure parameters through DataProvider
 * and return the results. LoadOutcome and CreateDocByExcel share one pattern. Each table of a
 * supplied DataSet is copied into a temp table named "#" plus the table name on one open
 * connection. The list query or import procedure then runs on that same connection, so it can see
 * those temp tables. The other loaders only cast their arguments and call a procedure.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Linq;
using Allabex.Core.Data;
using Allabex.Core.Data.Client;
using Allabex.Core.DomainObjects;
using Allabex.Core.DomainObjects.DataHelpers;
using Allabex.Core.Utils;
using Allabex.Meta.DomainObjects;
using Allabex.Meta.DomainObjects.Adapters;
using Allabex.Meta.DomainObjects.OutcomeIdentifiers;
using Allabex.Smeta.DomainObjects.OutcomeIdentifiers;
using AdapterUtils = Allabex.Smeta.DomainObjects.Utils.AdapterUtils;

namespace Allabex.Smeta.DomainObjects.Adapters {
	public class SmetaDocListOperationAdapter : DocumentListAdapter {
		/// <summary>
		/// Uses the base list loading unless the identifier is a SmetaDocumentListIdentifier whose
		/// SvodRules holds at least one table.
		/// </summary>
		public override DocumentListOutcome LoadOutcome(CommandArguments arguments) {
			DocumentListIdentifier identifier = Allabex.Core.DomainObjects.AdapterUtils.GetIdentifier<DocumentListIdentifier>(arguments);
			if (identifier is SmetaDocumentListIdentifier && ((SmetaDocumentListIdentifier)identifier).SvodRules != null && ((SmetaDocumentListIdentifier)identifier).SvodRules.Tables.Count > 0) {
				DataSet rules = ((SmetaDocumentListIdentifier)identifier).SvodRules;
				// Renaming changes the identifier's own DataSet, so the first two tables become
				// #svod_rules and #svod_kau, and any further tables keep their names.
				if (rules.Tables.Count > 0) {
					rules.Tables[0].TableName = "svod_rules";
				}
				if (rules.Tables.Count > 1) {
					rules.Tables[1].TableName = "svod_kau";
				}

				// # temp tables belong to the session that made them, so the connection stays open
				// until GetList has run.
				using (DbConnection connection = DataProvider.GetOpenConnection(arguments)) {
					foreach (DataTable table in rules.Tables) {
						// The column names act as both source and target names, and the table's
						// index in the DataSet is passed along.
						var tempColumns = table.Columns.OfType<DataColumn>().Select(c => c.ColumnName).ToArray();
						var cols = DocumentEditExtender.CreateTempColumns(null, arguments.DataSourceType, tempColumns, tempColumns, table, "", rules.Tables.IndexOf(table));
						string targetTable = "#" + table.TableName;
						Allabex.Core.Data.Client.Utilities.CreateTempTable(targetTable, arguments, connection, cols.ToArray());
						List<string[]> rows = new List<string[]>();
						foreach (DataRow row in table.Rows) {
							// Row values are built against the comma-joined column list, for
							// example "A,B" for columns A and B, and collected so each table gets
							// one InsertValues call.
							var rowValues = AdapterUtils.BuildRowValues(arguments, table, StringHelper.ToString(tempColumns, ','), row);
							rows.Add(rowValues.ToArray());
						}
						Allabex.Core.Data.Client.Utilities.InsertValues(targetTable, arguments, connection, cols.ToArray(), rows);
					}

					// GetList gets the same connection so its query can read the temp tables
					// filled above.
					return GetList(arguments, identifier, connection);
				}
			} else {
				return base.LoadOutcome(arguments);
			}
		}
		/// <summary>
		/// Requires one argument, the document link, unboxed straight to int, so a boxed value of
		/// another type throws InvalidCastException.
		/// </summary>
		public DataSet LoadOperations(CommandArguments arguments) {
			AdapterUtils.CheckArguments(arguments, 1);
			int linkDoc = (int)arguments[0];
			DataSet result = DataProvider.ExecuteDataSet(arguments, null, CommandType.StoredProcedure, "dbo.BK_GET_PROV_DOC_FOR_LIST",
				2, DataProvider.CreateParameter(arguments, "intLINK_DOC", linkDoc)
				);
			return result;
		}

		public DataSet LoadListRest(CommandArguments arguments) {
			AdapterUtils.CheckArguments(arguments, 2);
			DateTime dd = (DateTime)arguments[0];
			int jo = (int)arguments[1];

			return DataProvider.ExecuteDataSet(arguments, null, CommandType.StoredProcedure, "dbo.X_REST_SELECT_LIST",
				1,
				DataProvider.CreateParameter(arguments, "@varKSDate", dd),
				DataProvider.CreateParameter(arguments, "@varKSJO", jo)
				);

		}

		public DataSet LoadListProvByJo(CommandArguments arguments) {
			AdapterUtils.CheckArguments(arguments, 2);
			int linkJo = (int)arguments[0];
			int linkDoc = (int)arguments[1];
			return DataProvider.ExecuteDataSet(arguments, null, CommandType.StoredProcedure, "dbo.GET_USER_PROV_BY_JO",
				1,
				DataProvider.CreateParameter(arguments, "@iLINK_JO", linkJo)
				, DataProvider.CreateParameter(arguments, "@DOC_LINK", linkDoc));
		}
		/// <summary>
		/// Expects the DataSet to import, an object code and a mode. A null or empty mode puts a
		/// null entry in the parameter list in place of a mode parameter.
		/// </summary>
		public HtmlResult CreateDocByExcel(CommandArguments arguments) {
			DataSet dsTemp = (DataSet)arguments[0];
			string objectCode = (string)arguments[1];
			string mode = (string)arguments[2];
			using (DbConnection connection = DataProvider.GetOpenConnection(arguments)) {
				// The DataSet's table names decide which "#" temp tables exist when
				// dbo.XK_EXCEL_IMPORT runs.
				foreach (DataTable table in dsTemp.Tables) {
					var tempColumns = table.Columns.OfType<DataColumn>().Select(c => c.ColumnName).ToArray();
					var cols = DocumentEditExtender.CreateTempColumns(null, arguments.DataSourceType, tempColumns, tempColumns, table, "", dsTemp.Tables.IndexOf(table));
					string targetTable = "#" + table.TableName;
					Allabex.Core.Data.Client.Utilities.CreateTempTable(targetTable, arguments, connection, cols.ToArray());
					List<string[]> rows = new List<string[]>();
					foreach (DataRow row in table.Rows) {
						var rowValues = AdapterUtils.BuildRowValues(arguments, table, StringHelper.ToString(tempColumns, ','), row);
						rows.Add(rowValues.ToArray());
					}
					Allabex.Core.Data.Client.Utilities.InsertValues(targetTable, arguments, connection, cols.ToArray(), rows);
				}
				var ds= DataProvider.ExecuteDataSet(arguments, connection, CommandType.StoredProcedure, "dbo.XK_EXCEL_IMPORT", 10,
					DataProvider.CreateParameter(arguments, "objCode", objectCode)
			, string.IsNullOrEmpty(mode)?null: DataProvider.CreateParameter(arguments, "mode", mode));
				// The import result is turned into HTML on the same open connection and also
				// attached as Data, so the caller gets both.
				var result = HtmlReportHelper.GetHtmlCode(arguments,connection,ds);
				result.Data = ds;
				return result;
			}
		}
	}
}
