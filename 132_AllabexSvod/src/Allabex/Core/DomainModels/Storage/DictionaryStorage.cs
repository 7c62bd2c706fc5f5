namespace Allabex.Core.DomainModels.Storage
{
    /// <summary>
    /// The dictionaries the client keeps. The loaders of this build read the dictionaries anew on each load and keep none
    /// here, so clearing it forgets nothing.
    /// </summary>
    public class DictionaryStorage
    {
        /// <summary>The client's store of dictionaries.</summary>
        public static DictionaryStorage Current { get; } = new DictionaryStorage();

        /// <summary>Forgets every dictionary kept.</summary>
        public void Clear()
        {
        }

        /// <summary>Forgets the dictionary kept under <paramref name="key"/> for <paramref name="owner"/> (null: anyone's).</summary>
        public void Clear(object owner, LoadDataStorageKey key)
        {
        }
    }
}
