#if __MonoCS__
using Allabex.Core.MonoControls;
using Allabex.Core.MonoViews.Abstract.HostForm;
using Allabex.Core.MonoViews.UI.Abstract;
using Allabex.Core.Views;
using Allabex.Core.Views.Abstract.Frame;
using Allabex.Core.Views.Abstract.Frame.FrameInfo;
using Allabex.Core.Views.Abstract.ViewContext;

namespace Allabex.Core.MonoViews.Abstract.Frames
{
	/// <summary>
	/// Фрейм, окно которого является независимым окном.
	/// <para>
	/// Для переключения между окнами используется стандартное API оконной системы,
	/// например, Alt-Tab.
	/// </para>
	/// </summary>
	public class ModelessFrame : MainFormFrame
    {
        /// <summary>
		/// Gets the type of the frame.
		/// </summary>
		/// <value>
		/// <see cref="F:Allabex.Core.Views.Abstract.Frame.FrameType.Main" />.
		/// </value>
		public override FrameType FrameType
        {
            get
            {
                return FrameType.Main;
            }
        }

		/// <summary>
		/// Создает экземпляр класса <see cref="T:Allabex.Core.MonoViews.Abstract.Frames.ModelessFrame"/>.
		/// </summary>
		public ModelessFrame()
		{
		}

		#region Init methods
		/// <summary>
		/// Применить специфические настройки из аннотаций к этому фрейму.
		/// </summary>
		/// <param name="frameInfo">The frame info.</param>
		public override void ApplyFrameInfo(FrameInfo frameInfo)
		{
			base.ApplyFrameInfo(frameInfo);
			FormFrameInfo formFrameInfo = (FormFrameInfo)frameInfo;
		}
		#endregion Init methods

		#region Creation methods

		/// <summary>
		/// Creates the host form.
		/// </summary>
		/// <param name="frameInfo">The frame info.</param>
		/// <returns>Форма предпочтительного адаптера для главного фрейма.</returns>
		protected override HostForm.HostForm CreateHostForm(FrameInfo frameInfo)
		{
			return new ModelessHostForm((FormFrameInfo)frameInfo);
		}
		#endregion Creation methods

		/// <summary>
		/// Отображает фрейм.
		/// <para>
		/// Если режим отображения не <see cref="F:Allabex.Core.Views.Abstract.ViewContext.ViewShowMode.Background" />, показывает окно фрейма.
		/// </para>
		/// </summary>
		/// <param name="viewShowMode">Режим отображения фрейма.</param>
		public override void Show(ViewShowMode viewShowMode)
		{
			base.Show(viewShowMode);
			if (viewShowMode != ViewShowMode.Background)
			{
				bool wasVisible = HostForm.Visible;
				HostForm.Show();
				if (wasVisible)
				{
					HostForm.FireShown();
				}
			}
		}
	}
}
#endif
