using System;
using Allabex.Core.Collections;
using Allabex.Core.Identifiers;

namespace Allabex.Budget.DomainObjects.AdministratorD
{
    /// <summary>
    /// The bankruptcy cases of an organization, searched by its code (INN); the mode "current" keeps to
    /// the cases not finished yet.
    /// </summary>
    [Serializable]
    public class BankruptcyIdentifier : IOutcomeIdentifier
    {
        public string ObjectCode { get; set; }

        public string SearchCode { get; set; }

        public string Mode { get; set; }

        public SerializableStringDictionary ObjectParameters { get; set; }
    }
}
