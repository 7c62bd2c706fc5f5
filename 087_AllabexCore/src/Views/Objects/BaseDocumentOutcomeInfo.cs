using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using Allabex.Core.Data;

namespace Allabex.Core.Views.Objects
{
    /// <summary>
    /// An outcome info of a document: a viewable outcome whose data are the document's tables.
    /// </summary>
    public class BaseDocumentOutcomeInfo : BaseViewableOutcomeInfo
    {
        /// <summary>
        /// The text with each "@column" of the document's table (by its index in the data) replaced by the
        /// column's value ("NULL" for an empty one) in the row the form points at (the index of the table in
        /// <paramref name="dataRowIndexes"/>, else the first row); other "@" words stay as they are.
        /// </summary>
        public string FormatValue(string value, int tableIndex, IDictionary<string, int> dataRowIndexes)
        {
            var data = (Outcome as IRelationalOutcome)?.Data;
            if (string.IsNullOrEmpty(value) || data == null || tableIndex < 0 || tableIndex >= data.Tables.Count)
                return value;
            DataTable table = data.Tables[tableIndex];
            int rowIndex;
            if (dataRowIndexes == null || !dataRowIndexes.TryGetValue(table.TableName, out rowIndex))
                rowIndex = 0;
            if (rowIndex < 0 || rowIndex >= table.Rows.Count)
                return value;
            DataRow row = table.Rows[rowIndex];
            // Longer names first, so that "@name2" is not taken for "@name" followed by "2".
            foreach (DataColumn column in table.Columns.Cast<DataColumn>().OrderByDescending(column => column.ColumnName.Length))
            {
                int index;
                while ((index = value.IndexOf("@" + column.ColumnName, StringComparison.OrdinalIgnoreCase)) >= 0)
                    value = value.Remove(index, column.ColumnName.Length + 1).Insert(index, row.IsNull(column) ? "NULL" : Convert.ToString(row[column]));
            }
            return value;
        }
    }
}
