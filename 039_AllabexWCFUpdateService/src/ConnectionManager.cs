/*
 * Tracks client sessions of the update service in one collection shared by all instances. Connect
 * makes a new GUID session id, sends it to the client as a Set-Cookie header on the current WCF
 * response, records the session and raises the service's connected event. Disconnect finds the
 * session from the service's current session id, removes it and raises the disconnected event.
 * Connect must run inside a WCF operation, since it writes to OperationContext.Current.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.ServiceModel;
using System.ServiceModel.Channels;

using Allabex.WCF.Common;
using Allabex.WCF.Services;
using Allabex.WCF.Services.Configuration;

namespace Allabex.WCF.UpdateService
{
    public class ConnectionManager
    {
        public ConnectionManager(UpdateService service)
        {
            this.Service = service;
        }

        /// <summary>
        /// Сервис выполняющий услуги подключения клиентов.
        /// </summary>
        public UpdateService Service { get; private set; }

        /// <summary>
        /// Текущий ИД сессии.
        /// </summary>
        public string CurrentSessionID { get { return this.Service.CurrentSessionID; } }

        /// <summary>
        /// The collection is static, so every ConnectionManager shares one set of sessions; the
        /// lazy creation below is guarded by a lock.
        /// </summary>
        private static SessionCollection m_Sessions = null;
        private static readonly object m_SessionsLock = new object();
        public static SessionCollection Sessions
        {
            get
            {
                lock (m_SessionsLock)
                {
                    if (m_Sessions == null)
                        m_Sessions = new SessionCollection();
                    return m_Sessions;
                }
            }
        }

        /// <summary>
        /// Создает информацию о сессии.
        /// </summary>
        /// <param name="clientInfo">Информация о клиенте.</param>
        /// <returns></returns>
        private SessionInfo CreateSessionInfo(ClientInfo clientInfo)
        {
            // The id is a fresh GUID string, so each call yields a different id.
            var sessionId = Guid.NewGuid().ToString();

            HttpResponseMessageProperty prop = new HttpResponseMessageProperty();
            prop.Headers[System.Net.HttpResponseHeader.SetCookie] = sessionId;

            // Adding the property attaches the header to the reply of the operation in progress;
            // outside an operation OperationContext.Current is null.
            OperationContext.Current.OutgoingMessageProperties.Add(HttpResponseMessageProperty.Name, prop);

            return new SessionInfo() { ClientInfo = clientInfo, ConnectTime = DateTime.Now, SessionId = sessionId };
        }

        public void Connect(ClientInfo clientInfo)
        {
            var sessionInfo = CreateSessionInfo(clientInfo);

            // A freshly generated id is not expected to be present already; if it is, the session
            // is not added and the call throws.
            if (!ConnectionManager.Sessions.Contains(sessionInfo.SessionId))
            {
                ConnectionManager.Sessions.Add(sessionInfo);

                var result = CreateConnectionEventArgs(sessionInfo, ConnectionAction.Connect);
                this.Service.OnClientConnected(this, result);
            }
            else
            {
                throw new Exception(string.Format("Попытка клиента [{0}] подключиться к чужой сессии.", sessionInfo));
            }
        }

        public void Disconnect()
        {
            var sessionId = this.CurrentSessionID;
            // A stored session matches when the current session id starts with its GUID.
            // SingleOrDefault throws if more than one stored id matches and yields null when none
            // does, in which case nothing is removed and no event is raised.
            var sessionInfo = ConnectionManager.Sessions.SingleOrDefault(si => sessionId.StartsWith(si.SessionId));
            if (sessionInfo != null)
            {
                ConnectionManager.Sessions.Remove(sessionInfo);

                var result = CreateConnectionEventArgs(sessionInfo, ConnectionAction.Disconnect);
                this.Service.OnClientDisconnected(this, result);
            }
        }

        private ConnectionEventArgs CreateConnectionEventArgs(SessionInfo sessionInfo, ConnectionAction action)
        {
            // A disconnect is stamped with the current time in ticks, a connect with the time the
            // session was created.
            return new ConnectionEventArgs
            {
                Action = action
                ,
                ClientInfo = sessionInfo.ClientInfo
                ,
                ClientSessionId = sessionInfo.SessionId
                ,
                Time = action == ConnectionAction.Disconnect ? DateTime.Now.Ticks : sessionInfo.ConnectTime.Ticks
            };
        }
    }
}
