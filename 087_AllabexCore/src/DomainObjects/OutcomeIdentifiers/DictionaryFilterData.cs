using System;

namespace Allabex.Core.DomainObjects.OutcomeIdentifiers
{
    /// <summary>
    /// Filter of a dictionary list: that of a document list, and the code searched for.
    /// </summary>
    [Serializable]
    public class DictionaryFilterData : DocumentListFilterData
    {
        /// <summary>
        /// Code of the record searched for; null when nothing is searched.
        /// </summary>
        public string SearchCode { get; set; }
    }
}
