/*
 * Checks on import that a cell row holds a value in the column its column definition expects. The
 * row's table and column guids select one entry of the COL dictionary. That entry's TYPE_DATA and
 * DICTION_RELATION flags pick a numeric, string or dictionary type. A missing numeric or string
 * value is added to the status errors, a dictionary type throws, and export does nothing.
 */
using System;
using System.Data;
using System.Linq;
using System.Xml.Linq;
using Allabex.Core.DomainObjects.EOD;
using Allabex.Core.EOD.Models;
using Allabex.Core.EOD.Models.DocumentErrors;
using Allabex.Core.EOD.Models.DocumentTransformer.TransformTemplate;
using Allabex.Core.EOD.Models.DocumentTransformer.TransformTemplate.Elements;

namespace Allabex.Svod.DomainPresenters.DocumentTransformer.TransformElements {
	[NameSpace("cell", "urn:allabex:svod:eod:transform")]
	public class X_Cell : TransformXContainer, ITransformActionProcessRow {
		const string NAME = "cell";

		readonly DocNavigator m_valuePlace = "VALUE";
		readonly DocNavigator m_stringPlace = "STRING";
		readonly DocNavigator m_guidPlace = "GUID_DICTION_ROW";
		readonly DocNavigator m_guidTablePlace = "GUID_TABLE";
		readonly DocNavigator m_guidColPlace = "GUID_COL";
		readonly string m_dictName = "COL";

		public X_Cell(XElement element)
			: base(element) {
		}

		public void Process(DataRow row, TransformDirection direction, TransformStatus status) {
			var dict = X_Dict.GetDict(row, m_dictName);
			// The unboxing casts throw if GUID_TABLE or GUID_COL is DBNull or not a Guid.
			var guidTable = (Guid)m_guidTablePlace.GetValue(row);
			var guidCol = (Guid)m_guidColPlace.GetValue(row);
			var dictRows = dict.Rows.Cast<DataRow>().Where(r => r["GUID_TABLE"].Equals(guidTable)).Where(r => r["GUID_COL"].Equals(guidCol)).ToList();
			// A row whose column has no single matching definition gets no check.
			if (dictRows.Count != 1)
				return;
			var dictRow = dictRows[0];
			var colType = ColType.Diction;
			// TYPE_DATA true with DICTION_RELATION true gives Diction. True with DICTION_RELATION
			// false or DBNull gives String, and false gives Value.
			if ((bool)dictRow["TYPE_DATA"]) {
				colType = dictRow["DICTION_RELATION"] != DBNull.Value && (bool)dictRow["DICTION_RELATION"] ? ColType.Diction : ColType.String;
			}
			else
				colType = ColType.Value;
			if (direction == TransformDirection.ImportTransform) {
				switch (colType) {
					case ColType.Value:
						// Only DBNull counts as a mismatch, and processing continues, so each such
						// row adds its own error.
						if (row["VALUE"] == DBNull.Value)
							status.Errors.Add(new TransformError {
								Row = row,
								Description = $"Несоответствие типов. Ожидается Decimal.",
								Status = VerifyStatus.Error
							});
						break;
					case ColType.String:
						if (row["STRING"] == DBNull.Value)
							status.Errors.Add(new TransformError {
								Row = row,
								Description = $"Несоответствие типов. Ожидается String.",
								Status = VerifyStatus.Error
							});
						break;
					case ColType.Diction:
						throw new Exception("Не реализовано");
				}
			}
		}

		private enum ColType {
			Value,
			String,
			Diction
		}
	}
}
