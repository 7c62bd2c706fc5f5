using System;
using System.IO;
using Allabex.UpdateService.Configuration;

namespace Allabex.UpdateService
{
	/// <summary>
	/// Admin access of the update service: whether administration is on, the lockout after too
	/// many wrong passwords (a marker file App_Data/admin.lock, which lasts AdminLockPeriod seconds
	/// from its creation) and the admin login itself.
	/// </summary>
	public class AdminManager : IAdminManager
	{
		private static IAdminManager defaultInstance;

		private UpdateService service;
		private FileInfo lockFile;

		/// <summary>
		/// Consecutive wrong passwords for the configured admin name; kept in memory only.
		/// </summary>
		private int loginAttempts;

		public AdminManager(UpdateService service)
		{
			if (service == null)
				throw new ArgumentNullException("service");

			this.service = service;
			this.lockFile = new FileInfo(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "App_Data", "admin.lock"));
		}

		/// <summary>
		/// The instance the web application uses.
		/// </summary>
		public static IAdminManager DefaultInstance
		{
			get { return defaultInstance; }
			set { defaultInstance = value; }
		}

		private IConfigFileSettings Settings
		{
			get { return service.Settings; }
		}

		public bool IsAdminEnabled(out string error)
		{
			error = Settings.AdminEnabled ? null : "Администрирование отключено.";
			return Settings.AdminEnabled;
		}

		public bool IsAdminLocked(out string error)
		{
			error = null;
			lockFile.Refresh();
			if (!lockFile.Exists)
				return false;

			DateTime unlockTime = lockFile.CreationTime + TimeSpan.FromSeconds(Settings.AdminLockPeriod);
			if (unlockTime > DateTime.Now)
			{
				error = string.Format(@"Вход администратора заблокирован. Превышено кол-во попыток входа. До разблокировки осталось: {0:hh\:mm\:ss}", unlockTime - DateTime.Now);
				return true;
			}

			try
			{
				lockFile.Delete();
			}
			catch (Exception ex)
			{
				service.LogError("Ошибка удаления файла блокировки: " + lockFile.FullName, ex);
			}
			loginAttempts = 0;
			return false;
		}

		/// <summary>
		/// Only a wrong password for the configured admin name counts as an attempt; the attempt
		/// that reaches AdminLoginAttempts creates the lock file.
		/// </summary>
		public bool TryAdminLogin(string userName, string password, out string error)
		{
			bool knownUser = userName.Equals(Settings.AdminCredentials.UserName, StringComparison.InvariantCultureIgnoreCase);
			if (knownUser && password == Settings.AdminCredentials.Password)
			{
				loginAttempts = 0;
				error = null;
				return true;
			}

			error = "Неверное имя пользователя или пароль.";
			if (knownUser)
			{
				loginAttempts++;
				if (loginAttempts < Settings.AdminLoginAttempts)
				{
					error += string.Format(" Осталось попыток: {0}", Settings.AdminLoginAttempts - loginAttempts);
				}
				else
				{
					lockFile.Refresh();
					if (!lockFile.Exists)
					{
						try
						{
							lockFile.Directory.Create();
							lockFile.Create().Close();
						}
						catch (Exception ex)
						{
							service.LogError("Ошибка создания файла блокировки: " + lockFile.FullName, ex);
						}
					}
				}
			}
			return false;
		}
	}
}
