using System;
using System.Diagnostics;
using System.IO;
using System.Management;
using System.Text;
using Allabex.Smev.Sync.Service.Platform;
using Allabex.Smev.Sync.Service.Services.MsuService;
using Allabex.WSC;
using Allabex.WSC.CommandLine.Options;

namespace Allabex.Smev.Sync.Service
{
    /// <summary>
    ///     Класс, предоставляющий возможности для работы со службой windows
    /// </summary>
    public static class WindowsServiceHelper
    {
        #region Методы

        /// <summary>
        ///     Получить имя текущей службы
        /// </summary>
        /// <returns>Строка с именем службы</returns>
        public static string GetCurrentServiceName()
        {
            // The WMI query matches services by the PID of this process. When the program is not
            // running as a service, no row matches and null is returned.
            var processId = GetCurrentProcessId();

            // Узнать имя текущей службы по PID-у
            using (var queryWmi = new ManagementObjectSearcher(string.Format("SELECT * FROM Win32_Service where ProcessId = {0}", processId)))
            {
                using (var moReturn = queryWmi.Get())
                {
                    foreach (var mo in moReturn)
                    {
                        using (mo)
                        {
                            // Only the first matching service is returned, and any other services
                            // sharing this process are ignored. The using disposes the object
                            // before the name leaves the method.
                            return mo["Name"].ToString();
                        }
                    }
                } 
            }

            return null;
        }

        /// <summary>
        ///     Получить PID оболочки текущего процесса
        /// </summary>
        /// <returns>PID оболочки текущего процесса</returns>
        private static int GetCurrentProcessId()
        {
            using (var currentProcess = Process.GetCurrentProcess())
            {
                return currentProcess.Id;
            }
        }

        /// <summary>
        ///     Перезапустить текущую службу
        /// </summary>
        /// <param name="enableLog">Признак необходимости включения логирования</param>
        /// <param name="logPath">Путь для лог-файлов</param>
        public static void RestartCurrentService(bool enableLog, string logPath)
        {
            // Определим имя службы
            var serviceName = GetCurrentServiceName();
            if (string.IsNullOrEmpty(serviceName))
            {
                // Имя службы не определено => корректнее выходить с ошибкой
                ServiceEventLogger.WriteInfo("Перезапуск сервиса. Выход с ошибкой.");
                // Without a service name neither restart path can run, so the process ends with
                // exit code -1. The return after Exit is not reached.
                Environment.Exit(-1);
                return;
            }

            // Проверим наличие утилиты Allabex.WSC в текущей папке
            var wscFile = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Allabex.WSC.exe");
            // The WSC utility is used only when it sits in the application base directory.
            // Otherwise the net stop/start fallback runs.
            if (File.Exists(wscFile))
            {
                // Если утилита Allabex.WSC существует в папке приложения, перезапускаем через нее
                ServiceEventLogger.WriteInfo("Перезапуск сервиса. Allabex.WSC.");
                RestartServiceWSC(serviceName, logPath);
                return;
            }

            // В противном случае будем рестартовать стандартным методом net stop-start
            ServiceEventLogger.WriteInfo("Перезапуск сервиса. net stop start.");
            RestartServiceNET(enableLog, serviceName);
        }

        /// <summary>
        ///     Перезапуск штатными средствами net stop - net start
        /// </summary>
        /// <param name="enableLog">Признак необходимости включения логирования</param>
        /// <param name="serviceName">Наименование службы</param>
        public static void RestartServiceNET(bool enableLog, string serviceName)
        {
            if (string.IsNullOrEmpty(serviceName))
            {
                return;
            }

            // Имя службы с кавычками или знаком % нельзя безопасно передать в командную строку
            if (serviceName.IndexOfAny(new[] { '"', '%' }) >= 0)
            {
                return;
            }

            // With the cmd "&" separator, net start runs even when net stop fails. For example,
            // the name My Svc gives /c net stop "My Svc" & net start "My Svc".
            var arguments = string.Format("/c net stop \"{0}\" & net start \"{0}\"", serviceName);

            // Output of cmd and net is decoded with code page 866. The same encoding is passed to
            // RestartServiceLog, which converts the text to code page 1251.
            var outputEncoding = Encoding.GetEncoding(866);

            string outputData;
            string errorData;
            StartProcessHidden("cmd.exe", arguments, null, outputEncoding, out outputData, out errorData);

            // Logging happens only after cmd has exited, and only when enableLog is true.
            RestartServiceLog(enableLog, "cmd.exe", arguments, outputEncoding, outputData, errorData);
        }

