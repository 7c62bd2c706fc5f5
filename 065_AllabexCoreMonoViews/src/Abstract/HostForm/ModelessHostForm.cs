#if __MonoCS__
using System;

using Allabex.Core.MonoControls;
using Allabex.Core.MonoViews.UI.Abstract;
using Allabex.Core.Views.Abstract.Frame;
using Allabex.Core.Views.Abstract.Frame.FrameInfo;
using Allabex.Core.Views.Controls;
using Allabex.Core.Views.UI.MainForm;

namespace Allabex.Core.MonoViews.Abstract.HostForm
{
	/// <summary>
	/// Форма предпочтительного адаптера для главного (немодального) фрейма.
	/// </summary>
	public class ModelessHostForm : DozyHostForm, IMainForm, IProfileControl
    {
		private bool profileEnabled = false;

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

		private IStatusBarManager statusBarManager;
        /// <summary>
        /// Manager работающий со StatusBar-ом.
        /// </summary>
        /// <value>The status bar manager.</value>
        public IStatusBarManager StatusBarManager
        {
            get { return statusBarManager; }
            private set { statusBarManager = value; }
        }

		/// <summary>
		/// Создает экземпляр класса <see cref="ModelessHostForm"/>.
		/// </summary>
		/// <param name="frameInfo">The frame info.</param>
		public ModelessHostForm (FormFrameInfo frameInfo) : base(frameInfo, FrameType.Main)
        {
        }

		#region События формы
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

		#region Overridable Open/Close methods

		/// <summary>
		/// SendToBackground the window and put it under all foreground windows
		/// </summary>
		private void SendToBackground()
		{
			if (Parent == null)
			{
				return;
			}

			Parent.Controls.SetChildIndex(this, -1);
		}
		#endregion Overridable Open/Close methods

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
        #endregion

		#region IMainForm members

		/// <summary>
		/// Вызывается после конструктора, после того как данные с метода(формы) уже проинициализованы. вызывать нужно до старта хоста
		/// </summary>
		public void OnBeforeStartUp()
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
		/// Вызывает обработчики событий, которые внутренне подписываются, чтобы обработать событие 
		/// закрытия компонента. 
		/// </summary>
		/// <param name="e">Объект <see cref="MonoFormClosingEventArgs"/>, содержащий данные события</param>
		protected override void OnFormClosing(MonoFormClosingEventArgs e)
		{
			base.OnFormClosing(e);
			if (mainFormClosing != null)
			{
				var args = new ClosingEventArgs(e.Cancel, e.CloseReason != MonoCloseReason.WindowsShutDown);
				mainFormClosing(this, args);
				e.Cancel = args.Cancel;
			}
		}

		/// <summary>
		/// Вызывает событие "Главное окно закрыто".
		/// </summary>
		/// <param name="e">Объект <see cref="MonoFormClosedEventArgs"/>, содержащий данные события</param>
		protected override void OnFormClosed(MonoFormClosedEventArgs e)
		{
			base.OnFormClosed(e);
			if (mainFormClosed != null)
			{
				mainFormClosed(this, e);
			}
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
