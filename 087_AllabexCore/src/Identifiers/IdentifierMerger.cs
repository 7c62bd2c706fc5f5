using System;

namespace Allabex.Core.Identifiers
{
    /// <summary>
    /// Merges an identifier into another one in the caller's own way (e.g. a reload that changes only
    /// some fields of the identifier the view has).
    /// </summary>
    public class IdentifierMerger
    {
        private readonly Action<IOutcomeIdentifier, IOutcomeIdentifier> m_merge;

        public IdentifierMerger(Action<IOutcomeIdentifier, IOutcomeIdentifier> merge)
        {
            m_merge = merge;
        }

        /// <summary>
        /// Merges the source identifier (may be null) into the target one.
        /// </summary>
        public void Merge(IOutcomeIdentifier target, IOutcomeIdentifier source)
        {
            m_merge(target, source);
        }
    }
}
