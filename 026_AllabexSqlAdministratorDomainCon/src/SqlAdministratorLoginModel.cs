/*
 * Performs the connection step of login. It checks for cancellation, tests the connection for the
 * configured server type and checks for cancellation again. For SQL Server only, it then requires
 * sysadmin rights, reporting progress at 30 and 70 on the way.
 */
using System;
using Allabex.Core.DomainControllers.Abstract;
using Allabex.SqlAdministrator.Configuration;
using Allabex.Core.Multithreading;

namespace Allabex.SqlAdministrator.DomainControllers
{
	[KnownEntityID("LOGIN")]
	public class SqlAdministratorLoginModel : Core.DomainControllers.Models.LoginModel
	{
		protected override bool TryConnect(IBackgroundHandler bghandler)
		{
			if (bghandler.CancellationPending)
			{
				return false;
			}

			bghandler.ReportProgress(30, "Подключение к серверу");

			// проверка подключения  
			CheckConnection();

			// This second check lets a cancel requested during the connection test stop the login
			// before the rights check.
			if (bghandler.CancellationPending)
			{
				return false;
			}

			bghandler.ReportProgress(70, "Проверка прав доступа");

			// проверка прав пользователя
			if (SQLAdminSettings.Instance.ServerType == ServerType.SQLServer && !DBServerOperationsController.CheckSysAdmin())
			{
				throw new Exception("Вход разрешен только системным администраторам");
			}

			return true;
		}

		/// <summary>
		/// Server types other than SQLServer and SSAS are not tested at all.
		/// </summary>
		private static void CheckConnection()
		{
			// проверка подключения SQLServer
			if (SQLAdminSettings.Instance.ServerType == ServerType.SQLServer)
			{
				DBServerOperationsController.TestConnection();
			}
			
			// проверка подключения SSAS
			else if (SQLAdminSettings.Instance.ServerType == ServerType.SSAS)
			{
				SsasOperationsController.TestConnection();
			}
		}
	}
}
