using System;
using Allabex.Core.Identifiers;

namespace Allabex.Svod.DomainObjects.ModelIdentifiers.Dictionary.UniDict
{
    /// <summary>
    /// Rows of a universal dictionary (<see cref="DictionLink"/>) to pick from, as of
    /// <see cref="Date"/>, for a budget and an organisation, narrowed by <see cref="BaseFilter"/>
    /// (one row, or several with <see cref="MultiSelect"/>); the time stamps name the cache state the
    /// caller already holds.
    /// </summary>
    public class UniDictItemSelectIdentifier : IOutcomeIdentifier
    {
        /// <summary>The name of the table of the dictionary's rows in the selected values.</summary>
        public const string UniDictTable = "UNIDICT";

        public int DictionLink { get; set; }

        public DateTime? Date { get; set; }

        public int BudgetLink { get; set; }

        public int OrganizationLink { get; set; }

        public bool MultiSelect { get; set; }

        public string Title { get; set; }

        public string BaseFilter { get; set; }

        public DateTime? BaseTimeStamp { get; set; }

        public DateTime? DeltaTimeStamp { get; set; }
    }
}
