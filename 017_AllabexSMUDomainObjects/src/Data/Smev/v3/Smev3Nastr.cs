/*
 * Loads the SMEV 3 connection settings from the NASTR_SMEV settings section, choosing the set of
 * keys by environment mode. These are the SOAP service address and the FTP address, login and
 * password. The class itself only holds the values; LoadNastr fills all four properties in one
 * pass and returns a new instance on each call.
 */
using System;
using JetBrains.Annotations;

namespace Allabex.SMU.DomainObjects.Data.Smev.v3
{
    /// <summary>
    /// Настройки СМЭВ-3
    /// </summary>
    [Serializable]
    public class Smev3Nastr
    {
        /// <summary>
        /// URL для SOAP-вызова
        /// </summary>
        public string ServiceAdr { get; set; }

        /// <summary>
        /// Интернет-адрес для запросов через FTP
        /// </summary> 
        public string FtpAdr { get; set; }

        /// <summary>
        /// Логин для запросов через FTP
        /// </summary> 
        public string FtpLogin { get; set; }

        /// <summary>
        /// Пароль для запросов через FTP
        /// </summary> 
        public string FtpPassword { get; set; }

        /// <summary>
        /// Загрузка значений настроек
        /// </summary>
        /// <param name="client"></param>
        /// <param name="mode"></param>
        /// <returns></returns>
        public static Smev3Nastr LoadNastr(KsDbClient client, Smev3Mode mode)
        {
            var nastr = new Smev3Nastr();
            switch (mode)
            {
                case Smev3Mode.TestEnv:
                    // Each value comes from client.GetValue with the NASTR_SMEV section and the
                    // SettingsUser.COMMON_TO_ALL argument. Only the key prefix differs between the
                    // test and production branches.
                    nastr.ServiceAdr = client.GetValue("NASTR_SMEV", "NASTR_SMEV3_TEST_SRV_ADR", SettingsUser.COMMON_TO_ALL);
                    nastr.FtpAdr = client.GetValue("NASTR_SMEV", "NASTR_SMEV3_TEST_FTP_ADR", SettingsUser.COMMON_TO_ALL);
                    nastr.FtpLogin = client.GetValue("NASTR_SMEV", "NASTR_SMEV3_TEST_FTP_LOGIN", SettingsUser.COMMON_TO_ALL);
                    nastr.FtpPassword = client.GetValue("NASTR_SMEV", "NASTR_SMEV3_TEST_FTP_PASSWORD", SettingsUser.COMMON_TO_ALL);
                    break;

                // ProdEnv, ProdEnvTestMsg and FtsSvod share the PROD keys. A test-message run in
                // production therefore uses the same addresses and credentials as ordinary
                // production traffic.
                case Smev3Mode.ProdEnv:
                case Smev3Mode.ProdEnvTestMsg:
                case Smev3Mode.FtsSvod:
                    nastr.ServiceAdr = client.GetValue("NASTR_SMEV", "NASTR_SMEV3_PROD_SRV_ADR", SettingsUser.COMMON_TO_ALL);
                    nastr.FtpAdr = client.GetValue("NASTR_SMEV", "NASTR_SMEV3_PROD_FTP_ADR", SettingsUser.COMMON_TO_ALL);
                    nastr.FtpLogin = client.GetValue("NASTR_SMEV", "NASTR_SMEV3_PROD_FTP_LOGIN", SettingsUser.COMMON_TO_ALL);
                    nastr.FtpPassword = client.GetValue("NASTR_SMEV", "NASTR_SMEV3_PROD_FTP_PASSWORD", SettingsUser.COMMON_TO_ALL);
                    break;

                // Any other mode throws NotSupportedException, so a mode added to Smev3Mode needs
                // a case here before LoadNastr can serve it.
                default:
                    throw new NotSupportedException();
            }

            return nastr;
        }
    }
}
