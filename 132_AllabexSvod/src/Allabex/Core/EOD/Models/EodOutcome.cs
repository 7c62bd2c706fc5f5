using System.Collections.Generic;
using Allabex.Core.DomainObjects;

namespace Allabex.Core.EOD.Models
{
    /// <summary>
    /// The outcome a script of the electronic document exchange passes from step to step: the
    /// documents it works on and the direction of the exchange (import or export).
    /// </summary>
    public class EodOutcome
    {
        /// <summary>The documents of the exchange.</summary>
        public List<IRelationalOutcomeSet> List { get; set; }

        public TransformDirection Direction { get; set; }

        /// <summary>The tables the steps read from the documents (by entity, e.g. DICTIONARY_BUDG).</summary>
        public System.Data.DataSet Data { get; set; }
    }
}