        /// <summary>
        ///     Перезапуск с помощью программы Allabex.WSC
        /// </summary>
        /// <param name="serviceName">Наименование службы</param>
        /// <param name="logPath">Путь для лог-файлов</param>
        public static void RestartServiceWSC(string serviceName, string logPath)
        {
            if (string.IsNullOrEmpty(serviceName))
            {
                return;
            }

            // На C# компилирование аргументов для Allabex.WSC безопаснее, чем в BAT-файле
            var arguments = WscRunner.GetArguments(
                serviceName,
                ServiceAction.Restart,
                60,
                300,
                360,
                5,
                logPath);

            var outputEncoding = Encoding.GetEncoding(866);

            string outputData;
            string errorData;
            // The utility's output is captured but neither logged nor inspected. logPath is handed
            // to the utility itself through its arguments.
            StartProcessHidden("Allabex.WSC.exe", arguments, null, outputEncoding, out outputData, out errorData);
        }

        /// <summary>
        ///     Выполнить логирование для команды рестарта службы
        /// </summary>
        /// <param name="enableLog">Признак необходимости включения логирования</param>
        /// <param name="fileName">Имя локального файла</param>
        /// <param name="arguments">Аргументы для запуска</param>
        /// <param name="outputEncoding">Кодировка выводных данных</param>
        /// <param name="outputData">Выводные данные</param>
        /// <param name="errorData">Данные об ошибке</param>
        private static void RestartServiceLog(bool enableLog, string fileName, string arguments, Encoding outputEncoding,
            string outputData, string errorData)
        {
            if (!enableLog)
            {
                return;
            }

            PlatformLogger.LogInfo(GetRestartServiceLog(fileName, arguments, outputEncoding, outputData, errorData));
        }

        /// <summary>
        ///     Получить лог рестарта службы
        /// </summary>
        /// <param name="fileName">Имя локального файла</param>
        /// <param name="arguments">Аргументы для запуска</param>
        /// <param name="outputEncoding">Кодировка выводных данных</param>
        /// <param name="outputData">Выводные данные</param>
        /// <param name="errorData">Данные об ошибке</param>
        /// <returns>Лог рестарта службы</returns>
        private static string GetRestartServiceLog(string fileName, string arguments, Encoding outputEncoding, string outputData, string errorData)
        {
            var logEncoding = Encoding.GetEncoding(1251);

            var logText = new StringBuilder();
            // Example layout: a newline, "cmd.exe /c net stop ...", a blank line, the output, a
            // blank line, then the error text. TrimEnd drops the trailing newlines left by
            // AppendLine.
            logText.AppendFormat("\n{0} {1}\n\n", fileName, arguments);
            logText.AppendLine(ConvertEncoding(outputData, outputEncoding, logEncoding));
            logText.AppendLine();
            logText.AppendLine(ConvertEncoding(errorData, outputEncoding, logEncoding));

            return logText.ToString().TrimEnd();
        }

        /// <summary>
        ///     Конвертировать кодировку
        /// </summary>
        /// <param name="sourceString">Исходная строка</param>
        /// <param name="sourceEncoding">Исходная кодировка</param>
        /// <param name="destinationEncoding">Кодировка назначения</param>
        /// <returns>Строка результат</returns>
        private static string ConvertEncoding(string sourceString, Encoding sourceEncoding, Encoding destinationEncoding)
        {
            // Both strings passed here are never null, because they come from
            // StringBuilder.ToString. Characters with no form in the destination encoding are
            // replaced during Encoding.Convert.
            var sourceBytes = sourceEncoding.GetBytes(sourceString);
            var destinationBytes = Encoding.Convert(sourceEncoding, destinationEncoding, sourceBytes);
            return destinationEncoding.GetString(destinationBytes);
        }

        /// <summary>
        ///     Запустить командную строку без окна
        /// </summary>
        /// <param name="fileName">Имя локального файла</param>
        /// <param name="arguments">Аргументы для запуска</param>
        /// <param name="workingDirectory">Рабочая директория</param>
        /// <param name="outputEncoding">Кодировка выводных данных</param>
        /// <param name="outputData">Выводные данные</param>
        /// <param name="errorData">Данные об ошибке</param>
        private static void StartProcessHidden(string fileName, string arguments, string workingDirectory, Encoding outputEncoding,
            out string outputData, out string errorData)
        {
            // Redirecting the output streams requires UseShellExecute to be false. CreateNoWindow
            // keeps a console window from opening for cmd.exe.
            var psi = new ProcessStartInfo
            {
                FileName = fileName,
                WorkingDirectory = workingDirectory,
                Arguments = arguments,
                WindowStyle = ProcessWindowStyle.Hidden,
                RedirectStandardOutput = true,
                RedirectStandardError = true,
                StandardOutputEncoding = outputEncoding,
                StandardErrorEncoding = outputEncoding,
                UseShellExecute = false,
                CreateNoWindow = true
            };

            using (var processExt = new ProcessExt())
            {
                processExt.StartAndWaitForExit(psi);

                // If the process could not be created or started, both buffers were already
                // cleared, so callers get empty strings rather than output from an earlier run.
                outputData = processExt.OutputData.ToString();
                errorData = processExt.ErrorData.ToString();
            }
        }

        #endregion
    }
}
