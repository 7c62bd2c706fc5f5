using System.Data;
using System.IO;

namespace Allabex.Svod.Utils.Utils
{
    /// <summary>
    /// Writes tables to spreadsheet (Excel) workbooks.
    /// </summary>
    public static class OfficeUtils
    {
        /// <summary>
        /// How a table is laid out on its sheet (its title, columns and their look).
        /// </summary>
        public class TableSheetProperties
        {
        }

        /// <summary>Writes <paramref name="table"/> as a workbook laid out by <paramref name="sheetProperties"/> to <paramref name="stream"/>.</summary>
        public static void DataTable2Excel(DataTable table, Stream stream, TableSheetProperties sheetProperties)
        {
            throw new System.NotSupportedException("The layout of a table's Excel sheet is shown in no part");
        }
    }
}
