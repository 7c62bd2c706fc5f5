/*
 * Tracks connected clients in a static session collection shared by every instance and reports
 * each change back to the owning UploadService. Connect makes a new GUID session id, sends it to
 * the client in a Set-Cookie header, and stores it with the client info and connect time. It then
 * raises ClientConnected. Disconnect finds the session through the id that
 * UploadService.CurrentSessionID reads from the request, removes it and raises ClientDisconnected.
 * An instance holds only its service; all session state is static.
 */
using System;
using System.Linq;
using System.ServiceModel;
using System.ServiceModel.Channels;
using System.Net;
using Allabex.WCF.Common;
using Allabex.WCF.Services;
using Allabex.WCF.Services.Configuration;

namespace Allabex.WCF.UploadService
{
    public class ConnectionManager
    {
        public ConnectionManager(UploadService service)
        {
            Service = service;
        }

        private UploadService _Service;

        public UploadService Service
        {
            get { return _Service; }
            private set { _Service = value; }
        }

        public string CurrentSessionID
        {
            get { return Service.CurrentSessionID; }
        }

        private static SessionCollection m_Sessions;
        public static SessionCollection Sessions
        {
            get
            {
                if (m_Sessions == null)
                    m_Sessions = new SessionCollection();
                return m_Sessions;
            }
        }

        public void Connect(ClientInfo clientInfo)
        {
            SessionInfo si = CreateSessionInfo(clientInfo);
            // An id already in the collection throws; UploadService.Connect turns that into a
            // false result.
            if (!Sessions.Contains(si.SessionId))
            {
                Sessions.Add(si);
                ConnectionEventArgs args = CreateConnectionEventArgs(si, ConnectionAction.Connect);
                Service.OnClientConnected(this, args);
            }
            else
                throw new Exception(String.Format("Попытка клиента [{0}] подключиться к чужой сессии.", si));
        }

        public void Disconnect()
        {
            string sessionId = CurrentSessionID;
            if (!String.IsNullOrEmpty(sessionId))
            {
                // The stored id only has to be a prefix of the request id, so a cookie value
                // carrying extra text after the GUID still matches. Two matching sessions make
                // SingleOrDefault throw.
                SessionInfo si = Sessions.SingleOrDefault(s => sessionId.StartsWith(s.SessionId));
                if (si != null)
                {
                    Sessions.Remove(si);
                    ConnectionEventArgs args = CreateConnectionEventArgs(si, ConnectionAction.Disconnect);
                    Service.OnClientDisconnected(this, args);
                }
            }
        }

        private SessionInfo CreateSessionInfo(ClientInfo clientInfo)
        {
            string sessionId = Guid.NewGuid().ToString();
            HttpResponseMessageProperty prop = new HttpResponseMessageProperty();
            // The bare GUID becomes the cookie value, which the client returns in its Cookie
            // header on later calls.
            prop.Headers[HttpResponseHeader.SetCookie] = sessionId;
            OperationContext.Current.OutgoingMessageProperties.Add(HttpResponseMessageProperty.Name, prop);
            SessionInfo si = new SessionInfo { ClientInfo = clientInfo, ConnectTime = DateTime.Now, SessionId = sessionId };
            return si;
        }

        private ConnectionEventArgs CreateConnectionEventArgs(SessionInfo sessionInfo, ConnectionAction action)
        {
            ConnectionEventArgs args = new ConnectionEventArgs();
            args.Action = action;
            args.ClientInfo = sessionInfo.ClientInfo;
            args.ClientSessionId = sessionInfo.SessionId;
            // A connect event carries the stored connect time, while a disconnect event carries
            // the current time, both in ticks.
            args.Time = action == ConnectionAction.Disconnect ? DateTime.Now.Ticks : sessionInfo.ConnectTime.Ticks;
            return args;
        }

    }
}
