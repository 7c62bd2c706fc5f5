using System.Collections.Generic;
using System.Data;

namespace Allabex.WebNext.Core.Utilites
{
    /// <summary>
    /// A data table's rows as the client's grids take them (see <see cref="DataTableJsonExtensions"/>).
    /// </summary>
    public static class DataTableUtils
    {
        public static List<Dictionary<string, object>> GetJsonRows(DataTable table)
        {
            return (List<Dictionary<string, object>>)table.GetJsonRows();
        }
    }
}
