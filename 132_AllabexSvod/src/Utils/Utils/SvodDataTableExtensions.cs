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
    }
}
