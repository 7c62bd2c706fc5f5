using System;

namespace Allabex.Core.Identifiers
{
    /// <summary>
    /// Merges an identifier of type <typeparamref name="T"/> into another one of that type in the caller's own way.
    /// </summary>
    public class IdentifierMerger<T> : IdentifierMerger where T : IOutcomeIdentifier
    {
        public IdentifierMerger(Action<T, T> merge)
            : base((target, source) => merge((T)target, (T)source))
        {
        }
    }
}
