/*
 * Wraps calls to a remote administration web service. GetInstance builds a client from the
 * application settings: the address, the timeout, an optional proxy and an optional client
 * certificate. Each public wrapper creates a fresh client, forwards its arguments, and logs any
 * WebException or SoapException before rethrowing it. Because a new client is built on every call,
 * changed settings take effect on the next request.
 */
using System;
using System.Data;
using System.Diagnostics;
using System.Net;
using Allabex.Core.Logging;
using Allabex.Core.Security;
using Allabex.Core.ServiceHelper.localhost;
using Allabex.SQLAdmin.Configuration;

namespace Allabex.SQLAdmin.Connection
{
    internal class ServiceHelperPA
    {
        #region Общие функции

        [DebuggerStepThrough]
        public static Service GetInstance()
        {
            // The timeout setting is multiplied by 1000, so a setting of 30 becomes 30000.
            var service = new Service {Url = SQLAdminSettings.App.AppService, Timeout = SQLAdminSettings.App.WebserviceTimeout*1000};

            if (SQLAdminSettings.App.UseProxy)
            {
                // The false argument keeps local addresses going through the proxy rather than
                // bypassing it.
                service.Proxy = new WebProxy(SQLAdminSettings.App.ProxyServer, false);
                // Proxy credentials are set only when proxy authentication is enabled; NTLM mode
                // uses the current user's default network credentials, and otherwise the
                // configured user name and password are used.
                if (SQLAdminSettings.App.ProxyUseAuth)
                    if (SQLAdminSettings.App.ProxyUseNTLM)
                        service.Proxy.Credentials = CredentialCache.DefaultNetworkCredentials;
                    else
                        service.Proxy.Credentials = new NetworkCredential(SQLAdminSettings.App.ProxyUser,
                                                                          SQLAdminSettings.App.ProxyPass);
            }

            if (!String.IsNullOrEmpty(SQLAdminSettings.App.Certificate))
            {
                var cert = CryptoHelper.GetCertificate(new CryptoSettings(0, SQLAdminSettings.App.Certificate));
                // When the certificate is not found, the error is logged and the client is still
                // returned, without a client certificate or default credentials.
                if (cert != null)
                {
                    service.Credentials = CredentialCache.DefaultCredentials;
                    service.ClientCertificates.Add(cert);
                }
                else
                    Loggers.Main.ErrorFormat("Не найден сертификат [{0}]", SQLAdminSettings.App.Certificate);
            }

            return service;
        }


        #endregion

        #region Webservice functions

        public static void Authorize(string connectionString)
        {
            try
            {
                GetInstance().Authorize(connectionString);
            }
            catch (WebException e)
            {
                Loggers.Main.Error("Ошибка при авторизации", e);
                // A bare throw rethrows the original exception with its stack trace, so callers
                // still see the failure; exceptions of any other type pass through unlogged.
                throw;
            }
            catch (System.Web.Services.Protocols.SoapException SoapEx)
            {
                Loggers.Main.Error("Ошибка при авторизации", SoapEx);
                throw;
            }
        }

        public static QueryResults ExecuteQuery(string ConnectionString, string DbName, string Query)
        {
            try
            {
                return GetInstance().ExecuteQuery(ConnectionString, DbName, Query);
            }
            catch (WebException e)
            {
                Loggers.Main.Error("Ошибка при выполнении запроса", e);
                throw;
            }
            catch (System.Web.Services.Protocols.SoapException SoapEx)
            {
                Loggers.Main.Error("Ошибка при выполнении запроса", SoapEx);
                throw;
            }
        }

        public static DataTable GetAvailableMSSQLServers()
        {
            try
            {
                // Only the first table of the returned DataSet is handed back, and a null DataSet
                // yields null.
                DataSet ds = GetInstance().GetAvailableMSSQLServers();

                if (ds == null)
                    return null;
                return ds.Tables[0];
            }
            catch (WebException e)
            {
                Loggers.Main.Error("Ошибка при выполнении запроса", e);
                throw;
            }
            catch (System.Web.Services.Protocols.SoapException SoapEx)
            {
                Loggers.Main.Error("Ошибка при выполнении запроса", SoapEx);
                throw;
            }
        }

        #endregion
    }
}
