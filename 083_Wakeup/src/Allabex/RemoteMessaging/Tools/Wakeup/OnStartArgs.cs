/*
 * Holds the settings for one ping target; Parse builds an instance from a connection-string-style
 * entry, and PingTimer consumes it.
 */
using System;

namespace Allabex.RemoteMessaging.Tools.Wakeup
{
    [Serializable]
    public class OnStartArgs
    {
        private string _serviceID;
        private Uri _url;
        private int _pingInterval;

        public string ServiceID { get { return _serviceID; } set { _serviceID = value; } }

        public Uri Url { get { return _url; } set { _url = value; } }

        public int PingInterval { get { return _pingInterval; } set { _pingInterval = value; } }


        public static OnStartArgs Parse(string connString)
        {
            var conn = new System.Data.Common.DbConnectionStringBuilder();
            conn.ConnectionString = connString;
            return new OnStartArgs()
            {
                Url = new Uri((string)conn["URL"]),
                PingInterval = int.Parse((string)conn["PingInterval"]),
            };
        }

    }
}
