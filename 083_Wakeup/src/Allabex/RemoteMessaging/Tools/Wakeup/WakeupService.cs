/*
 * This Windows service periodically requests configured URLs. ReadConfigFile builds one one-shot
 * PingTimer for each matching connection string, and OnStart starts them. Each tick fetches its
 * URL, logs any failure and restarts its own timer unless stopped is set. The stopped flag shares
 * a lock on the timer list with OnStop, so a stop and a reschedule cannot interleave. All logging
 * goes to wakeup.log in the base directory.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.ServiceProcess;
using System.Timers;
using System.Net;
using NLog;
using NLog.Config;
using NLog.Targets;

namespace Allabex.RemoteMessaging.Tools.Wakeup
{
    public class WakeupService : ServiceBase
    {
        public const string NAME = "RMS Wakeup";
        public const string DISPLAY_NAME = "RMS Wakeup (Ping)";
        public const string DESCRIPTION = "Периодический Ping шины сообщений";

        private Logger logger;
        private List<PingTimer> timers;
        /// <summary>
        /// Written and read only under the lock on timers, and checked by each tick before
        /// rescheduling.
        /// </summary>
        private bool stopped;



        public WakeupService()
        {
            this.ServiceName = NAME;
            this.AutoLog = true;
            this.CanStop = true;

            logger = CreateLogger();

            timers = new List<PingTimer>();

            // The callback is process-wide, so it applies to every HTTPS request the process
            // makes, including the pings.
            ServicePointManager.ServerCertificateValidationCallback = new System.Net.Security.RemoteCertificateValidationCallback(ValidateServerCertificate);
        }

        protected override void OnStart(string[] args)
        {
            logger.Info("".PadRight(80, '-'));
            logger.Info("Запуск службы...");

            try
            {
                lock (timers)
                {
                    stopped = false;
                }
                // Fills timers from configuration; an entry that cannot be parsed throws here and
                // fails the start.
                ReadConfigFile();

                if (timers.Count == 0)
                {
                    logger.Trace("Источники сканирования отсутствуют.");
                }
                else
                {
                    timers.ForEach(timer =>
                    {
                        logger.Trace(string.Format("Запуск таймера (интервал {0} сек): \"{1}\"", timer.Interval / 1000, timer.Url));
                        timer.Start();
                    });
                }
            }
            catch (Exception e)
            {
                logger.Error(e);
                // The exception is rethrown so the service control manager sees the start as
                // failed.
                throw;
            }
        }

        protected override void OnStop()
        {
            logger.Info("Остановка службы.");
            lock (timers)
            {
                stopped = true;
                // Because timers are stopped under the same lock, a tick that takes the lock
                // afterwards sees stopped and does not restart.
                timers.ForEach(timer => timer.Stop());
            }
        }
        
        protected override void OnCustomCommand(int command)
        {
            base.OnCustomCommand(command);
        }

        public static string ExeFileName
        {
            get { return typeof(WakeupService).Assembly.GetName().Name + ".exe"; }
        }


        /// <summary>
        /// Создание экземпляра логгера
        /// </summary>
        private NLog.Logger CreateLogger()
        {
            var config = new LoggingConfiguration();

            var fileTarget = new NLog.Targets.FileTarget
            {
                Name = "WakeupLog",
                Encoding = System.Text.Encoding.UTF8,
                FileName = "${basedir}/wakeup.log",
                Layout = @"[${date:format=yyyy-MM-dd HH\:mm\:ss}]  ${message} ${exception:format=tostring}",
            };

            // Sends Trace and higher from loggers named WakeupLog to the file; the rule's pattern
            // matches the name passed to GetLogger below.
            var rule1 = new LoggingRule(fileTarget.Name, LogLevel.Trace, fileTarget);
            config.LoggingRules.Add(rule1);
            LogManager.Configuration = config;

            return LogManager.GetLogger(fileTarget.Name);
        }


        /// <summary>
        /// Runs on a pool thread when a timer elapses. Since timers do not auto-reset, the next
        /// interval starts only after this request ends, so requests for one URL do not overlap.
        /// </summary>
        private void OnPingTimerTick(PingTimer timer)
        {
            try
            {
                using (var webClient = new WebClient())
                {
                    // The response body is discarded; only the request itself matters.
                    webClient.DownloadString(timer.Url);
                }
            }
            catch (Exception e)
            {
                // The failure is logged without a stack trace, and the timer is still rescheduled.
                var message = timer.Url + " - " + e.Message;
                logger.Error(message);
            }

            lock (timers)
            {
                if (!stopped)
                {
                    timer.Start();
                }
            }
        }


        /*** Обработка файла конфигурации ********************************/

        private void ReadConfigFile()
        {
            // события в атрибуте ConnectionString

            var connStrings = System.Configuration.ConfigurationManager.ConnectionStrings;

            for (int i = 0; i < connStrings.Count; i++)
            {
                var connString = connStrings[i];

                // Only entries whose providerName equals NAME are ping targets; all others are
                // ignored.
                if (connString.ProviderName == NAME)
                {
                    var attrs = OnStartArgs.Parse(connString.ConnectionString);

                    // A zero or negative interval skips the entry, since Timer rejects a
                    // non-positive Interval.
                    if (attrs.PingInterval > 0)
                    {
                        var timer = new PingTimer(attrs) { AutoReset = false };
                        // The sender is the elapsed PingTimer, so one handler serves every timer.
                        timer.Elapsed += (s, e) => OnPingTimerTick((PingTimer)s);

                        timers.Add(timer);
                    }
                }
            }
        }

        /// <summary>
        /// Проверка сертификата сервера.
        /// Принимаются только сертификаты, прошедшие валидацию без ошибок.
        /// </summary>
        private bool ValidateServerCertificate(
              object sender,
              System.Security.Cryptography.X509Certificates.X509Certificate certificate,
              System.Security.Cryptography.X509Certificates.X509Chain chain,
              System.Net.Security.SslPolicyErrors sslPolicyErrors)
        {
            // A certificate is accepted only when validation reported no errors of any kind.
            return sslPolicyErrors == System.Net.Security.SslPolicyErrors.None;
        }

    }

}
