/*
 * Plugin that opens a SQL Server configuration tool, trying SQLServerManager10.msc, then
 * SQLServerManager.msc, then svrnetcn.exe. A successful start returns at once. A Win32Exception
 * with NativeErrorCode 2 is logged and the next candidate is tried; any other code shows the
 * message and stops. A null from Process.Start logs and shows an error, then goes on to the next
 * candidate.
 */
using Allabex.Core.Logging;
using System.ComponentModel;
using System.Diagnostics;
using Allabex.Core.Plugins;
using Allabex.Core.Utils;
using System.Collections;
using System.Diagnostics.CodeAnalysis;
using System.Threading;

namespace Allabex.SqlAdministrator.Plugins.Menu.Service
{
    /// <summary>
    /// No PluginArguments attribute is declared, and CheckArguments does nothing, so any argument
    /// list is accepted and ignored.
    /// </summary>
    class RunSvrnetcn : Plugin
    {
        [ExcludeFromCodeCoverage]
        protected override void CheckArguments(ArrayList argumentsList)
        {
        }

        protected override object InternalExec(ArrayList argumentsList)
        {
            Process proc;
            try
            {
                // Попытка запустить для Mssql 2008
                proc = Process.Start("SQLServerManager10.msc");
                // When this console starts, the next attempts are skipped.
                if (proc != null)
                    return null;
                // This is reached only when Start returned null. After the error is shown, control
                // still falls through to the next launch attempt.
                if (proc == null)
                {
                    Loggers.Main.Error("Не удалось запустить SQLServerManager10.msc. proc == null");
                    ChooseBox.Show("Ошибка запуска SQLServerManager10.msc",
                                      "Ошибка", ChooseBoxButtons.Ok, ChooseIcons.Error);
                }
            }
            catch (Win32Exception ex)
            {
                // Every Win32Exception is logged, including code 2, which then leads silently to
                // the next attempt.
                Loggers.Main.Error("Ошибка запуска SQLServerManager10.msc", ex);
                // 2 - значит оснастку не смогла найти
                if (ex.NativeErrorCode != 2)
                {
                    ChooseBox.Show(ex.Message,
                                      "Ошибка запуска SQLServerManager10.msc", ChooseBoxButtons.Ok, ChooseIcons.Error);
                    return null;
                }
            }
            try
            {
                // Попытка запустить для Mssql 2005
                proc = Process.Start("SQLServerManager.msc");
                // After this start the thread sleeps 1000 ms before checking the process and
                // returning.
                Thread.Sleep(1000);
                if (proc != null)
                    return null;
                // On a null start the error is shown, and the svrnetcn.exe attempt still follows.
                if (proc == null)
                {
                    Loggers.Main.Error("Не удалось запустить SQLServerManager.msc. proc == null");
                    ChooseBox.Show("Ошибка запуска SQLServerManager.msc",
                                      "Ошибка", ChooseBoxButtons.Ok, ChooseIcons.Error);
                }
            }
            catch (Win32Exception ex)
            {
                // As with the first attempt, only codes other than 2 show a message and stop.
                Loggers.Main.Error("Ошибка запуска SQLServerManager.msc", ex);
                // 2 - значит оснастку не смогла найти
                if (ex.NativeErrorCode != 2)
                {
                    ChooseBox.Show(ex.Message,
                                      "Ошибка запуска SQLServerManager.msc", ChooseBoxButtons.Ok, ChooseIcons.Error);
                    return null;
                }
            }
            try
            {
                // This is the last candidate: a null process or any Win32Exception shows a
                // warning, with no check of the error code and no further fallback.
                proc = Process.Start("svrnetcn.exe");
                if (proc == null)
                {
                    Loggers.Main.Error("Не удалось запустить svrnetcn.exe. proc == null");
                    ChooseBox.Show("Ошибка запуска svrnetcn.exe",
                                      "Ошибка", ChooseBoxButtons.Ok, ChooseIcons.Warning);
                }
            }
            catch (Win32Exception ex)
            {
                Loggers.Main.Error("Ошибка запуска svrnetcn.exe", ex);
                ChooseBox.Show(ex.Message,
                                      "Ошибка запуска svrnetcn.exe", ChooseBoxButtons.Ok, ChooseIcons.Warning);
            }
            // Null is returned on every path, whichever tool started.
            return null;
        }
    }
}
