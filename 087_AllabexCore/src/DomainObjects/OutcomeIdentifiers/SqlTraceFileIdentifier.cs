using System;
using Allabex.Core.Identifiers;

namespace Allabex.Core.DomainObjects.OutcomeIdentifiers
{
    /// <summary>
    /// Identifies the trace of the server's events to a file (one a data source).
    /// </summary>
    [Serializable]
    public class SqlTraceFileIdentifier : IOutcomeIdentifier
    {
        public override bool Equals(object obj)
        {
            return obj is SqlTraceFileIdentifier;
        }

        public override int GetHashCode()
        {
            return 1;
        }
    }
}
