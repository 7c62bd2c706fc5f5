#if __MonoCS__
using System;

using Allabex.Core.MonoViews.Abstract.Frames;
using Allabex.Core.MonoViews.Utils;
using Allabex.Core.Views;
using Allabex.Core.Views.Abstract.Frame;
using Allabex.Core.Views.Abstract.Frame.FrameInfo;
using Allabex.Core.Views.Abstract.ViewContext;
using Allabex.Core.Views.Controls;
using Allabex.Core.Views.UI.MainForm;
using Allabex.Core.DomainControllers;
using Allabex.Core.MonoControls;

namespace Allabex.Core.MonoViews.UI.Abstract
{
	/// <summary>
	/// Базовый класс для пользовательских основных представлений. Основное представление - то представление,
	/// которое составляет главное окно программы.
	/// </summary>
	public class MainNestedFormView : NestedFormView, IMainForm, IProfileControl
	{
		bool profileEnabled = false;

		private EventHandler<ClosingEventArgs> mainFormClosing;
		private EventHandler mainFormClosed;
		private EventHandler mainFormShown;

		/// <summary>
		/// Gets or sets a value indicating whether [profile enabled].
		/// </summary>
		/// <value>
		/// <c>true</c> if [profile enabled]; otherwise, <c>false</c>.
		/// </value>
		public bool ProfileEnabled
		{
			get { return profileEnabled; }
			set { profileEnabled = value; }
		}

		#region Events

		/// <summary>
		/// Закрытие главного окна.
		/// </summary>
		public event EventHandler<ClosingEventArgs> MainFormClosing
		{
			add { mainFormClosing += value; }
			remove { mainFormClosing -= value; }
		}

		/// <summary>
		/// Главное окно закрыто.
		/// </summary>
		public event EventHandler MainFormClosed
		{
			add { mainFormClosed += value; }
			remove { mainFormClosed -= value; }
		}

		/// <summary>
		/// Главное окно показано.
		/// </summary>
		public event EventHandler MainFormShown
		{
			add { mainFormShown += value; }
			remove { mainFormShown -= value; }
		}
		#endregion

		#region Constructors
		/// <summary>
		/// Инициализирует новый экземпляр класса
		/// <see cref="MainNestedFormView"/>
		/// .
		/// </summary>
		public MainNestedFormView()
			: base()
		{
		}

		#endregion // Constructors

		#region View State
		/// <summary>
		/// Предлагает этой форме вывести себя на экран.
		/// </summary>
		/// <param name="viewState">Состояние, в котором работает фрейм.</param>
		public override void Draw(Views.ViewStates.IViewState viewState)
		{
			base.Draw(viewState);
			FrameContext frameContext = ViewContext as FrameContext;
			if (frameContext != null)
			{
				FrameType frameType = frameContext.FrameType;
				if (frameType == FrameType.Main || frameType == FrameType.Dialog)
				{
					ViewShowMode? forceViewShowMode = ViewContext.ViewShowMode;
					if (forceViewShowMode == ViewShowMode.Background)
					{
						SmartApplication.Instance.InitMainForm(this);
					}
				}
			}
		}
		#endregion // View State

		#region IProfileControl members

		void IProfileControl.LoadProfile()
		{
			// не используется: положение окна сохраняет HostForm.
		}

		void IProfileControl.SaveProfile()
		{
			// не используется: положение окна сохраняет HostForm.
		}

		void IProfileControl.ClearProfile()
		{
		}
		#endregion IProfileControl members

		#region IMainForm members

		/// <summary>
		/// Вызывается после конструктора, после того как данные с метода(формы) уже проинициализованы. вызывать нужно до старта хоста
		/// </summary>
		public virtual void OnBeforeStartUp()
		{
		}

		/// <summary>
		/// Вызывается после конструктора, после того как данные с метода(формы) уже проинициализованы. вызывать нужно после того как хост запущен (форма показана)
		/// </summary>
		public void OnAfterStartUp()
		{
		}

		#endregion IMainForm members

		/// <summary>
		/// Triggers the Shown event.
		/// </summary>
		/// <param name="e">An <see cref="T:System.EventArgs" /> that contains the event data.</param>
		protected override void OnShown(EventArgs e)
		{
			base.OnShown(e);
			if (mainFormShown != null)
			{
				try
				{
					SuspendLayout();
					mainFormShown(this, e);
				}
				finally
				{
					ResumeLayout(true);
					Update();
				}
			}
		}

		/// <summary>
		/// Вызывает событие "обработка закрытия основного окна программы".
		/// </summary>
		/// <param name="args">The <see cref="ClosingEventArgs"/> instance containing the event data.</param>
		protected void FireMainFormClosing(ClosingEventArgs args)
		{
			if (mainFormClosing != null)
			{
				mainFormClosing(this, args);
			}
		}

		/// <summary>
		/// Вызывает обработчики событий, которые внутренне подписываются, чтобы обработать событие 
		/// закрытия компонента. 
		/// </summary>
		/// <param name="e">Объект <see cref="MonoFormClosingEventArgs"/>, содержащий данные события</param>
		protected override void OnFormClosing(MonoFormClosingEventArgs e)
		{
			if (SuppressFormClosing)
				return;

			base.OnFormClosing(e);
			var args = new ClosingEventArgs(e.Cancel, e.CloseReason != MonoCloseReason.WindowsShutDown);
			FireMainFormClosing(args); 
			e.Cancel = args.Cancel;
		}

		/// <summary>
		/// Вызывает событие "Основное окно программы закрыто".
		/// </summary>
		/// <param name="args">The <see cref="MonoFormClosedEventArgs"/> instance containing the event data.</param>
		protected void FireMainFormClosed(MonoFormClosedEventArgs args)
		{
			if (mainFormClosed != null)
			{
				mainFormClosed(this, args);
			}
		}

		/// <summary>
		/// Вызывается, когда форма закрыта.
		/// </summary>
		/// <param name="e">Объект <see cref="MonoFormClosedEventArgs"/>, содержащий данные события</param>
		protected override void OnFormClosed(MonoFormClosedEventArgs e)
		{
			base.OnFormClosed(e);
			FireMainFormClosed(e);
		}

		#region IMainForm members

		bool IMainForm.Visible
		{
			get { return Visible; }
			set { Visible = value; }
		}

		bool IMainForm.ShowInTaskbar
		{
			get { return ShowInTaskbar; }
			set { ShowInTaskbar = value; }
		}

		void IMainForm.Close()
		{
			base.Close();
		}

		#endregion IMainForm members
	}
}
#endif
