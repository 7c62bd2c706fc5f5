using System;
using System.Collections.Generic;
using Allabex.Core.Identifiers;

namespace Allabex.Core.DomainObjects.OutcomeIdentifiers
{
    /// <summary>
    /// A service operation on records of an object: the object code, the records' links and the
    /// operation (mode, for example "EDS_DELETE").
    /// </summary>
    [Serializable]
    public class ServiceModuleIdentifier : IOutcomeIdentifier
    {
        public string ObjectCode { get; set; }

        public List<string> Links { get; set; }

        /// <summary>
        /// The records' values (their object and link each) the operation runs on.
        /// </summary>
        public List<string[]> Values { get; set; }

        /// <summary>
        /// Table that holds the links when they are not passed in the identifier.
        /// </summary>
        public string TableLinks { get; set; }

        public string Mode { get; set; }
    }
}
