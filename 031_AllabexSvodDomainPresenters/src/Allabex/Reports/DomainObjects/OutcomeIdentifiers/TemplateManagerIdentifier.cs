using System;
using Allabex.Core.Identifiers;

namespace Allabex.Reports.DomainObjects.OutcomeIdentifiers
{
    /// <summary>
    /// An opening of the manager of the report templates (<see cref="Guid"/>: this opening's own).
    /// </summary>
    public class TemplateManagerIdentifier : IOutcomeIdentifier
    {
        public TemplateManagerIdentifier(Guid guid)
        {
            Guid = guid;
        }

        public Guid Guid { get; }
    }
}
