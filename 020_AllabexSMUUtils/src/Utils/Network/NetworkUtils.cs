/*
 * Sets credentials on a web proxy and extends IWebProxy for that purpose. When credentials are
 * turned off or no login is given, it falls back to the process's default network credentials.
 */
using System;
using System.Net;

namespace Allabex.SMU.Utils.Utils.Network {
    public static class NetworkUtils {

        public static void AddWebProxyCredentials(this IWebProxy proxy, bool useCredentials, string login, string password) {
            if (useCredentials) {
                if (string.IsNullOrEmpty(login)) {
                    proxy.Credentials = CredentialCache.DefaultNetworkCredentials;
                    return;
                }
                var parts = login.Split(new char[] { '\\', '/' }, StringSplitOptions.RemoveEmptyEntries);
                proxy.Credentials = parts.Length == 2 ?
                    new NetworkCredential(parts[1], password, parts[0]) :
                    new NetworkCredential(login, password);
            } else {
                proxy.Credentials = CredentialCache.DefaultNetworkCredentials;
            }
        }
    }
}
