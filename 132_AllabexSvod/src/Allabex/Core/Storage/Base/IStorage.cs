using Allabex.Core.DomainModels;

namespace Allabex.Core.Storage.Base
{
    /// <summary>
    /// A store of the outcomes of the screens (what a screen holds, for others to read), by key.
    /// </summary>
    public interface IStorage<TKey>
    {
        /// <summary>The outcome kept under <paramref name="key"/>; null when none.</summary>
        IOutcomeInfo Get(TKey key);

        /// <summary>Forgets the outcome kept under <paramref name="key"/>.</summary>
        void Remove(TKey key);
    }
}
