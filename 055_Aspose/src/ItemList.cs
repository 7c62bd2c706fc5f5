internal sealed partial class ItemList
{
	internal ItemList(bool addDefault)
	{
		if (addDefault)
		{
			method_1(ColorValue.class1017_141);
		}
	}

	internal int GetItemCount()
	{
		return items.Count;
	}

	/// <summary>
	/// Indexes outside 0 to count minus one return ColorValue.class1017_141, the value the
	/// constructor passes to method_1, instead of throwing.
	/// </summary>
	internal ColorValue this[int index]
	{
		get
		{
			if (index >= 0 && index < items.Count)
			{
				return (ColorValue)items[index];
			}
			return ColorValue.class1017_141;
		}
	}

	/// <summary>
	/// Untyped list, so the indexer casts each entry to ColorValue.
	/// </summary>
	private readonly System.Collections.ArrayList items = new System.Collections.ArrayList();

	private readonly Tracker tracker = new Tracker();
}
