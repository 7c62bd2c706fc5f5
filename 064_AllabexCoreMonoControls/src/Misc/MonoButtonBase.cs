namespace Allabex.Core.MonoControls.Misc
{
	/// <summary>
	/// Base of the button controls: a control sized to its image and text that can close its
	/// dialog with a result.
	/// </summary>
	public abstract class MonoButtonBase : MonoAutoSizeControlBase
	{
	}
}
