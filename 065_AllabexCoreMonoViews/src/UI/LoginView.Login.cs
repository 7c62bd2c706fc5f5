using System;
using Allabex.Core.Configuration;
using Allabex.Core.Configuration.Update;
using Allabex.Core.DomainControllers;
using Allabex.Core.MonoControls;
using Allabex.Core.Multithreading;
using Allabex.Core.Utils;

namespace Allabex.Core.MonoViews.UI
{
	/// <summary>
	/// Окно входа как экран входа приложения (ILoginView): вход по событиям окна через презентер.
	/// </summary>
	public partial class LoginView
	{
		private const int CONNECT = 1;

		private bool m_loggedIn;

		/// <summary>
		/// Презентер, подключающийся с введёнными настройками.
		/// </summary>
		public LoginPresenter Presenter { get; set; }

		/// <summary>
		/// Показывает окно до входа (true) или отказа от входа (false).
		/// </summary>
		public bool ShowLogin()
		{
			m_loggedIn = false;
			// Компонент обновления приложения приходит вместе с презентером.
			var appUpdateProxy = Presenter.AppUpdateProxy as IAppUpdateProxy;
			if (appUpdateProxy != null)
				AppUpdateObject = appUpdateProxy.AppUpdateObject;
			StartLogin += OnStartLogin;
			CancelLogin += OnCancelLogin;
			UpdateEvent += OnUpdate;
			try
			{
				ShowDialog();
			}
			finally
			{
				StartLogin -= OnStartLogin;
				CancelLogin -= OnCancelLogin;
				UpdateEvent -= OnUpdate;
			}
			return m_loggedIn;
		}

		private void OnStartLogin(object sender, EventArgs e)
		{
			// В автономном режиме сервер не вызывается: пользователь проверяется по локальному списку.
			if (CustomSettings<SystemSettings, PlatformConfigSection>.Config.IsOffline)
			{
				LoggedIn();
				return;
			}
			var handler = MTManager.GetBGHandler(BGHandlerTypes.Modal, this, CONNECT,
				new BackgroundHelper(Connect), Connected, ConnectFailed);
			if (handler == null)
				return;
			handler.ExecuteOperation("Подключение");
		}

		private bool Connect(IBackgroundHandler bghandler, out object result, object[] arguments)
		{
			result = null;
			return Presenter.Connect(bghandler);
		}

		private void Connected(object sender, CompleteState state)
		{
			if (state != CompleteState.Success)
			{
				AfterCancelLogin();
				return;
			}
			LoggedIn();
		}

		private void ConnectFailed(object sender, Exception error)
		{
			ErrorHelper.ShowAndLogError("Ошибка подключения", error);
			AfterCancelLogin();
		}

		private void LoggedIn()
		{
			SetLoginAndPassword();
			// SetLoginAndPassword оставляет окно недоступным только после успешной проверки.
			if (btnCancel.Enabled)
				return;
			m_loggedIn = true;
			DialogResult = MonoDialogResult.OK;
			Close();
		}

		/// <summary>
		/// «Обновить» в настройках обновления (настройки уже сохранены): проверка обновлений приложения,
		/// как из главного меню.
		/// </summary>
		private void OnUpdate(object sender, Allabex.Core.Views.Events.ViewEventArgs2 e)
		{
			var application = SmartApplication.Instance as IMonoApplication;
			if (application != null)
				application.ApplicationUpdate(true);
		}

		private void OnCancelLogin(object sender, EventArgs e)
		{
			DialogResult = MonoDialogResult.Cancel;
			Close();
		}
	}
}
