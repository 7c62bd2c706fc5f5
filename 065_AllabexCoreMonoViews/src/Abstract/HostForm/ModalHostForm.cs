#if __MonoCS__
using Allabex.Core.MonoViews.Abstract.Frames;
using Allabex.Core.Views.Abstract.Frame;
using Allabex.Core.Views.Abstract.Frame.FrameInfo;

namespace Allabex.Core.MonoViews.Abstract.HostForm
{
	/// <summary>
	/// Форма предпочтительного адаптера для диалогового фрейма.
	/// </summary>
	public class ModalHostForm : HostForm
	{
		/// <summary>
		/// Создает экземпляр класса <see cref="ModalHostForm"/>.
		/// </summary>
		/// <param name="frameInfo">The frame info.</param>
		public ModalHostForm(FormFrameInfo frameInfo) : base(frameInfo, FrameType.Dialog)
		{
			// Показать окно надо позже, когда оно все нарисуется
			Visible = false;
		}
	}
}
#endif
