using System;
using Allabex.Core.Collections;

namespace Allabex.Core.DomainObjects.OutcomeIdentifiers
{
    /// <summary>
    /// A dictionary opened on the web side (and kept in its cache): the dictionary's identifier with
    /// the search of its filter and the parameters of the object that opened it.
    /// </summary>
    [Serializable]
    public class DictionaryCacheIdentifier : DictionaryIdentifier
    {
        public DictionaryCacheIdentifier()
        {
            base.FilterData = new DictionaryFilterData();
        }

        public new DictionaryFilterData FilterData
        {
            get => base.FilterData as DictionaryFilterData;
            set => base.FilterData = value;
        }

        /// <summary>
        /// Parameters of the object the dictionary is opened from, by name.
        /// </summary>
        public SerializableStringDictionary ObjectParameters { get; set; }
    }
}
