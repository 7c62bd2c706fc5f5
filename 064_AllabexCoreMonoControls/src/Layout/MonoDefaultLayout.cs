namespace Allabex.Core.MonoControls.Layout
{
	/// <summary>
	/// The layout of plain controls. Docked and anchored children of a GTK-hosted container are
	/// placed by MonoContainerControl.Reallocate when GTK allocates the container its size, so
	/// this engine moves nothing and never asks the parent to lay out again.
	/// </summary>
	internal class MonoDefaultLayout : MonoLayoutEngine
	{
		internal static readonly MonoDefaultLayout Instance = new MonoDefaultLayout();

		private MonoDefaultLayout()
		{
		}
	}
}
