using System;

namespace Allabex.WCF.Common
{
    /// <summary>
    /// Address of a service and how to reach it.
    /// </summary>
    [Serializable]
    public class ConnectionParams
    {
        public ConnectionParams()
        {
            Address = new UriBuilder();
        }

        public ConnectionParams(string url)
        {
            Address = new UriBuilder(url);
        }

        /// <summary>
        /// May carry a user name and password for the service.
        /// </summary>
        public UriBuilder Address { get; set; }

        /// <summary>
        /// Call timeout in seconds.
        /// </summary>
        public int Timeout { get; set; }

        public bool UseProxy { get; set; }

        public override string ToString()
        {
            return Address.Uri.ToString();
        }
    }
}
