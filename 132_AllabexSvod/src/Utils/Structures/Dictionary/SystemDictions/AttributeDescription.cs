using System;
using System.Data;
using Allabex.Svod.Utils.Constants;

namespace Allabex.Svod.Utils.Structures.Dictionary.SystemDictions
{
    /// <summary>
    /// The description of an attribute of a report's task, as a record of the attributes'
    /// dictionary gives it: its link and name, its kind and, for an attribute whose values come
    /// from a universal dictionary, that dictionary and the order of the column the value is taken
    /// from (none or 0: the CODE column).
    /// </summary>
    public class AttributeDescription
    {
        public AttributeDescription()
        {
        }

        /// <summary>The attribute of the record (LINK_ATTRIBUTE, NAME, TYPE_ATTRIBUTE, LINK_DICTION, DICTION_COL_ORDER).</summary>
        public AttributeDescription(DataRow row)
        {
            AttributeLink = Convert.ToInt32(row["LINK_ATTRIBUTE"]);
            Name = Value(row, "NAME") as string;
            var type = Value(row, "TYPE_ATTRIBUTE");
            AttributeType = type == null ? SvodAttributeType.Simple : (SvodAttributeType)Convert.ToByte(type);
            var diction = Value(row, "LINK_DICTION");
            DictionLink = diction == null ? null : Convert.ToInt32(diction);
            var order = Value(row, "DICTION_COL_ORDER");
            DictionColOrder = order == null ? null : Convert.ToInt32(order);
        }

        public int AttributeLink { get; set; }

        public string Name { get; set; }

        public SvodAttributeType AttributeType { get; set; }

        /// <summary>The universal dictionary of the values (null: none).</summary>
        public int? DictionLink { get; set; }

        /// <summary>The order of the dictionary's column the value is taken from (null or 0: CODE).</summary>
        public int? DictionColOrder { get; set; }

        private static object Value(DataRow row, string column)
        {
            return row.Table.Columns.Contains(column) && row[column] != DBNull.Value ? row[column] : null;
        }
    }
}
