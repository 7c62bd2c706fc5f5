/*
 * Proxy parameters of a connection. The two flags are stored here, while Login and Password read
 * and write the user name and password of the inherited Address, so changing one also changes the
 * other.
 */
using System;

namespace Allabex.WCF.Common
{
    /// <summary>
    /// The proxy server a connection goes through.
    /// </summary>
    [Serializable]
    public class ProxyConnectionParams : BaseConnectionParams
    {
        public ProxyConnectionParams()
        {
        }

        public ProxyConnectionParams(string address)
            : base(address)
        {
        }

        public bool UseDefaultWebProxy { get; set; }

        public bool BypassProxyOnLocal { get; set; }

        public string Login
        {
            get { return Address.UserName; }
            set { Address.UserName = value; }
        }

        public string Password
        {
            get { return Address.Password; }
            set { Address.Password = value; }
        }
    }
}
