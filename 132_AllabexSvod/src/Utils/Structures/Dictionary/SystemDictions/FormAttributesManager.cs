using System.Collections.Generic;
using System.Data;
using Allabex.Core.Collections;

namespace Allabex.Svod.Utils.Structures.Dictionary.SystemDictions
{
    /// <summary>
    /// The attributes of the forms a screen edits: their descriptions by their links
    /// (<see cref="AttributesDictionary"/>) and the filling of a row of attribute values from a record
    /// picked in an attribute's universal dictionary. A row of values keeps each attribute in the
    /// column named by its link and the text shown for it in the column "&lt;link&gt;_TEXT".
    /// </summary>
    public class FormAttributesManager
    {
        /// <summary>The manager of the attributes of the attributes' dictionary <paramref name="attributesDictionary"/>.</summary>
        public FormAttributesManager(DataTable attributesDictionary)
        {
            AttributesDictionary = AttributeUtils.GetAttributesDictionary(attributesDictionary);
        }

        /// <summary>The descriptions of the attributes by their links.</summary>
        public SerializableDictionary<int, AttributeDescription> AttributesDictionary { get; }

        /// <summary>The attributes the form's tasks are given by, by their links (filled as the form's attributes are loaded).</summary>
        public SerializableDictionary<int, TaskAttribute> TaskAttributes { get; } = new SerializableDictionary<int, TaskAttribute>();

        /// <summary>
        /// Sets the attribute <paramref name="attributeLink"/> of <paramref name="row"/> to the picked record
        /// <paramref name="values"/>: the value of the dictionary's column of the attribute (its order 0 or
        /// none: CODE, n: COLn), in the attribute's column and in its text column (those the row has).
        /// </summary>
        public void FillEditRowByUniDictValues(DataRow row, int attributeLink, Dictionary<string, object> values)
        {
            AttributeDescription attribute;
            var order = AttributesDictionary.TryGetValue(attributeLink, out attribute) ? attribute.DictionColOrder.GetValueOrDefault() : 0;
            object value;
            if (!values.TryGetValue(order == 0 ? "CODE" : "COL" + order, out value) || value == null)
                value = System.DBNull.Value;
            var column = attributeLink.ToString();
            if (row.Table.Columns.Contains(column))
                row[column] = value;
            if (row.Table.Columns.Contains(column + "_TEXT"))
                row[column + "_TEXT"] = value;
            row.EndEdit();
        }
    }
}
