/*
 * Restarts the running service process, and finds which Windows service hosts it.
 * RestartCurrentService hands a Windows path and a Linux path to RuntimeHelper.ByOS. On Windows,
 * the service name comes from a WMI query on the current process id. Either the WSC tool beside
 * the binaries or cmd.exe running net stop and net start then performs the restart. On Linux, a
 * new dotnet instance of the service DLL is launched and the current process exits. Both paths end
 * in StartProcessHidden, which runs the command without a window, captures its output and error
 * text, and can write them to the main log.
 */
using Allabex.Core.Logging;
using Allabex.SMEV.Utils.Extensions;
using Allabex.WSC;
using Allabex.WSC.CommandLine.Options;
using System;
using System.Diagnostics;
using System.IO;
using System.Management;
using System.Text;

namespace Allabex.SMEV.Service2
{
    public static class WindowsServiceHelper
    {
        /// <summary>
        /// Returns the Name of the first Win32_Service whose ProcessId equals this process's id, or
        /// null when no service hosts the process, for example when it runs from a console.
        /// </summary>
        public static string? GetCurrentServiceName()
        {
            int processId = GetCurrentProcessId();
            string queryStr = $"SELECT * FROM Win32_Service where ProcessId = {processId}";
            using (var searcher = new ManagementObjectSearcher(queryStr))
            {
                using (ManagementObjectCollection objCollection = searcher.Get())
                {
                    foreach (ManagementBaseObject? obj in objCollection)
                    {
                        using (obj)
                        {
                            // The method returns inside the loop, so when several services share
                            // one process only the first one enumerated is reported.
                            return obj["Name"].ToString();
                        }
                    }
                }
            }

            return null;
        }

        private static int GetCurrentProcessId()
        {
            // Process is disposable, so it is released as soon as the id has been read.
            using (Process currentProcess = Process.GetCurrentProcess())
            {
                return currentProcess.Id;
            }
        }

        /// <summary>
        /// Перезапуск текущего процесса через останов и запуск зарегистрированной Windows-Службы.
        /// </summary>
        public static void RestartCurrentService(
            bool enableLog,
            string? logPath,
            string? dotnetPath)
        {
            // Each delegate is one platform path; neither returns a result, and both can end the
            // process through Environment.Exit.
            RuntimeHelper.ByOS(
                () => RestartCurrentServiceWin(enableLog, logPath),
                () => RestartCurrentServiceLinux(enableLog, dotnetPath));

        }

        private static void RestartCurrentServiceLinux(bool enableLog, string? dotnetPath)
        {
            // A null or empty path falls back to a fixed dotnet location.
            if (string.IsNullOrEmpty(dotnetPath))
                dotnetPath = "/opt/.dotnet/dotnet";

            Loggers.Main.Info($"Перезапуск сервиса.");

            // The DLL name is relative and no working directory is set, so it resolves against the
            // current directory of this process.
            string arguments = "Allabex.SMEV.Service2.dll"; // Имя основной программы
            var outputEncoding = EncodingExtension.UTF8;
            StartService(dotnetPath, arguments, outputEncoding, enableLog);

            // Reached only after a successful launch, because a failed launch has already exited
            // with -1; the current process then ends with exit code 0.
            Environment.Exit(0);
        }

        /// <summary>
        /// Prefers Allabex.WSC.exe beside the binaries when present, otherwise falls back to net
        /// stop / net start through cmd.exe.
        /// </summary>
        private static void RestartCurrentServiceWin(bool enableLog, string? logPath)
        {
            string? serviceName = GetCurrentServiceName();
            // An empty name means no service hosts this process, so there is nothing to stop and
            // start and the process exits with -1.
            if (string.IsNullOrEmpty(serviceName))
            {
                Loggers.Main.Info($"Перезапуск сервиса. Выход с ошибкой.");
                Environment.Exit(-1);
                return;
            }

            // The WSC tool is looked up in the application base directory, not the current
            // directory.
            string wscDir = AppDomain.CurrentDomain.BaseDirectory;
            string wscFile = Path.Combine(wscDir, "Allabex.WSC.exe");
            if (File.Exists(wscFile))
            {
                Loggers.Main.Info($"Перезапуск сервиса. Allabex.WSC.");
                RestartServiceWsc(enableLog, wscFile, serviceName, logPath);
            }
            else
            {
                Loggers.Main.Info($"Перезапуск сервиса. net stop start.");
                RestartServiceCmdNet(enableLog, serviceName);
            }
        }

