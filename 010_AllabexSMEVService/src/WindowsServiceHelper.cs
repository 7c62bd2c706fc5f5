using System;
using System.Diagnostics;
using System.IO;
using System.Management;
using System.Text;
using Allabex.SMEV.Service.Platform;
using Allabex.SMEV.Service.Services.SmevService;
using Allabex.WSC;
using Allabex.WSC.CommandLine.Options;

namespace Allabex.SMEV.Service
{
    /// <summary>
    /// Вспомогательный класс для работы с сервисом.
    /// </summary>
    public static class WindowsServiceHelper
    {
        /// <summary>
        /// Получение имени текущего сервиса по ID процесса.
        /// </summary>
        /// <returns>Имя сервиса.</returns>
        public static string GetCurrentServiceName()
        {
            // Необходимо добавить ссылку на System.Management
            var pid   = GetCurrentProcessId();
            // The Service Control Manager records the host process id for each service, so this
            // finds the service that runs in this process.
            var query = $@"SELECT * FROM Win32_Service where ProcessId = {pid}";

            using (var searcher = new ManagementObjectSearcher(query))
            {
                using (var managementBaseObjects = searcher.Get())
                {
                    // Only the first matching service is returned. If several services share the
                    // process, which name is returned depends on query order.
                    foreach (var managementBaseObject in managementBaseObjects)
                    {
                        using (managementBaseObject)
                        {
                            return managementBaseObject["Name"].ToString();
                        }
                    }
                }
            }
            // A null result means this process is not running as a service, for example when
            // started from a console.
            return null;
        }

        private static int GetCurrentProcessId()
        {
            using (var process = Process.GetCurrentProcess())
            {
                return process.Id;
            }
        }

        /// <summary>
        /// Перезапускает текущий сервис.
        /// </summary>
        /// <param name="enableLog">Признак логирования результата выполнения команд.</param>
        /// <param name="logPath">Путь к лог-файлу wsc.</param>
        public static void RestartCurrentService(bool enableLog, string logPath)
        {
            var serviceName = WindowsServiceHelper.GetCurrentServiceName();
            if (string.IsNullOrEmpty(serviceName))
            {
                SmevServiceEventLogger.WriteInfo("Перезапуск сервиса. Выход с ошибкой.");
                // The process terminates here with exit code -1 because no service name was found
                // to restart.
                Environment.Exit(-1);
            }
            else
            {
                var baseDir        = AppDomain.CurrentDomain.BaseDirectory;
                var helperFilePath = Path.Combine(baseDir, "Allabex.WSC.exe");
                // Allabex.WSC.exe is used when it sits next to the service binary. Otherwise the
                // restart falls back to cmd.
                if (File.Exists(helperFilePath))
                {
                    SmevServiceEventLogger.WriteInfo("Перезапуск сервиса. Allabex.WSC.");
                    RestartServiceWSC(serviceName, logPath);
                }
                else
                {
                    SmevServiceEventLogger.WriteInfo($@"Перезапуск сервиса. net stop start.");
                    RestartServiceNET(enableLog, serviceName);
                }
            }
        }

        /// <summary>
        /// Перезапуск Windows службы с использованием командной строки.
        /// </summary>
        /// <param name="enableLog">Признак логирования результата выполнения команд.</param>
        /// <param name="serviceName">Имя Windows службы.</param>
        public static void RestartServiceNET(bool enableLog, string serviceName)
        {
            if (string.IsNullOrEmpty(serviceName)) return;
            // Names containing a quote or a percent sign are refused, since they could break the
            // quoting of the cmd line or expand variables.
            if (serviceName.IndexOfAny(new[] { '"', '%' }) >= 0) return;

            // The "&" runs start even when stop fails. Stopping this service also ends the current
            // process, so cmd must outlive it for start to run.
            var arguments  = $@"/c net stop ""{serviceName}"" & net start ""{serviceName}""";
            // Code page 866 is used to decode cmd and net output.
            var encoding   = Encoding.GetEncoding(866);
            StartProcessHidden("cmd.exe", arguments, null, encoding, out var output, out var error);

            RestartServiceLog(enableLog,"cmd.exe", arguments, encoding, output, error);
        }

