using System;
using System.Collections;
using System.Diagnostics;
using System.IO;
using System.Windows.Forms;

using Allabex.Core.Logging;
using Allabex.Core.Plugins;
using Allabex.Core.Utils;

namespace Allabex.SqlAdministrator.Plugins.Menu.Service
{
    /// <summary>
    /// Opens today's application log in Notepad, or shows an error when there is no log file for
    /// today.
    /// </summary>
    class ShowAppLog : Plugin
    {
        protected override void CheckArguments(ArrayList argumentsList)
        {

        }

        /// <summary>
        /// Any failure is logged and shown to the operator, and the command always returns null.
        /// </summary>
        protected override object InternalExec(ArrayList argumentsList)
        {
            try
            {
                var logPath = GetLogPath();
                if (string.IsNullOrEmpty(logPath))
                {
                    var result = string.Format("Не удалось найти файл лога в {0}", Loggers.LogDirectory);
                    ChooseBox.Show(result, "Ошибка", ChooseBoxButtons.OK, ChooseIcons.Error);
                    return null;
                }
                Process proc = Process.Start("notepad.exe", logPath);
                // Process.Start can return null without throwing, so that case is reported
                // separately from the exception path.
                if (proc == null)
                {
                    Loggers.Main.Error("Не удалось запустить notepad.exe. proc == null");
                    ChooseBox.Show("Ошибка запуска notepad.exe", "Ошибка", ChooseBoxButtons.OK, ChooseIcons.Error);
                }
            }
            catch (Exception ex)
            {
                Loggers.Main.Error("Ошибка запуска notepad.exe", ex);
                ChooseBox.Show(ex.Message, "Ошибка запуска notepad.exe", ChooseBoxButtons.OK, ChooseIcons.Error);
            }
            return null;
        }

        /// <summary>
        /// Builds today's file name from the local date, for example log20240315.txt, and returns
        /// null if that file does not exist yet.
        /// </summary>
        private static string GetLogPath()
        {
            var logName = string.Format("log{0}.txt", DateTime.Now.ToString("yyyyMMdd"));
            var logPath = Path.Combine(Loggers.LogDirectory, logName);

            if (!File.Exists(logPath))
            {
                return null;
            }
            return logPath;
        }
    }
}
