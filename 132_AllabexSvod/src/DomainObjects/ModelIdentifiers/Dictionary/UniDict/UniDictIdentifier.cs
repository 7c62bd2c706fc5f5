using System;
using Allabex.Svod.DomainObjects.ModelIdentifiers.Dictionary.SystemDictions;

namespace Allabex.Svod.DomainObjects.ModelIdentifiers.Dictionary.UniDict
{
    /// <summary>
    /// A universal dictionary (<see cref="DictionLink"/>) as of its date, or the dictionaries of
    /// <see cref="BaseDictionaryIdentifier.ObjectLinks"/>.
    /// </summary>
    public class UniDictIdentifier : BaseDictionaryIdentifier
    {
        public int DictionLink { get; set; }

        /// <summary>The budget the rows are picked for (the rows valid for it are shown).</summary>
        public int BudgetLink { get; set; }

        /// <summary>The organisation the rows are picked for (the rows valid for it are shown).</summary>
        public int OrganizationLink { get; set; }
    }
}
