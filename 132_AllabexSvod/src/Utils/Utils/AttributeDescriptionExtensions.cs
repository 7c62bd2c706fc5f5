using System;
using System.Data;
using Allabex.Svod.Utils.Structures.Dictionary.SystemDictions;

namespace Allabex.Svod.Utils.Utils
{
    /// <summary>
    /// The descriptions of attributes as the attributes' dictionary lays them out.
    /// </summary>
    public static class AttributeDescriptionExtensions
    {
        /// <summary>
        /// The attributes' dictionary of the descriptions <paramref name="attributes"/>: a row per attribute of LINK_ATTRIBUTE, NAME,
        /// TYPE_ATTRIBUTE, LINK_DICTION and DICTION_COL_ORDER (as <see cref="AttributeDescription(DataRow)"/> reads them).
        /// </summary>
        public static DataTable ToDataTable(this Allabex.Core.Collections.SerializableDictionary<int, AttributeDescription> attributes)
        {
            var table = new DataTable("ATTRIBUTES");
            table.Columns.Add("LINK_ATTRIBUTE", typeof(int));
            table.Columns.Add("NAME", typeof(string));
            table.Columns.Add("TYPE_ATTRIBUTE", typeof(byte));
            table.Columns.Add("LINK_DICTION", typeof(int));
            table.Columns.Add("DICTION_COL_ORDER", typeof(int));
            foreach (var attribute in attributes.Values)
            {
                table.Rows.Add(attribute.AttributeLink, (object)attribute.Name ?? DBNull.Value, (byte)attribute.AttributeType,
                    (object)attribute.DictionLink ?? DBNull.Value, (object)attribute.DictionColOrder ?? DBNull.Value);
            }
            table.AcceptChanges();
            return table;
        }
    }
}
