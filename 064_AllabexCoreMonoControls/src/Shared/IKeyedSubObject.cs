namespace Allabex.Core.MonoControls.Shared
{
	/// <summary>
	/// An object held in a KeyedSubObjectsCollectionBase under a key unique in it.
	/// </summary>
	public interface IKeyedSubObject
	{
		string Key { get; set; }

		void OnAddedToCollection(KeyedSubObjectsCollectionBase primaryCollection);

		void OnRemovedFromCollection(KeyedSubObjectsCollectionBase primaryCollection);
	}

	/// <summary>
	/// A keyed object that keeps its key lowercased and interned for fast look-ups.
	/// </summary>
	public interface IKeyedSubObjectEx : IKeyedSubObject
	{
		string KeyLowercaseInterned { get; }
	}
}
