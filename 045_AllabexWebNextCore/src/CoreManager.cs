/*
 * Shared helpers: an extension that builds command arguments from a user session, and two
 * Prometheus metrics held in static fields.
 */
using System.Collections.Concurrent;
using System.Diagnostics.CodeAnalysis;
using Allabex.Core.DomainObjects;
using Allabex.Json;
using Microsoft.AspNetCore.SignalR;
using Prometheus;

namespace Allabex.WebNext.Core
{
    public static class CoreManager
    {
        /// <summary>
        /// Создаёт CommandArguments для источника данных и режима лицензирования сессии
        /// </summary>
        public static Allabex.Core.Data.CommandArguments CreateCommandArguments(this UserSession userSession, params object[] args)
        {
            // The session's data source and licensing mode go into the connection settings, and
            // the call's arguments are passed through as an array.
            var commandArguments = new Allabex.Core.Data.CommandArguments(userSession.DataSource)
            {
                ConnectionSettings = {LicensingMode = userSession.CurrentLicensingMode},
                Arguments = args
            };
            return commandArguments;
        }

        /// <summary>
        /// Both metrics are registered in the default Prometheus registry when the type is
        /// initialized, so each name is created once per process.
        /// </summary>
        public static readonly Prometheus.Histogram SessionRestoreDuration =
            Metrics.CreateHistogram("ks_wn_session_restore_duration", "Сессия");

        public static readonly Prometheus.Gauge ListSessionInProgress = Metrics.CreateGauge(
            "ks_wn_list_sessions_in_progress",
            "Количество получаемый списков");
    }
}
