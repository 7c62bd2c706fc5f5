using System;
using System.Collections.Generic;
using Allabex.Core.Collections;
using Allabex.Core.Identifiers;

namespace Allabex.Core.DomainObjects.OutcomeIdentifiers
{
    /// <summary>
    /// Records of an object whose signed data are changed: the object, the records' links, the new
    /// values by name, and whether the object's records are signed with an electronic signature.
    /// </summary>
    [Serializable]
    public class SignIdentifier : IOutcomeIdentifier
    {
        public string ObjectCode { get; set; }

        public List<string> Links { get; set; }

        public SerializableStringDictionary ObjectParameters { get; set; }

        /// <summary>
        /// The records are signed with an electronic signature, which the change keeps.
        /// </summary>
        public bool CheckUseEds { get; set; }
    }
}
