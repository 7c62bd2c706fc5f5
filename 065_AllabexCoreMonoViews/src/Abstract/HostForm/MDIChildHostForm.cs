#if __MonoCS__
using Allabex.Core.MonoViews.Abstract.Frames;
using Allabex.Core.MonoViews.UI.Abstract;
using Allabex.Core.Views.Abstract.Frame;
using Allabex.Core.Views.Abstract.Frame.FrameInfo;

namespace Allabex.Core.MonoViews.Abstract.HostForm
{
	/// <summary>
	/// Adapter for child MDI-forms.
	/// </summary>
	public class MDIChildHostForm : DozyHostForm
	{
		/// <summary>
		/// Создает экземпляр класса <see cref="MDIChildHostForm"/>.
		/// </summary>
		/// <param name="frameInfo">The frame info.</param>
		public MDIChildHostForm(FormFrameInfo frameInfo)
			: base(frameInfo, FrameType.MDIChild)
		{
			MdiParent = CommonUI.MainForm;
		}
	}
}
#endif
