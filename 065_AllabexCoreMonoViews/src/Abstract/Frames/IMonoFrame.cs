/*
 * Frame contract that adds closing with a Mono close reason and setting an icon.
 */
using System.Drawing;

using Allabex.Core.MonoControls;
using Allabex.Core.Views.Abstract.Frame;

namespace Allabex.Core.MonoViews.Abstract.Frames
{
	public interface IMonoFrame : IFrame
	{
		void Close(MonoCloseReason closeReason);
		void SetIcon(Image image);
	}
}
