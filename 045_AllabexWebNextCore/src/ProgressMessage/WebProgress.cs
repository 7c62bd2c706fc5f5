/*
 * Relays ProgressInfo reports to one SignalR client as "ProgressMessage" calls tagged with the
 * request id. The text and an optional percentage are joined into the third argument.
 */
using System;
using System.Threading.Tasks;

using Allabex.Core.Multithreading;

namespace Allabex.WebNext.Core.ProgressMessage
{
    public class WebProgress : IProgress<ProgressInfo>
    {
        private readonly string m_clientId;
        private readonly string m_requestId;

        public WebProgress(string clientId, string requestId)
        {
            m_clientId = clientId;
            m_requestId = requestId;
        }

        public void Report(ProgressInfo value)
        {
            // Example: Text "Loading" with Percent 40 gives "Loading 40%"; with no percent it
            // gives "Loading " with a trailing space.
            var percent = value.Percent.HasValue ? $"{value.Percent}%" : string.Empty;

            // The send is started but not awaited, so Report returns before the client receives
            // the message.
            SignalRHub.ClientProxy(m_clientId, "ProgressMessage", new object[]{m_requestId, string.Empty, value.Text + " " + percent}).ConfigureAwait(false);
        }
    }
}
