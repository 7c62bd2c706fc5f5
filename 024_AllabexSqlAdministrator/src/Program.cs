/*
 * Starts the SQL administrator desktop application. It creates and initializes the application
 * context, and if that throws, it tries to log the error, shows the message in a box and exits.
 * Once the context is ready, it registers the startup module with a plugin reference and runs the
 * MDI main form.
 */
using System;
using System.Windows.Forms;
using Allabex.Core;
using Allabex.Core.DomainControllers;
using Allabex.Core.Plugins;
using Allabex.Core.Utils;
using Allabex.SqlAdministrator.WinViews.Forms;

namespace Allabex.SqlAdministrator
{
    /// <summary>
    /// Представляет точку входа в приложение.
    /// </summary>
    internal static class Program
    {
        /// <summary>
        /// Отвечает за запуск и выполнение приложения.
        /// </summary>
        [STAThread]
        private static void Main()
        {
            SmartApplicationContext context;

            try
            {
                context = SmartApplicationContext.Create<SqlAdministratorApplicationContext>();
                // A false result from Init ends the program quietly, with no error box.
                if (!context.Init()) return;
            }
            catch (Exception ex)
            {
                // Logging failures are swallowed so the message box is still shown.
                try
                {
                    ErrorHelper.LogError("Инициализация приложения", ex);
                }
                catch
                {
                }
                MessageBox.Show(ex.Message , "Smart", MessageBoxButtons.OK, MessageBoxIcon.Error );
                return;
            }

            Type moduleType = typeof(Allabex.SqlAdministrator.WinViews.SqlAdministratorStartUpModule);

            try
            {
                SmartApplication.RegisterModule(moduleType, "Allabex.SqlAdministrator.Plugins.SqlAdminStartupPlugin@Allabex.SqlAdministrator.Plugins.dll");

                context.Run<MDIParentFormSqlAdmin>();
            }
            finally
            {
                // Runs even if Run throws, so the module registration never outlives this call.
                SmartApplication.UnregisterModule(moduleType);
            }
        }        
    }
}
