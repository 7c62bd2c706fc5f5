using Allabex.Core.Identifiers;

namespace Allabex.Core.DomainModels.Storage
{
    /// <summary>
    /// Comparisons of the parts of model keys, for the searches of <see cref="ModelSeeker"/>.
    /// </summary>
    public static class ModelKeyCompareUtils
    {
        /// <summary>
        /// Whether <paramref name="key"/> was opened for <paramref name="outcomeID"/> (false for no key).
        /// </summary>
        public static bool OutcomeIDEquals(ModelKey key, IOutcomeIdentifier outcomeID)
        {
            return key != null && key.OutcomeIDEquals(outcomeID);
        }
    }
}
