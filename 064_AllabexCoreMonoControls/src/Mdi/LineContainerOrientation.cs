/*
 * Horizontal or vertical line container orientation. Horizontal is the zero value.
 */
namespace Allabex.Core.MonoControls.Mdi
{
	public enum LineContainerOrientation
	{
		Horizontal,
		Vertical
	}
}
