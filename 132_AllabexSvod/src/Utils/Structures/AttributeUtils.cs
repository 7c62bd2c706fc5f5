using System.Data;
using Allabex.Svod.Utils.Structures.Dictionary.SystemDictions;

namespace Allabex.Svod.Utils.Structures
{
    /// <summary>
    /// Helpers for the attributes of the tasks of reports.
    /// </summary>
    public static class AttributeUtils
    {
        /// <summary>
        /// The descriptions of the attributes of the attributes' dictionary <paramref name="attributesDictionary"/>,
        /// by their links (empty when there is no dictionary).
        /// </summary>
        public static Allabex.Core.Collections.SerializableDictionary<int, AttributeDescription> GetAttributesDictionary(DataTable attributesDictionary)
        {
            var result = new Allabex.Core.Collections.SerializableDictionary<int, AttributeDescription>();
            if (attributesDictionary == null)
                return result;
            foreach (DataRow row in attributesDictionary.Rows)
            {
                if (row.RowState == DataRowState.Deleted)
                    continue;
                var description = new AttributeDescription(row);
                result[description.AttributeLink] = description;
            }
            return result;
        }
    }
}
