using System;
using Allabex.Core.Identifiers;
using Allabex.Svod.DomainObjects.ModelIdentifiers.Dictionary.SystemDictions;

namespace Allabex.Svod.DomainObjects.ModelIdentifiers.Dictionary.UniDict
{
    /// <summary>
    /// Rows of a universal dictionary (<see cref="DictionLink"/>) to pick from, as of
    /// <see cref="Date"/>, for a budget and an organisation, narrowed by <see cref="BaseFilter"/>
    /// (one row, or several with <see cref="MultiSelect"/>); the time stamps name the cache state the
    /// caller already holds. The date and the title are the base identifier's.
    /// </summary>
    public class UniDictItemSelectIdentifier : BaseDictionaryIdentifier
    {
        /// <summary>The name of the table of the dictionary's rows in the selected values.</summary>
        public const string UniDictTable = "UNIDICT";

        public int DictionLink { get; set; }

        public int BudgetLink { get; set; }

        public int OrganizationLink { get; set; }

        public bool MultiSelect { get; set; }

        public string BaseFilter { get; set; }

        public DateTime? BaseTimeStamp { get; set; }

        public DateTime? DeltaTimeStamp { get; set; }

        /// <summary>The time stamp of the dictionary's description the caller holds.</summary>
        public string EntityTimeStamp { get; set; }

        /// <summary>The visual schema the rows are shown with instead of the dictionary's own.</summary>
        public Allabex.Core.Collections.SerializableDictionary<string, string> OverrideVisualSchema { get; set; }
    }
}
