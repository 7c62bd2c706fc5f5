using System.Configuration;

namespace Allabex.SQLAdmin.Configuration
{
	/// <summary>
	/// Настройки программы: адрес службы БД, её таймаут, прокси и сертификат клиента.
	/// </summary>
	public sealed class SQLAdminSettings : ApplicationSettingsBase
	{
		private static readonly SQLAdminSettings s_app = (SQLAdminSettings)Synchronized(new SQLAdminSettings());

		/// <summary>
		/// Настройки текущего приложения.
		/// </summary>
		public static SQLAdminSettings App
		{
			get { return s_app; }
		}

		/// <summary>
		/// Адрес веб-службы БД.
		/// </summary>
		[UserScopedSetting, DefaultSettingValue("")]
		public string AppService
		{
			get { return (string)this["AppService"]; }
			set { this["AppService"] = value; }
		}

		/// <summary>
		/// Таймаут обращения к веб-службе, в секундах.
		/// </summary>
		[UserScopedSetting, DefaultSettingValue("100")]
		public int WebserviceTimeout
		{
			get { return (int)this["WebserviceTimeout"]; }
			set { this["WebserviceTimeout"] = value; }
		}

		[UserScopedSetting, DefaultSettingValue("False")]
		public bool UseProxy
		{
			get { return (bool)this["UseProxy"]; }
			set { this["UseProxy"] = value; }
		}

		[UserScopedSetting, DefaultSettingValue("")]
		public string ProxyServer
		{
			get { return (string)this["ProxyServer"]; }
			set { this["ProxyServer"] = value; }
		}

		[UserScopedSetting, DefaultSettingValue("False")]
		public bool ProxyUseAuth
		{
			get { return (bool)this["ProxyUseAuth"]; }
			set { this["ProxyUseAuth"] = value; }
		}

		[UserScopedSetting, DefaultSettingValue("False")]
		public bool ProxyUseNTLM
		{
			get { return (bool)this["ProxyUseNTLM"]; }
			set { this["ProxyUseNTLM"] = value; }
		}

		[UserScopedSetting, DefaultSettingValue("")]
		public string ProxyUser
		{
			get { return (string)this["ProxyUser"]; }
			set { this["ProxyUser"] = value; }
		}

		[UserScopedSetting, DefaultSettingValue("")]
		public string ProxyPass
		{
			get { return (string)this["ProxyPass"]; }
			set { this["ProxyPass"] = value; }
		}

		/// <summary>
		/// Имя субъекта сертификата клиента для обращения к службе; пусто - без сертификата.
		/// </summary>
		[UserScopedSetting, DefaultSettingValue("")]
		public string Certificate
		{
			get { return (string)this["Certificate"]; }
			set { this["Certificate"] = value; }
		}
	}
}
