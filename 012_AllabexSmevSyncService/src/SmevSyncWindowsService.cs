/*
 * Hosts the service for the service control manager. OnStart prepares the event log, initializes
 * SmevSync, the file logger and the exception handler, starts the worker threads and records the
 * startup paths. OnStop disposes the threads. Errors raised before the file logger exists can only
 * be reported to the event log.
 */
using System;
using System.Configuration;
using System.IO;
using System.ServiceProcess;
using System.Text;

namespace Allabex.Smev.Sync.Service
{
    public class SmevSyncWindowsService : ServiceBase
    {
        private SmevSync _smevSync;

        public SmevSyncWindowsService()
        {
            ServiceName = "AllabexSmevSyncService";
        }

        public static void Main()
        {
            ServiceBase.Run(new SmevSyncWindowsService());
        }

        protected override void OnStart(string[] args)
        {
            // The event log is prepared first because it is the only place to report a failed
            // Init.
            SmevSyncEventLog.DeleteOldEvents();
            SmevSyncEventLog.CreateLog();

            _smevSync = new SmevSync();

            if (!_smevSync.Init())
            {
                // The file logger does not exist yet, so the failure goes to the event log and the
                // service stops itself.
                SmevSyncEventLog.WriteError("Не указана или некорректная строка подключения к БД");
                Stop();
                return;
            }

            // Logging is set up only after Init succeeds, once the connection is known.
            SmevSync.InitLogger();
            ExceptionHandler.Init();

            _smevSync.RunThreads();

            // With extended set to false, only the config file, log directory and temp path are
            // written.
            EventLogStart(SmevSync.LogDirectory, false);
        }

        private static void EventLogStart(string logDirectory, bool extended)
        {
            var sb = new StringBuilder();

            sb.AppendLine("Сервис запущен.");

            sb.AppendLine();

            var currentDomain = AppDomain.CurrentDomain;
            string cfgFile = currentDomain.SetupInformation.ConfigurationFile;
            sb.AppendFormat("CfgFile: {0}{1}", cfgFile, Environment.NewLine);
            sb.AppendFormat("LogDirectory: {0}{1}", logDirectory, Environment.NewLine);

            string tempPath = Path.GetTempPath();
            sb.AppendFormat("TempPath: {0}{1}", tempPath, Environment.NewLine);

            sb.AppendLine();

            if (extended)
            {
                // Extended mode adds, for each configuration user level, its file path and whether
                // the file exists, then the path of each special folder.
                foreach (ConfigurationUserLevel userLevel in Enum.GetValues(typeof(ConfigurationUserLevel)))
                {
                    string userLevelName = Enum.GetName(typeof(ConfigurationUserLevel), userLevel);
                    System.Configuration.Configuration config = ConfigurationManager.OpenExeConfiguration(userLevel);

                    sb.AppendFormat("CfgUserLevel.{0} ({1}): {2}{3}", userLevelName, config.HasFile ? "exists" : "not exists", config.FilePath, Environment.NewLine);
                }

                sb.AppendLine();

                foreach (Environment.SpecialFolder specialFolder in Enum.GetValues(typeof(Environment.SpecialFolder)))
                {
                    string specialFolderName = Enum.GetName(typeof(Environment.SpecialFolder), specialFolder);
                    string isSpecialFolderPath = Environment.GetFolderPath(specialFolder);
                    sb.AppendFormat("SpecialFolder.{0}: {1}{2}", specialFolderName, isSpecialFolderPath, Environment.NewLine);
                }

                sb.AppendLine();
            }

            SmevSyncEventLog.WriteInfo(sb.ToString());
        }

        protected override void OnStop()
        {
            // Stops the workers and drops the SmevSync instance before recording the stop.
            _smevSync.DisposeThreads();
            _smevSync = null;

            SmevSyncEventLog.WriteInfo("Сервис остановлен.");
        }
    }
}
