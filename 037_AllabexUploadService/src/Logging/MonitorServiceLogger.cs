/*
 * Sends logged errors to a remote monitoring service when monitoring is enabled in the
 * configuration, stamping each report with the configured token, the service version and the local
 * time. Info, trace and clear requests are ignored. Failures to deliver a report are written
 * through the file logger supplied at construction.
 */
using System;
using Allabex.Monitoring.Client;
using Allabex.UploadService.Configuration;

namespace Allabex.UploadService.Logging
{
    public class MonitorServiceLogger : ILogger
    {
        private readonly IConfigFileSettings _configSettings;
        /// <summary>
        /// Created only when MonitoringEnabled is true at construction; every path into SendError
        /// checks that same flag first.
        /// </summary>
        private readonly MonitoringClient _serviceClient;

        public MonitorServiceLogger(IConfigFileSettings configSettings, ILogger fileLogger)
        {
            if (configSettings == null)
                throw new ArgumentNullException("configSettings");
            if (fileLogger == null)
                throw new ArgumentNullException("fileLogger");

            _configSettings = configSettings;
            if (_configSettings.MonitoringEnabled)
            {
                _serviceClient = new MonitoringClient(_configSettings.MonitoringAddress);
                _serviceClient.Proxy = configSettings.CreateMonitoringWebProxy();
                _serviceClient.SendRegistrationFault +=
                    (s, e) => fileLogger.LogError(e.Exception);
            }
        }

        public void LogError(Exception error)
        {
            if (_configSettings.MonitoringEnabled)
            {
                var errorInfo = new ErrorInfo(error, "", "");
                SendError(errorInfo);
            }
        }

        public void LogError(String text, Exception error)
        {
            if (_configSettings.MonitoringEnabled)
            {
                var errorInfo = new ErrorInfo(error, "", "");
                // The caller's text comes first in the detail, separated by a blank line from the
                // exception detail that ErrorInfo built.
                errorInfo.DetailInfo = text + Environment.NewLine + Environment.NewLine + errorInfo.DetailInfo;
                SendError(errorInfo);
            }
        }

        private void SendError(ErrorInfo errorInfo)
        {
            errorInfo.Token = _configSettings.MonitoringToken;
            errorInfo.ProductVersion = String.Format("{0}", ServiceVersion.Current.Version);
            // The "s" pattern gives a sortable local timestamp with no time-zone offset.
            errorInfo.Date = DateTime.Now.ToString("s");
            _serviceClient.RegisterError(errorInfo);
        }

        /// <summary>
        /// This method and the two below are deliberately empty, so only errors reach monitoring.
        /// </summary>
        public void LogInfo(string text)
        {
            return;
        }

        public void LogTrace(string text)
        {
            return;
        }

        public void ClearLog()
        {
            return;
        }
    }
}
