using System;
using System.Collections.Generic;
using System.Linq;

namespace Allabex.Core.Identifiers
{
    /// <summary>
    /// An outcome identifier whose equality is given by its key components: two identifiers of the
    /// same kind with equal components name the same outcome.
    /// </summary>
    [Serializable]
    public abstract class OutcomeIdentifier2 : OutcomeIdentifier
    {
        /// <summary>
        /// The values that tell this outcome from others of the same kind.
        /// </summary>
        public abstract List<object> GetKeyComponents();

        public override bool Equals(IOutcomeIdentifier other)
        {
            return base.Equals(other) && GetKeyComponents().SequenceEqual(((OutcomeIdentifier2)other).GetKeyComponents());
        }

        public override int GetHashCode()
        {
            var hash = GetType().GetHashCode();
            foreach (var component in GetKeyComponents())
                hash = hash * 31 + (component == null ? 0 : component.GetHashCode());
            return hash;
        }
    }
}
