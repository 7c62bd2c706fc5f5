/*
 * Opens a connection to a UNC share in the constructor with given credentials, and cancels it in
 * Dispose. A nonzero Win32 result from the connect call becomes an IOException, so an object that
 * exists is connected. Current and SyncObj are static slots for callers.
 */
using System;
using System.ComponentModel;
using System.IO;
using System.Net;
using System.Runtime.InteropServices;

namespace Allabex.WCF.UploadService
{
    /// <summary>
    /// A connection to a network share (UNC path) under given credentials, held open until
    /// disposed; Current is the one the service keeps for its storage folder.
    /// </summary>
    public class NetworkConnection : IDisposable
    {
        /// <summary>
        /// A lock object offered to callers; nothing in this class takes it.
        /// </summary>
        public static readonly object SyncObj = new object();

        public static NetworkConnection Current { get; set; }

        private readonly string networkPath;

        public NetworkConnection(string networkPath, NetworkCredential credentials)
        {
            this.networkPath = networkPath;

            var userName = string.IsNullOrEmpty(credentials.Domain)
                ? credentials.UserName
                : (credentials.Domain + "\\" + credentials.UserName);

            // Only RemoteName and the scope, type and display fields are set; LocalName stays
            // null, so no drive letter is mapped.
            int result = WNetAddConnection2(new NetResource { Scope = 2, ResourceType = 1, DisplayType = 3, RemoteName = networkPath },
                credentials.Password, userName, 0);
            // The Win32 error code becomes both the message, via Win32Exception, and the
            // IOException's HResult.
            if (result != 0)
                throw new IOException(new Win32Exception(result).Message, result);
        }

        public void Dispose()
        {
            // force is true, so the connection is cancelled even with files open; the result code
            // is ignored.
            WNetCancelConnection2(networkPath, 0, true);
        }

        /// <summary>
        /// Sequential layout keeps the fields in the order of the native NETRESOURCE structure the
        /// call expects, so the order must not change.
        /// </summary>
        [StructLayout(LayoutKind.Sequential)]
        private class NetResource
        {
            public int Scope;
            public int ResourceType;
            public int DisplayType;
            public int Usage;
            public string LocalName;
            public string RemoteName;
            public string Comment;
            public string Provider;
        }

        [DllImport("mpr.dll")]
        private static extern int WNetAddConnection2(NetResource netResource, string password, string username, int flags);

        [DllImport("mpr.dll")]
        private static extern int WNetCancelConnection2(string name, int flags, bool force);
    }
}
