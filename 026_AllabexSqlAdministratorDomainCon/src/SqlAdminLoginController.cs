/*
 * Checks a login in the background: TryConnect reports progress, tests the connection for the
 * configured server type and, for SQL Server, requires sysadmin rights, throwing when they are
 * missing. Cancellation is checked before each stage, so a cancelled login returns false.
 */
using System;
using System.Windows.Forms;
using Allabex.SqlAdministrator.Configuration;
using Allabex.Core.Data;
using Allabex.Core.DomainControllers;
using Allabex.Core.Logging;
using Allabex.Core.Multithreading;

namespace Allabex.SqlAdministrator.DomainControllers
{
	public class SqlAdminLoginController : LoginController
	{
        public Form LoginForm { get; set; }
		
        private delegate void VoidDelegate();

		protected override bool TryConnect(IBackgroundHandler bghandler)
		{
            if (bghandler.CancellationPending) return false;
			bghandler.ReportProgress(30, "Подключение к серверу");
            CheckConnection();

            if (bghandler.CancellationPending) return false;
            bghandler.ReportProgress(70, "Проверка прав доступа");
           
            // Only SQL Server logins get the sysadmin check; SSAS logins pass once their
            // connection test succeeds.
            if (SQLAdminSettings.Instance.ServerType == ServerType.SQLServer && !DBServerOperationsController.CheckSysAdmin())
                throw new Exception("Вход разрешен только системным администраторам комплекса");
            
            return true;
        }

        private static void CheckConnection()
        {
            // A server type that is neither SQLServer nor SSAS runs no connection test.
            if (SQLAdminSettings.Instance.ServerType == ServerType.SQLServer)
            {
                DBServerOperationsController.TestConnection();
            }
            else if (SQLAdminSettings.Instance.ServerType == ServerType.SSAS)
            {
                SsasOperationsController.TestConnection();
            }
        }
	}
}
