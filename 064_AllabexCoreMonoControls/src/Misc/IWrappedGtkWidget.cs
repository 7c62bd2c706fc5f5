namespace Allabex.Core.MonoControls.Misc
{
	/// <summary>
	/// Marks a control that wraps a GTK widget.
	/// </summary>
	public interface IWrappedGtkWidget
	{
	}
}
