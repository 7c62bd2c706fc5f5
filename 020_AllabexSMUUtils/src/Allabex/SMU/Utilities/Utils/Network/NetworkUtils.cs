/*
 * Sets an IWebProxy's credentials. When credentials are off or the login is null or empty, it uses
 * the default network credentials. Otherwise it builds a NetworkCredential from the login and
 * password.
 */
using System;
using System.Net;
using Allabex.Core.Logging;

namespace Allabex.SMU.Utilities.Utils.Network
{
    public static class NetworkUtils
    {
        public static void AddWebProxyCredentials(this IWebProxy proxy, bool useCredentials, string login, string password)
        {
            if (useCredentials)
            {
                if(string.IsNullOrEmpty(login))
                {
                    proxy.Credentials = CredentialCache.DefaultNetworkCredentials;
                    return;
                }

                var logins = login.Split(new[] { '\\', '/' }, StringSplitOptions.RemoveEmptyEntries);
                proxy.Credentials = logins.Length == 2
                    ? new NetworkCredential(logins[1], password, logins[0])
                    : new NetworkCredential(login, password);

            } else
            {
                proxy.Credentials = CredentialCache.DefaultNetworkCredentials;
            }
        }
    }
}
