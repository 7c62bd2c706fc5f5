using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using Allabex.Core.Collections;
using Allabex.Svod.Utils.Structures.Dictionary.SystemDictions;

namespace Allabex.Svod.DomainModels.Utils
{
    /// <summary>
    /// The values of the task attributes the user picks from the attributes' dictionaries: the table the user
    /// edits them in has one column per attribute of the form (named by the attribute's link) and one row per
    /// report.
    /// </summary>
    public static class AttributeUtils
    {
        /// <summary>The column of the attribute <paramref name="attributeLink"/> in the table the attributes are edited in.</summary>
        public static string GetAttributeColumnName(int attributeLink)
        {
            return attributeLink.ToString();
        }

        /// <summary>
        /// Writes the value picked (the first of <paramref name="selectedValues"/>) for the attribute <paramref name="attributeLink"/>
        /// into the row <paramref name="index"/> of <paramref name="attributeEditTable"/>: the CODE of the dictionary row, or the
        /// column of the dictionary row the attribute's DICTION_COL_ORDER names (its order among the row's columns). Nothing is
        /// written when the attribute is not one of the form's (<paramref name="taskAttributes"/>, LINK_ATTRIBUTE) or nothing was picked.
        /// </summary>
        public static void ProcessUniDictSelection(DictionaryList selectedValues, int attributeLink, SerializableDictionary<int, AttributeDescription> attributes,
            DataTable taskAttributes, DataTable attributeEditTable, int index = 0)
        {
            if (selectedValues == null || selectedValues.Count == 0 || attributeEditTable == null)
                return;
            if (taskAttributes != null && !taskAttributes.Rows.Cast<DataRow>().Any(r => r.RowState != DataRowState.Deleted && Convert.ToInt32(r["LINK_ATTRIBUTE"]) == attributeLink))
                return;
            AttributeDescription description;
            attributes.TryGetValue(attributeLink, out description);
            var selected = selectedValues[0];
            object value;
            if (description != null && description.DictionColOrder.HasValue && description.DictionColOrder.Value > 0 && description.DictionColOrder.Value <= selected.Count)
                value = selected.Values.ElementAt(description.DictionColOrder.Value - 1);
            else
                selected.TryGetValue("CODE", out value);
            var column = GetAttributeColumnName(attributeLink);
            if (!attributeEditTable.Columns.Contains(column))
                attributeEditTable.Columns.Add(column, typeof(string));
            while (attributeEditTable.Rows.Count <= index)
                attributeEditTable.Rows.Add(attributeEditTable.NewRow());
            attributeEditTable.Rows[index][column] = value == null ? DBNull.Value : value.ToString();
        }

        /// <summary>As the overload with the descriptions of the attributes, from the attributes' dictionary <paramref name="attributesDictionary"/>.</summary>
        public static void ProcessUniDictSelection(DictionaryList selectedValues, int attributeLink, DataTable attributesDictionary,
            DataTable taskAttributes, DataTable attributeEditTable, int index)
        {
            ProcessUniDictSelection(selectedValues, attributeLink, Allabex.Svod.Utils.Structures.AttributeUtils.GetAttributesDictionary(attributesDictionary),
                taskAttributes, attributeEditTable, index);
        }
    }
}
