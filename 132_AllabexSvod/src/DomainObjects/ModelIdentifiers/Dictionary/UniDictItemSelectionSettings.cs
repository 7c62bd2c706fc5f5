using System.Collections.Generic;

namespace Allabex.Svod.DomainObjects.ModelIdentifiers.Dictionary
{
    /// <summary>
    /// How the rows of a universal dictionary are offered for a cell of a report table: the filter of the
    /// rows, the codes already in use, the columns shown, whether several rows can be chosen and the
    /// profile the user's grid settings are kept under.
    /// </summary>
    public class UniDictItemSelectionSettings
    {
        /// <summary>The profile the user's settings of the grid are kept under.</summary>
        public string ProfileID { get; set; }

        /// <summary>The filter of the rows of the dictionary (null or empty: all rows).</summary>
        public string DataTableFilter { get; set; }

        /// <summary>The codes already in use in the table.</summary>
        public List<string> Codes { get; set; }

        /// <summary>Several rows can be chosen.</summary>
        public bool MultiSelect { get; set; }

        /// <summary>The columns shown and their titles (null: as the dictionary describes them).</summary>
        public Allabex.Core.Collections.SerializableDictionary<string, string> VisualSchema { get; set; }

        /// <summary>The filter the user sets on the grid is kept.</summary>
        public bool SaveUserGridFilter { get; set; }

        /// <summary>The filter by code is set when the selection opens.</summary>
        public bool SetCodeFilterByDefault { get; set; }
    }
}
