/*
 * Contract for objects that can be asked to queue a draw.
 */
namespace Allabex.Core.MonoControls.MonoDevelop
{
	public interface IAnimatable
	{
		void QueueDraw ();
	}
}
