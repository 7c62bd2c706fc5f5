using System.Collections.Generic;

namespace Allabex.Svod.Utils.Structures.Report.SavedForm
{
    /// <summary>
    /// A group of rows of a table of a saved form: the row of the dictionary of rows that heads it and
    /// its code.
    /// </summary>
    [Serializable]
    public class ReportTableGroup
    {
        public ReportTableGroup()
        {
        }

        /// <summary>The group of a value picked from the dictionary of rows (LINK_DICTION_ROW, CODE).</summary>
        public ReportTableGroup(IDictionary<string, object> selectedValue)
        {
            object link;
            if (selectedValue.TryGetValue("LINK_DICTION_ROW", out link) && link != null && !(link is DBNull))
                DictionRowLink = Convert.ToInt32(link);
            object code;
            if (selectedValue.TryGetValue("CODE", out code) && code != null && !(code is DBNull))
                Code = code.ToString();
        }

        /// <summary>Link of the row of the dictionary of rows that heads the group.</summary>
        public int DictionRowLink { get; set; }

        /// <summary>Code of the group.</summary>
        public string Code { get; set; }
    }
}
