#if __MonoCS__
using System;

using Allabex.Core.MonoControls;
using Allabex.Core.MonoViews.Abstract.HostForm;
using Allabex.Core.MonoViews.Abstract.MonoHostContainer;
using Allabex.Core.MonoViews.UI.Abstract;
using Allabex.Core.Multithreading;
using Allabex.Core.Views;
using Allabex.Core.Views.Abstract.Frame;
using Allabex.Core.Views.Abstract.Frame.FrameInfo;
using Allabex.Core.Views.Abstract.ViewContext;
using Allabex.Core.Views.Multithreading;

namespace Allabex.Core.MonoViews.Abstract.Frames
{
	/// <summary>
	/// Modal/Dialog фрейм. Соответствует окну, которое модально открывается дочерним по
	/// отношению к главному окну приложения.
	/// <para>
	/// Команда <see cref="M:Allabex.Core.MonoViews.Abstract.Frames.MonoFrame.Close(Allabex.Core.MonoControls.MonoCloseReason)"/>,
	/// отосланная фрейму, закрывает фрейм и прячет его окно.
	/// </para>
	/// </summary>
	public class ModalFrame : FormFrame
    {
		/// <summary>
		/// Создает экземпляр класса <see cref="T:Allabex.Core.MonoViews.Abstract.Frames.ModalFrame"/>.
		/// </summary>
		public ModalFrame()
		{
		}

		/// <summary>
		/// Gets the type of the frame.
		/// </summary>
		/// <value>
		/// <see cref="F:Allabex.Core.Views.Abstract.Frame.FrameType.Dialog" />.
		/// </value>
		public override FrameType FrameType
        {
            get
            {
                return FrameType.Dialog;
            }
        }

		/// <summary>
		/// Creates the host form.
		/// </summary>
		/// <param name="frameInfo">The frame info.</param>
		/// <returns>Форма предпочтительного адаптера для диалогового фрейма.</returns>
		protected override HostForm.HostForm CreateHostForm(FrameInfo frameInfo)
        {
            return new ModalHostForm((FormFrameInfo)frameInfo);
        }

       /// <summary>
		/// Отображает фрейм.
		/// <para>
		/// Для диалоговых фреймов при вызове отображает диалоговое окно. Переводит алгоритм обработки сообщений приложения в цикл модального окна.
		/// </para>
		/// </summary>
		/// <param name="viewShowMode">Режим отображения фрейма.</param>
		/// <exception cref="T:System.ArgumentException">Если параметр viewShowMode не равен 
		/// <see cref="F:Allabex.Core.Views.Abstract.ViewContext.ViewShowMode.ForegroundAndActivate" /></exception>
		public override void Show(ViewShowMode viewShowMode)
		{
			if (viewShowMode != ViewShowMode.ForegroundAndActivate)
			{
				throw new ArgumentException("Для диалогового фрейма параметр viewShowMode должен быть ViewShowMode.ForegroundAndActivate");
			}

			base.Show(viewShowMode);
			if (!this.HostForm.Visible)
			{
				this.HostForm.Visible = true;

				if (CommonUI.MainForm != null)
					HostForm.ShowDialog(CommonUI.MainForm);
				else
					HostForm.ShowDialog();

				HostForm.FormClosing -= FireClosing;
				HostForm.FormClosed -= FireClosed;
				//после закрытия формы может остаться "грязь" фоном - что бы ее скрыть - полностью перерисовываю окно.
				if (CommonUI.MainForm != null)
					((MonoContainerControl)CommonUI.MainForm).Refresh();
				FireFrameClosed(new MonoFormClosedEventArgs(MonoCloseReason.UserClosing));
				HostForm.Dispose();
			}
		}

		/// <summary>
		/// Отображает фрейм, выполняя действие показа представления после отображения окна.
		/// Исключение, возникшее в этом действии, пробрасывается после закрытия диалога.
		/// </summary>
		/// <param name="showView">Действие показа представления.</param>
		/// <param name="viewShowMode">Режим отображения фрейма.</param>
		public override void ShowWithView(Action showView, ViewShowMode viewShowMode)
		{
			Exception unhandledException = null;
			if (showView != null)
			{
				Action wrapper = () =>
				{
					try
					{
						showView();
					}
					catch (Exception ex)
					{
						unhandledException = ex;
					}
				};

				HookShown(wrapper);
			}

			Show(viewShowMode);
			if (unhandledException != null)
			{
				throw unhandledException;
			}
		}

		/// <summary>
		/// Закрывает фрейм. Программное или
		/// пользовательское закрытие диалогового фрейма отображается в значении 
		/// параметра <paramref name="closeReason"/>.
		/// </summary>
		/// <param name="closeReason">The close reason.</param>
		public override void Close(MonoCloseReason closeReason)
		{
			base.Close(closeReason);

			if (this.HostForm.DialogResult != MonoDialogResult.None || !this.HostForm.Visible)
			{
				this.HostForm.Hide();
			}
		}

		/// <summary>
		///   Подписка на событие закрытия формы.
		/// </summary>
		protected override void SubscribeToHostClose()
		{
			this.HostForm.FormClosing += this.FireClosing;
		}

		/// <summary>
		/// Отписка
		/// </summary>
		protected override void UnsubscribeFromHostClose()
		{
		
		}

		/// <summary>
		/// Send a wrapped background action to the background
		/// </summary>
		/// <param name="bghandler">Interface to work with background</param>
		/// <param name="message">Message to show</param>
		/// <param name="asyncAction">action to invoke background implementation</param>
		/// <param name="viewShowMode">Optional parameter to forcefully change the view show mode of this frame</param>
		/// <returns>async Result or null if no need to wait</returns>
		public override IAsyncResult SendToBackground(IBackgroundHandlerInViewContext bghandler, string message, Func<string, IAsyncResult> asyncAction, ViewShowMode viewShowMode)
		{
			if (!this.HostForm.Visible)
			{
				CloseBox = (bghandler.CancelPolicy != CancelPolicy.Prohibited);

				Action wrapper =
					() =>
					{
						StartAnimation();
						HostContainer.SendToBackground(bghandler, message, asyncAction);
					};
				HookShown(wrapper);

				Show(viewShowMode);

				return null;
			}
			else
			{
				return base.SendToBackground(bghandler, message, asyncAction, viewShowMode);
			}
		}
	}
}
#endif
