using System.Data;

namespace Allabex.Svod.Utils.Utils
{
    /// <summary>
    /// Extensions of <see cref="DataTable"/> the screens and tasks build their tables with.
    /// </summary>
    public static class SvodDataTableExtensions
    {
        /// <summary>Adds the column <paramref name="name"/> of <paramref name="type"/> to the table.</summary>
        public static DataColumn AddColumn(this DataTable table, string name, Type type)
        {
            return table.Columns.Add(name, type);
        }

        /// <summary>
        /// Adds the column <paramref name="name"/> of <paramref name="type"/> to the table with <paramref name="value"/> in
        /// every row (those it has and those added later).
        /// </summary>
        public static DataColumn AddColumn(this DataTable table, string name, Type type, object value)
        {
            var column = new DataColumn(name, type) { DefaultValue = value };
            table.Columns.Add(column);
            return column;
        }

        /// <summary>Adds a row of <paramref name="values"/> (in the order of the columns) to the table.</summary>
        public static DataRow AddRow(this DataTable table, params object[] values)
        {
            return table.Rows.Add(values);
        }

        /// <summary>
        /// Adds the column <paramref name="name"/> of <paramref name="type"/> with the caption <paramref name="caption"/> to the table
        /// when it has none of that name (else gives the one it has).
        /// </summary>
        public static DataColumn AddColumn(this DataTable table, string name, string caption, Type type)
        {
            if (table.Columns.Contains(name))
                return table.Columns[name];
            var column = table.Columns.Add(name, type);
            column.Caption = caption;
            return column;
        }
    }
}
