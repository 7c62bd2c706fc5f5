/*
 * Checks an electronic signature by sending the caller's parameters to a remote upload service and
 * returning the service's string dictionary. The service address and the revocation-check flag are
 * both read from system settings through a connection that is given the platform authorization
 * account's credentials. When revocation checking is not enabled, a CheckRevocation=false
 * parameter is added before the call.
 */
using Allabex.Core.Collections;
using Allabex.Core.Configuration;
using Allabex.Core.Data;
using Allabex.Core.Exceptions;
using Allabex.Core.DomainObjects.Adapters;
using Allabex.DbClient;
using Allabex.DbClient.Configuration;
using Allabex.IdentityModel.Configuration;
using Allabex.Services.Common.SslPolicy;
using Allabex.Webservice.Client;
using Allabex.WCF.UploadService.Client;
using System.Collections.Generic;
using System.Threading.Tasks;
using Allabex.WebNext.Core;

namespace Allabex.WebNext.Crypto.WebSigner
{
    public class CheckDataSign
    {
        /// <summary>
        /// Initial buffer size passed to the upload service client.
        /// </summary>
        private const int INIT_BUFFER_SIZE = 65536;
        
        /// <summary>
        /// Throws a SoftException before any service call when the address setting is empty. The
        /// caller's checkParams dictionary is modified in place.
        /// </summary>
        public static async Task<Dictionary<string, string>> CheckDataSignAsync(SettingsAdapter settingsAdapter, IDomainProxy domainProxy, SqlClientSettings sqlClientSettings, Dictionary<string, string> checkParams, IServerCertificateValidator serverCertificateValidator)
        {
            string checkSignUrl = await GetCertPerformServiceUrlAsync(settingsAdapter, domainProxy, sqlClientSettings);
            if (string.IsNullOrEmpty(checkSignUrl))
                throw new SoftException("Не задана настройка адреса сервиса проверки ЭП. Сообщите администратору системы.");
            else
            {
                bool isOnRevocation = await CheckRevocationListAsync(settingsAdapter, domainProxy, sqlClientSettings);
                // Dictionary.Add throws if checkParams already holds a CheckRevocation key, so
                // callers must not set it themselves.
                if (!isOnRevocation)
                    checkParams.Add("CheckRevocation", "false");

                // The client is disposed once the awaited call completes, and the service result
                // is cast directly to a string dictionary.
                using (Allabex.WCF.UploadService.Client.UploadService service = new Allabex.WCF.UploadService.Client.UploadService(ServiceUtils.GetServiceConnectionParams(serverCertificateValidator, checkSignUrl), INIT_BUFFER_SIZE, false))
                    return (Dictionary<string, string>)await service.CheckDataSignAsync(checkParams);
            }
        }
        
        /// <summary>
        /// Reads the CHAR_VALUE property of the NASTR_SERVICE_EDS setting.
        /// </summary>
        private static async Task<string> GetCertPerformServiceUrlAsync(SettingsAdapter adapter, IDomainProxy domainProxy, SqlClientSettings sqlClientSettings) =>
            await UsersSettings.GetObjPropValueAsync(
                adapter,
                domainProxy,
                new CommandArguments(GetOfflineConnection(sqlClientSettings), null, LicensingMode.NotExceedUserCount) { Arguments = new object[] { null, true } },
                "NASTR_SERVICE_EDS",
                "CHAR_VALUE");

        /// <summary>
        /// Sets the credentials on the ConnectionSettings object taken from sqlClientSettings and
        /// returns that same object.
        /// </summary>
        private static ConnectionSettings GetOfflineConnection(SqlClientSettings sqlClientSettings)
        {
            var connection = sqlClientSettings.ConnectionSettings;
            connection.UserName = CustomSettings<SystemSettings, PlatformConfigSection>.Config.AuthorizationAccountLogin;
            connection.Password = CustomSettings<SystemSettings, PlatformConfigSection>.Config.AuthorizationAccountPassword;
            return connection;
        }

        /// <summary>
        /// Returns false when the CASE_VALUE setting is empty.
        /// </summary>
        private static async Task<bool> CheckRevocationListAsync(SettingsAdapter adapter, IDomainProxy domainProxy, SqlClientSettings sqlClientSettings)
        {
            CommandArguments args = new CommandArguments(GetOfflineConnection(sqlClientSettings), null, LicensingMode.NotExceedUserCount) { Arguments = new object[] { null, true } };
            var value = await UsersSettings.GetObjPropValueAsync(adapter, domainProxy, args, "NASTR_EDS_CHK_REVOCATION_LIST", "CASE_VALUE");
            if (string.IsNullOrEmpty(value))
            {
                return false;
            }
            CaseList list = CaseList.GetValuesList(value, out string values);
            // Only the case at index 1 turns revocation checking on, and any other index leaves it
            // off.
            return list.Index == 1;
        }
    }
}
