/*
 * Sends checkParams to a remote signature-check service and returns the result dictionary it gives
 * back. Two settings are read first through a connection that uses the system authorization
 * account: the service address from "NASTR_SERVICE_EDS" and a revocation-list flag from
 * "NASTR_EDS_CHK_REVOCATION_LIST". When the address is empty the call stops with a SoftException.
 * When the flag is not enabled, "CheckRevocation" is set to "false" in the parameters before the
 * service is called.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Allabex.Core.Collections;
using Allabex.Core.Configuration;
using Allabex.Core.Data;
using Allabex.Core.DomainObjects.Adapters;
using Allabex.Core.Exceptions;
using Allabex.DbClient;
using Allabex.DbClient.Configuration;
using Allabex.Services.Common.SslPolicy;
using Allabex.Webservice.Client;
using Allabex.WCF.UploadService.Client;

namespace Allabex.WebNext.Core.Models.WebSigner
{
    public class CheckDataSign
    {
        private const int INIT_BUFFER_SIZE = 1024 * 64;

        public static async Task<Dictionary<string, string>> CheckDataSignAsync(SettingsAdapter settingsAdapter, SqlClientSettings sqlClientSettings, Dictionary<string, string> checkParams, IServerCertificateValidator serverCertificateValidator)
        {
            string checkSignUrl = await GetCertPerformServiceUrlAsync(settingsAdapter, sqlClientSettings);
            if (string.IsNullOrEmpty(checkSignUrl))
            {
                throw new SoftException("Не задана настройка адреса сервиса проверки ЭП. Сообщите администратору системы.");
            }
            // The caller's dictionary is modified here, and Dictionary.Add throws if it already
            // holds a "CheckRevocation" key.
            if (!await CheckRevocationListAsync(settingsAdapter, sqlClientSettings))
            {
                checkParams.Add("CheckRevocation", "false");
            }
            using UploadService service = new UploadService(ServiceUtils.GetServiceConnectionParams(serverCertificateValidator, checkSignUrl), INIT_BUFFER_SIZE);
            return await service.CheckDataSignAsync(checkParams);
        }

        private static async Task<string> GetCertPerformServiceUrlAsync(SettingsAdapter adapter, SqlClientSettings sqlClientSettings)
        {
            CommandArguments commandArguments = new CommandArguments(GetOfflineConnection(sqlClientSettings), LicensingMode.Integrated)
            {
                Arguments = new object[] { null, true }
            };
            // Returns the CHAR_VALUE of "NASTR_SERVICE_EDS", which the caller checks for null or
            // empty.
            return await UsersSettings.GetObjPropValueAsync(adapter, commandArguments, "NASTR_SERVICE_EDS", "CHAR_VALUE");
        }

        private static ConnectionSettings GetOfflineConnection(SqlClientSettings sqlClientSettings)
        {
            ConnectionSettings connectionSettings = sqlClientSettings.ConnectionSettings;
            // Replaces the user name and password with the configured authorization account, so
            // the settings are read under that account rather than the current user.
            connectionSettings.UserName = SystemSettings.Config.AuthorizationAccountLogin;
            connectionSettings.Password = SystemSettings.Config.AuthorizationAccountPassword;
            return connectionSettings;
        }

        private static async Task<bool> CheckRevocationListAsync(SettingsAdapter adapter, SqlClientSettings sqlClientSettings)
        {
            CommandArguments commandArguments = new CommandArguments(GetOfflineConnection(sqlClientSettings), LicensingMode.Integrated)
            {
                Arguments = new object[] { null, true }
            };
            string objPropValueAsync = await UsersSettings.GetObjPropValueAsync(adapter, commandArguments, "NASTR_EDS_CHK_REVOCATION_LIST", "CASE_VALUE");
            // A missing or empty value yields false, so the revocation check is switched off.
            if (string.IsNullOrEmpty(objPropValueAsync))
            {
                return default;
            }
            // True only when the parsed case list's Index is 1; any other index turns the
            // revocation check off.
            return CaseList.GetValuesList(objPropValueAsync, out string _).Index == 1;
        }
    }
}
