/*
 * Group box caption alignment: Default, which is zero, Center, Far or Near.
 */
namespace Allabex.Core.MonoControls.Misc
{
	public enum MonoGroupBoxCaptionAlignment
	{
        Default,
        Center,
        Far,
        Near
	}
}
