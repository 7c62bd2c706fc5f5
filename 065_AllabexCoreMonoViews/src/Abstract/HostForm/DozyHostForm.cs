#if __MonoCS__
using System;
using Allabex.Core.MonoControls;
using Allabex.Core.MonoViews.Abstract.Frames;
using Allabex.Core.Views.Abstract.Frame;
using Allabex.Core.Views.Abstract.Frame.FrameInfo;

namespace Allabex.Core.MonoViews.Abstract.HostForm
{
	/// <summary>
	///Базовый класс для ModelessHostForm, MDIChildHostForm и им подобным.
	/// </summary>
	public abstract class DozyHostForm : HostForm
	{
		/// <summary>
		/// Информация о состоянии визуального контейнера фрейма.
		/// </summary>
		[Flags]
		private enum DozyState
		{
			/// <summary>
			/// Нормальное состояние окна.
			/// </summary>
			None = 0,
			/// <summary>
			/// Окно на заднем плане.
			/// </summary>
			Background = 1,
			/// <summary>
			/// Окно без активации.
			/// </summary>
			NoActivate = 2,
		}

		private DozyState m_dozyState = DozyState.None;

		/// <summary>
		/// Gets a value indicating whether [show without foreground].
		/// </summary>
		/// <value>
		/// <c>true</c> if [show without foreground]; otherwise, <c>false</c>.
		/// </value>
		protected virtual bool ShowWithoutForeground
		{
			get { return (m_dozyState & DozyState.Background) != 0; }
		}

		/// <summary>
		/// Создает экземпляр класса <see cref="DozyHostForm"/>.
		/// </summary>
		/// <param name="frameInfo">The frame info.</param>
		/// <param name="frameType">The frame type.</param>
		protected DozyHostForm(
			FormFrameInfo frameInfo, FrameType frameType)
			: base(frameInfo, frameType)
		{
		}
	}
}
#endif
