namespace Allabex.Core.MonoControls.PropertyGrid
{
	/// <summary>
	/// How a property grid orders the properties.
	/// </summary>
	public enum PropertySort
	{
		NoSort = 0,
		Alphabetical = 1,
		Categorized = 2,
		CategorizedAlphabetical = 3,
	}
}
