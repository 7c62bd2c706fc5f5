/*
 * Translates between code and group strings and row guids of the DICTION dictionary, in both
 * directions. Import uses GUID_TABLE to look up the table's sidewall and group dictionaries in
 * TABLE. It then finds or creates the DICTION row for each non-empty code or group and stores that
 * row's guid in the source row. Export resolves the stored guids back to CODE and GROUP strings
 * and fills the SW_COL columns. Each direction sets DICTION's primary key to the pair it searches
 * by, replacing the key the other direction set.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Xml.Linq;
using Allabex.Core.EOD.Models;
using Allabex.Core.EOD.Models.DocumentErrors;
using Allabex.Core.EOD.Models.DocumentTransformer.TransformTemplate;
using Allabex.Core.EOD.Models.DocumentTransformer.TransformTemplate.Elements;

namespace Allabex.Svod.DomainPresenters.DocumentTransformer.TransformElements {
	[NameSpace("code-group", "urn:allabex:svod:eod:transform")]
	public class X_CodeGroup : TransformXContainer, ITransformActionProcessRow {
		const string NAME = "code-group";

		/// <summary>
		/// The 15 paired column names are matched by index: the source side SW_COL1..SW_COL15 and
		/// the dictionary side COL1..COL15.
		/// </summary>
		static readonly string[] SIDEWALL_COLUMNS;
		static readonly string[] DICTION_COLUMNS;

		static X_CodeGroup() {
			SIDEWALL_COLUMNS = new string[15];
			DICTION_COLUMNS = new string[15];
			// For example, i = 0 gives SW_COL1 and COL1, and i = 14 gives SW_COL15 and COL15.
			for (var i = 0; i < 15; i++) {
				SIDEWALL_COLUMNS[i] = $"SW_COL{i + 1}";
				DICTION_COLUMNS[i] = $"COL{i + 1}";
			}
		}

		public X_CodeGroup(XElement element)
			: base(element) {
		}

		public void Process(DataRow row, TransformDirection direction, TransformStatus status) {
			switch (direction) {
				case TransformDirection.ImportTransform:
					ProcessImport(row, status);
					break;
				case TransformDirection.ExportTransform:
					ProcessExport(row, status);
					break;
			}
		}

		static void ProcessImport(DataRow row, TransformStatus status) {
			var source = row.Table;
			// The as casts turn DBNull or non-string values into null, which the IsNullOrEmpty
			// checks below treat as absent.
			var code = row["CODE"] as string;
			var group = row["GROUP"] as string;
			var table = (Guid)row["GUID_TABLE"];

			var tableDiction = X_Dict.GetDict(row, "TABLE");
			var tableDictionPrimaryKeys = new List<DataColumn>(tableDiction.PrimaryKey);
			// GUID_TABLE is appended to the TABLE key unless a key column already has that name
			// (compared case-insensitively), so Rows.Find can search by the table guid. The key is
			// set on the returned table itself.
			if (!tableDictionPrimaryKeys.Any(dc => string.Equals(dc.ColumnName, "GUID_TABLE", StringComparison.InvariantCultureIgnoreCase))) {
				tableDictionPrimaryKeys.Add(tableDiction.Columns["GUID_TABLE"]);
				tableDiction.PrimaryKey = tableDictionPrimaryKeys.ToArray();
			}

			// dictionRow is null when no TABLE entry matches; it is read only when a code or group
			// is present.
			var dictionRow = tableDiction.Rows.Find(table);

			Guid? codeDiction = null;
			if (!string.IsNullOrEmpty(code)) {
				codeDiction = (Guid)dictionRow["GUID_DICTION_SIDEWALL"];
				// The target column is added on demand so the assignment in ModifyRowByOpenKey has
				// somewhere to write.
				if (!source.Columns.Contains("GUID_DICTION_ROW"))
					source.Columns.Add("GUID_DICTION_ROW", typeof(Guid));
			}

			Guid? groupDiction = null;
			if (!string.IsNullOrEmpty(group)) {
				groupDiction = (Guid)dictionRow["GUID_DICTION_GROUP"];
				if (!source.Columns.Contains("GUID_DICTION_ROW_GROUP"))
					source.Columns.Add("GUID_DICTION_ROW_GROUP", typeof(Guid));
			}

			var diction = X_Dict.GetDict(row, "DICTION");
			var dictionPrimaryKeys = new List<DataColumn>(diction.PrimaryKey);
			var columns = new DataColumn[] { diction.Columns["GUID_DICTION"], diction.Columns["CODE"] };
			// Find below looks up by (GUID_DICTION, CODE), so these two columns must be the
			// primary key. Any other key already set is replaced by them.
			if (!dictionPrimaryKeys.SequenceEqual(columns)) {
				diction.PrimaryKey = columns;
			}


			// A COLn column is added to DICTION only when the source has the matching SW_COLn, so
			// the copy in ModifyRowByOpenKey always finds its target column.
			for (var i = 0; i < 15; i++) {
				if (!diction.Columns.Contains(DICTION_COLUMNS[i]) && source.Columns.Contains(SIDEWALL_COLUMNS[i]))
					diction.Columns.Add(DICTION_COLUMNS[i], typeof(string));
			}

			// Only code rows receive sidewall columns; group rows get just CODE, GUID_DICTION and
			// GUID_DICTION_ROW.
			ModifyRowByOpenKey(row, "GUID_DICTION_ROW", diction, code, codeDiction, true);
			ModifyRowByOpenKey(row, "GUID_DICTION_ROW_GROUP", diction, group, groupDiction, false);
		}

		static void ModifyRowByOpenKey(DataRow row, string guidColumnName, DataTable diction, string code, Guid? guidDiction, bool processColumns) {
			if (guidDiction.HasValue) {
				var dictionRow = diction.Rows.Find(new object[] { guidDiction.Value, code });
				// An existing row keeps its guid, otherwise a new one is generated. For example, a
				// new code "A1" under sidewall dictionary g creates the row (g, "A1", new guid),
				// and that guid is written back. A later source row with "A1" then finds and
				// reuses it.
				var guidDictionRow = dictionRow != null ? (Guid)dictionRow["GUID_DICTION_ROW"] : Guid.NewGuid();

				if (dictionRow == null) {
					dictionRow = diction.NewRow();
					dictionRow["CODE"] = code;
					dictionRow["GUID_DICTION"] = guidDiction;
					dictionRow["GUID_DICTION_ROW"] = guidDictionRow;
					if (processColumns) {
						// Copies the sidewall columns that exist in the source row when a new
						// code row is created.
						for (var i = 0; i < 15; i++)
							if (row.Table.Columns.Contains(SIDEWALL_COLUMNS[i]))
								dictionRow[DICTION_COLUMNS[i]] = row[SIDEWALL_COLUMNS[i]];
					}
					diction.Rows.Add(dictionRow);
				}
				row[guidColumnName] = guidDictionRow;
			}
		}

		static void ProcessExport(DataRow row, TransformStatus status) {
			var source = row.Table;
			// DBNull maps to a null Guid?, which marks that side as absent.
			var guidDictionRow = row["GUID_DICTION_ROW"] == DBNull.Value ? new Guid?() : (Guid)row["GUID_DICTION_ROW"];
			var guidDictionRowGroup = row["GUID_DICTION_ROW_GROUP"] == DBNull.Value ? new Guid?() : (Guid)row["GUID_DICTION_ROW_GROUP"];
			var guidTable = (Guid)row["GUID_TABLE"];

			var tableDiction = X_Dict.GetDict(row, "TABLE");
			var tableDictionPrimaryKeys = new List<DataColumn>(tableDiction.PrimaryKey);
			if (!tableDictionPrimaryKeys.Any(dc => string.Equals(dc.ColumnName, "GUID_TABLE", StringComparison.InvariantCultureIgnoreCase))) {
				tableDictionPrimaryKeys.Add(tableDiction.Columns["GUID_TABLE"]);
				tableDiction.PrimaryKey = tableDictionPrimaryKeys.ToArray();
			}

			var dictionRow = tableDiction.Rows.Find(guidTable);


			Guid? codeDiction = null;
			if (guidDictionRow.HasValue) {
				// The dictionary guid is read and the CODE or GROUP column added only when the row
				// stores a guid.
				codeDiction = (Guid)dictionRow["GUID_DICTION_SIDEWALL"];
				if (!source.Columns.Contains("CODE"))
					source.Columns.Add("CODE", typeof(string));
			}

			Guid? groupDiction = null;
			if (guidDictionRowGroup.HasValue) {
				groupDiction = (Guid)dictionRow["GUID_DICTION_GROUP"];
				if (!source.Columns.Contains("GROUP"))
					source.Columns.Add("GROUP", typeof(string));
			}

			var diction = X_Dict.GetDict(row, "DICTION");
			var dictionPrimaryKeys = new List<DataColumn>(diction.PrimaryKey);
			// On export the key is (GUID_DICTION, GUID_DICTION_ROW), replacing any key set
			// before.
			var columns = new DataColumn[] { diction.Columns["GUID_DICTION"], diction.Columns["GUID_DICTION_ROW"] };
			if (!dictionPrimaryKeys.SequenceEqual(columns)) {
				diction.PrimaryKey = columns;
			}


			// This reverses the import loop: every COLn present in DICTION gets an SW_COLn column
			// in the source, even when the row has no code guid.
			for (var i = 0; i < 15; i++) {
				if (diction.Columns.Contains(DICTION_COLUMNS[i]) && !source.Columns.Contains(SIDEWALL_COLUMNS[i]))
					source.Columns.Add(SIDEWALL_COLUMNS[i], typeof(string));
			}

			ModifyRowByCloseKey(row, "CODE", diction, guidDictionRow, codeDiction, true);
			ModifyRowByCloseKey(row, "GROUP", diction, guidDictionRowGroup, groupDiction, false);
		}

		static void ModifyRowByCloseKey(DataRow row, string codeColumnName, DataTable diction, Guid? guidRow, Guid? guidDiction, bool processColumns) {
			if (guidDiction.HasValue) {
				// guidRow.Value is read only when guidDiction has a value, and guidDiction is set
				// only when guidRow had one.
				var dictionRow = diction.Rows.Find(new object[] { guidDiction.Value, guidRow.Value });

				// A guid with no matching DICTION row yields empty strings for CODE and every
				// present SW_COLn, not DBNull.
				row[codeColumnName] = dictionRow != null ? dictionRow["CODE"] : string.Empty;
				if (processColumns) {
					for (var i = 0; i < 15; i++) {
						if (diction.Columns.Contains(DICTION_COLUMNS[i]))
							row[SIDEWALL_COLUMNS[i]] = dictionRow != null ? dictionRow[DICTION_COLUMNS[i]] : string.Empty;
					}
				}
			}
		}
	}
}