        /// <summary>
        /// Перезапуск Windows службы с использованием Allabex.WSC.exe.
        /// </summary>
        /// <param name="serviceName">Имя Windows службы.</param>
        /// <param name="logPath">Путь к лог-файлу wsc.</param>
        public static void RestartServiceWSC(string serviceName, string logPath)
        {
            if (string.IsNullOrEmpty(serviceName)) return;

            // The numeric arguments are passed to WscRunner.GetArguments as given. Their meaning
            // is defined by that method.
            var arguments  = WscRunner.GetArguments(serviceName, ServiceAction.Restart, 60, 300, 360, 5, logPath);
            var encoding   = Encoding.GetEncoding(866);
            StartProcessHidden("Allabex.WSC.exe", arguments, null, encoding, out var output, out var error);
        }

        /// <summary>
        /// Логирование результата выполнения перезапуска Windows службы.
        /// </summary>
        /// <param name="enableLog">Признак логирования результата выполнения команд.</param>
        /// <param name="fileName">Имя файла.</param>
        /// <param name="arguments">Аргументы к файлу.</param>
        /// <param name="outputEncoding">Кодировка вывода.</param>
        /// <param name="outputData">Данные стандартного вывода.</param>
        /// <param name="errorData">Данные ошибки.</param>
        private static void RestartServiceLog(bool enableLog, string fileName, string arguments, Encoding outputEncoding, string outputData, string errorData)
        {
            // The output is still captured when logging is disabled; only the writing to the log
            // is skipped.
            if (!enableLog) return;

            var logString  = GetRestartServiceLog(fileName, arguments, outputEncoding, outputData, errorData);
            PlatformLogger.LogInfo(logString);
        }

        /// <summary>
        /// Преобразование результата выполнения перезапуска Windows службы к формату лога.
        /// </summary>
        /// <param name="fileName">Имя файла.</param>
        /// <param name="arguments">Аргументы к файлу.</param>
        /// <param name="outputEncoding">Кодировка вывода.</param>
        /// <param name="outputData">Данные стандартного вывода.</param>
        /// <param name="errorData">Данные ошибки.</param>
        /// <returns>Отформатированная строка лога.</returns>
        private static string GetRestartServiceLog(string fileName, string arguments, Encoding outputEncoding, string outputData, string errorData)
        {
            // Консоль может выводить в кодировке WIN1251
            var consoleEncoding = Encoding.GetEncoding(1251);
            var sb              = new StringBuilder();

            sb.AppendFormat("\n{0} {1}\n\n", fileName, arguments);
            // The text is re-encoded from 866 bytes into 1251 and read back, which changes how the
            // Cyrillic output appears in the log.
            sb.AppendLine(ConvertEncoding(outputData, outputEncoding, consoleEncoding));
            sb.AppendLine();
            sb.AppendLine(ConvertEncoding(errorData, outputEncoding, consoleEncoding));

            return sb.ToString().TrimEnd();
        }

        private static string ConvertEncoding(string sourceString, Encoding sourceEncoding, Encoding destinationEncoding)
        {
            // This throws if sourceString is null.
            var sourceBytes       = sourceEncoding.GetBytes(sourceString);
            var convertBytes      = Encoding.Convert(sourceEncoding, destinationEncoding, sourceBytes);
            var destinationString = destinationEncoding.GetString(convertBytes);
            return destinationString;
        }

        /// <summary>
        /// Запускает процесс с выполнением параметров командной строки.
        /// В результате запуска получает строки консольного вывода.
        /// </summary>
        /// <param name="fileName">Путь выполняемого файла.</param>
        /// <param name="arguments">Аргументы для выполняемого файла.</param>
        /// <param name="workingDirectory">Рабочий каталог.</param>
        /// <param name="outputEncoding">Кодировка потоков стандартного вывода и вывода ошибок.</param>
        /// <param name="outputData">Возвращаемая строка стандартного вывода.</param>
        /// <param name="errorData">Возвращаемая строка вывода ошибок.</param>
        private static void StartProcessHidden(string fileName, string arguments, string workingDirectory, Encoding outputEncoding, out string outputData, out string errorData)
        {
            var startInfo = new ProcessStartInfo
            {
                FileName               = fileName,
                WorkingDirectory       = workingDirectory,
                Arguments              = arguments,
                WindowStyle            = ProcessWindowStyle.Hidden,
                RedirectStandardOutput = true,
                RedirectStandardError  = true,
                StandardOutputEncoding = outputEncoding,
                StandardErrorEncoding  = outputEncoding,
                UseShellExecute        = false,
                CreateNoWindow         = true
            };

            // This blocks until the child process exits, so the restart call is synchronous.
            using (var p = new ProcessExt())
            {
                p.StartAndWaitForExit(startInfo);
                outputData = p.OutputData.ToString();
                errorData  = p.ErrorData.ToString();
            }
        }
    }
}