        private static void RestartServiceCmdNet(bool enableLog, string serviceName)
        {
            // With an empty name the method does nothing.
            if (string.IsNullOrEmpty(serviceName))
                return;

            // The cmd operator & runs net start even when net stop fails. The quotes keep a name
            // with spaces as one argument. For example, the name svc gives /c net stop "svc" & net
            // start "svc".
            string arguments = $"/c net stop \"{serviceName}\" & net start \"{serviceName}\"";
            StartService(enableLog, "cmd.exe", arguments);
        }

        private static void RestartServiceWsc(
            bool enableLog,
            string wscFile,
            string serviceName,
            string? logPath)
        {
            if (string.IsNullOrEmpty(serviceName))
                return;

            // Restart through WSC: 60 s for each status change, 300 s for the process to exit,
            // start attempts for 6 minutes, 1 minute apart.
            string arguments = WscRunner.GetArguments(
                serviceName: serviceName,
                serviceAction: ServiceAction.Restart,
                nextStatusTimeoutSeconds: 60,
                processExitTimeoutSeconds: 300,
                attemptsTimeoutMinutes: 6,
                sleepTimeoutMinutes: 1,
                logPath: logPath);

            StartService(enableLog, wscFile, arguments);
        }

        private static void StartService(bool enableLog, string exeFileName, string arguments)
        {
            // Output from the Windows commands is decoded with code page 866; the Linux path
            // passes UTF-8 through the other overload instead.
            var outputEncoding = Encoding.GetEncoding(866);
            StartService(exeFileName, arguments, outputEncoding, enableLog);
        }

        private static void StartService(string exeFileName, string arguments, Encoding outputEncoding,
            bool enableLog)
        {
            Loggers.Main.Info($"Запуск {exeFileName} {arguments}");

            bool success = StartProcessHidden(
            exeFileName,
                arguments,
                workingDirectory: null,
                outputEncoding,
                out string outputData,
                out string errorData);

            // A failed start ends the process with -1 before any output is logged, so the caller
            // only goes on after a successful run.
            if (!success)
            {
                Loggers.Main.Info($"Процесс не запущен.");
                Environment.Exit(-1);
            }

            StartServiceLog(enableLog, outputEncoding, outputData, errorData);
        }

        private static void StartServiceLog(bool enableLog, Encoding outputEncoding, string outputData, string errorData)
        {
            if (!enableLog)
                return;

            string startServiceLog = GetStartServiceLog(outputEncoding, outputData, errorData);
            Loggers.Main.Info(startServiceLog);
        }

        private static string GetStartServiceLog(Encoding outputEncoding, string outputData, string errorData)
        {
            // Log text is passed through code page 1251, so characters that page cannot represent
            // are replaced by its fallback character before logging.
            var logEncoding = Encoding.GetEncoding(1251);

            var builder = new StringBuilder();

            builder.AppendLine(ConvertEncoding(outputData, outputEncoding, logEncoding));
            builder.AppendLine();
            builder.AppendLine(ConvertEncoding(errorData, outputEncoding, logEncoding));

            // TrimEnd drops the line breaks that AppendLine added, along with an empty error part.
            // For example, output OK with no error text becomes OK followed by three line breaks,
            // which trims back to OK.
            return builder.ToString().TrimEnd();
        }

        private static string ConvertEncoding(string sourceString, Encoding sourceEncoding, Encoding destinationEncoding)
        {
            // Encodes with the source page, converts the bytes, then decodes with the destination
            // page; characters missing from either page come back as fallback characters.
            byte[]? sourceBytes = sourceEncoding.GetBytes(sourceString);
            byte[]? destinationBytes = Encoding.Convert(sourceEncoding, destinationEncoding, sourceBytes);
            string? destinationString = destinationEncoding.GetString(destinationBytes);

            return destinationString;
        }

        private static bool StartProcessHidden(
             string fileName,
            string arguments,
            string? workingDirectory,
            Encoding outputEncoding,
            out string outputData,
            out string errorData)
        {
            // UseShellExecute must be false for output and error redirection; CreateNoWindow and
            // the Hidden style keep the child off the desktop.
            var startInfo = new ProcessStartInfo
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

            using (var processHidden = new ProcessHidden())
            {
                // The captured text is read whatever StartAndWaitForExit returns, so both out
                // parameters are set on failure too.
                bool result = processHidden.StartAndWaitForExit(startInfo);
                outputData = processHidden.OutputData.ToString();
                errorData = processHidden.ErrorData.ToString();

                return result;
            }
        }
    }
}
