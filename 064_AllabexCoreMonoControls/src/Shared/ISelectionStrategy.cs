namespace Allabex.Core.MonoControls.Shared
{
	/// <summary>
	/// How the items of a selection manager are selected (single, extended, none).
	/// </summary>
	public interface ISelectionStrategy
	{
	}
}
