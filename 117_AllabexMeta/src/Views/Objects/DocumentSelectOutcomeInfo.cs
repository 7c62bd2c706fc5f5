using System.Data;

namespace Allabex.Meta.Views.Objects
{
    /// <summary>
    /// What a dictionary (a list to choose records from) shows: the records (Outcome), the document's schema
    /// and settings, the view of the records left by a filter, and where the records came from.
    /// </summary>
    public class DocumentSelectOutcomeInfo : DocumentOutcomeInfo
    {
        /// <summary>The records left by the filter; null when no filter is set (all records are shown).</summary>
        public DataView FilteredDataView { get; set; }

        /// <summary>The records were loaded from the server, not taken from the local cache.</summary>
        public bool DataIsUpdatedFromServer { get; set; }

        /// <summary>The dictionary has local (cached on this computer) records beside the server's.</summary>
        public bool UseLocalDict { get; set; }
    }
}
