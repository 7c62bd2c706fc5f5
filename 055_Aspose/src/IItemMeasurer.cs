/// <summary>
/// Measures an item source to a double and adjusts a set of bounds.
/// </summary>
internal interface IItemMeasurer
{
	[AbstractMarker(true)]
	double Measure(IItemSource items);

	IBounds Adjust(IBounds bounds);
}
