/*
 * Reports progress of one long task to one client. Each new progress text is written onto the
 * shared LongTaskInfo. It is then pushed over SignalR when the client has a live proxy, or saved
 * to session storage under the client and task id otherwise. A text identical to the previous one
 * is ignored.
 */
using System;
using Allabex.Core.Multithreading;
using Allabex.WebNext.Core.Cache;
using Allabex.WebNext.Core.Controllers;
using Microsoft.AspNetCore.SignalR;

namespace Allabex.WebNext.Core.ServicesLong
{
    public class LongTaskHandler : IProgress<ProgressInfo>
    {
        public const string SIGNALR_METHOD = "LongTaskInfo";

        private readonly string m_clientId;
        private readonly LongTaskInfo m_longTaskInfo;
        private string m_progress;
        private readonly ISessionStorage m_sessionStorage;

        public LongTaskHandler(string clientId, LongTaskInfo longTaskInfo, ISessionStorage sessionStorage)
        {
            m_clientId = clientId;
            m_longTaskInfo = longTaskInfo;
            m_sessionStorage = sessionStorage;
        }

        public void Report(ProgressInfo value)
        {
            Report(value.Text);
        }

        public void Report(string value)
        {
            // Comparing with the last text avoids a repeated push or storage write when the task
            // reports the same status twice.
            if (m_progress == value)
                return;
            m_progress = value;

            var proxy = SignalRHub.GetClientProxy(m_clientId);
            m_longTaskInfo.Progress = m_progress;

            // Report returns void, so both sends are waited on synchronously, and the reporting
            // thread blocks until delivery finishes.
            if (proxy != null)
                proxy.SendAsync(SIGNALR_METHOD, m_longTaskInfo).GetAwaiter().GetResult();
            else
                m_sessionStorage.PutAsync(m_clientId, m_longTaskInfo.Id, m_longTaskInfo).GetAwaiter().GetResult();
        }
    }
}
