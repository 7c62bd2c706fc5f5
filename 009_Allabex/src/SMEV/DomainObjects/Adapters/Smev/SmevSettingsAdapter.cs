/*
 * Reads and writes SMEV settings through the base adapter's value accessors. Each value is keyed
 * by the NASTR_SMEV object code, a property code and a scope of either the current user or all
 * users. Certificate serial numbers are reduced to letters and digits on every read, so callers
 * always get one form. Methods taking CommandArguments open their own database client and dispose
 * it before returning, while methods taking a KsDbClientAsync use the caller's client and leave
 * its lifetime to the caller. SMEV 3 connection settings come from parallel test and production
 * property codes chosen by mode.
 */
using Allabex.Core.DomainObjects.Abstract.Adapters;
using Allabex.Core.Data;
using Allabex.Core.DomainObjects.Adapters;
using Allabex.Core.DomainObjects.DataHelpers;
using Allabex.SMEV.DomainObjects.Adapters.Commands;
using Allabex.SMEV.DomainObjects.Constants;
using Allabex.SMEV.DomainObjects.Data;
using Allabex.SMEV.DomainObjects.Smev3;
using Allabex.SMEV.DomainObjects.Tools;
using Allabex.SMEV.Utils.Exceptions;
using Allabex.SMEV.Utils.Extensions;
using System.Security.Cryptography.X509Certificates;
using System.Text.RegularExpressions;

namespace Allabex.SMEV.DomainObjects.Adapters.Smev
{
    /// <summary>
    /// How a personal certificate is chosen. It is read as an integer setting and cast directly, so
    /// a stored number outside 0 to 3 yields an unnamed enum value.
    /// </summary>
    public enum PersCertSelType
    {
        None = 0, 
        AlwaysAsk = 1,
        RememberSelected = 2,
        EdsLevel = 3
    }

    public class SmevSettingsAdapter : DbCommandAdapter
    {
        private readonly KsDbClientFactory m_ksDbClientFactory;

        public SmevSettingsAdapter(IAdapterContext context, HtmlReportAdapter htmlReportAdapter, SettingsAdapter settingsAdapter, ObjSettingsAdapter objSettingsAdapter, 
            BaseDataAdapter baseDataAdapter, KsDbClientFactory ksDbClientFactory) :
            base(context, htmlReportAdapter, settingsAdapter, objSettingsAdapter, baseDataAdapter, ksDbClientFactory)
        {
            m_ksDbClientFactory = ksDbClientFactory;
        }

        /// <summary>
        /// Reads the information system certificate's serial number and looks it up in the given
        /// store. Throws CertNotFound when the lookup returns null and NoValidPeriod when the
        /// certificate is outside its validity window.
        /// </summary>
        public async Task<X509Certificate2> GetCertificateAsync(KsDbClientAsync client, StoreLocation storeLocation)
        {
            // NASTR_INFO_SYS_CERTIFICATE
            var certificateSN = await GetInfoSysCertSNAsync(client).ConfigureAwait(false);

            var certificate = CertificateTools.GetCertificate(certificateSN, storeLocation);
            if (certificate is null)
            {
                throw new CertificateException(CertificateError.CertNotFound, certificateSN);
            }
            // NotBefore and NotAfter are local times, so the check uses DateTime.Now. A
            // certificate is accepted at exactly its boundary instants.
            var now = DateTime.Now;
            if (now < certificate.NotBefore || now > certificate.NotAfter)
            {
                throw new CertificateException(CertificateError.NoValidPeriod, certificateSN, certificate);
            }
            return certificate;
        }

        /// <summary>
        /// Wraps the private overload in a client of its own, which is disposed once the serial
        /// number is read.
        /// </summary>
        public async Task<ObjectResult<string>> GetInfoSysCertSNAsync(CommandArguments arguments, CancellationToken cancellationToken)
        {
            using var client = await m_ksDbClientFactory.GetDbClientAsync(arguments, cancellationToken).ConfigureAwait(false);
            var result = await GetInfoSysCertSNAsync(client).ConfigureAwait(false);
            return result;
        }
        /// <summary>
        /// Reads the common-to-all serial number and normalizes it. Both the certificate lookup and
        /// the public overload use this, so they see the same form.
        /// </summary>
        private async Task<string> GetInfoSysCertSNAsync(KsDbClientAsync client)
        {
            var certificateSN = await GetValueAsync(client, ObjCodeID.NASTR_SMEV, ObjPropID.NASTR_INFO_SYS_CERTIFICATE, SettingsUser.COMMON_TO_ALL).ConfigureAwait(false);
            certificateSN = NormalizeCertificateSN(certificateSN);
            return certificateSN;
        }

        /// <summary>
        /// Removes every character that is not an ASCII letter or digit and keeps case, so "0a
        /// 1B:ff-2c" becomes "0a1Bff2c". Null and empty inputs are returned unchanged.
        /// </summary>
        private static string NormalizeCertificateSN(string certificateSN)
        {
            if (string.IsNullOrEmpty(certificateSN)) return certificateSN;

            var regex = new Regex("[^a-zA-Z0-9]");
            certificateSN = regex.Replace(certificateSN, string.Empty);
            return certificateSN;
        }

        /// <summary>
        /// Per-user serial number of the personal certificate, normalized the same way as the
        /// system one.
        /// </summary>
        public async Task<ObjectResult<string>> GetPersCertSNAsync(CommandArguments arguments, CancellationToken cancellationToken)
        {
            using var client = await m_ksDbClientFactory.GetDbClientAsync(arguments, cancellationToken).ConfigureAwait(false);
            var certificateSN = await GetValueAsync(client, ObjCodeID.NASTR_SMEV, ObjPropID.NASTR_PERS_CERT, SettingsUser.CURRENT_USER).ConfigureAwait(false);
            certificateSN = NormalizeCertificateSN(certificateSN);

            return certificateSN;
        }

        /// <summary>
        /// Stores persCertSN for the current user exactly as given. Normalization happens only on
        /// reading, so a value saved with separators keeps them but is read back without them.
        /// </summary>
        public async Task<EmptyResult> SetPersCertSNAsync(CommandArguments arguments, string persCertSN, CancellationToken cancellationToken)
        {
            using var client = await m_ksDbClientFactory.GetDbClientAsync(arguments, cancellationToken).ConfigureAwait(false);
            await SetValueAsync(client, ObjCodeID.NASTR_SMEV, ObjPropID.NASTR_PERS_CERT, persCertSN, SettingsUser.CURRENT_USER).ConfigureAwait(false);
            return EmptyResult.Result;
        }

        public async Task<ObjectResult<PersCertSelType>> GetPersCertSelTypeAsync(CommandArguments arguments, CancellationToken cancellationToken)
        {
            using var client = await m_ksDbClientFactory.GetDbClientAsync(arguments, cancellationToken).ConfigureAwait(false);
            var value = await GetCaseValueAsync(client, ObjCodeID.NASTR_SMEV, ObjPropID.NASTR_PERS_CERT_SEL_TYPE, SettingsUser.CURRENT_USER).ConfigureAwait(false);
            return (PersCertSelType)value;
        }

        /// <summary>
        /// Unlike the personal serial number, this flag is common to all users.
        /// </summary>
        public async Task<ObjectResult<bool>> GetPersCertUseISWebAsync(CommandArguments arguments, CancellationToken cancellationToken)
        {
            using var client = await m_ksDbClientFactory.GetDbClientAsync(arguments, cancellationToken).ConfigureAwait(false);
            var persCertUseISWeb = await GetBoolValueAsync(client, ObjCodeID.NASTR_SMEV, ObjPropID.NASTR_PERS_CERT_USE_IS_WEB, SettingsUser.COMMON_TO_ALL).ConfigureAwait(false);
            return persCertUseISWeb;
        }

        /// <summary>
        /// Takes the key id from the database function dbo.getUserKeyId called with 0, not from
        /// stored settings. The result is converted to a string and then normalized.
        /// </summary>
        public async Task<ObjectResult<string>> GetUserKeyIdAsync(CommandArguments arguments, CancellationToken cancellationToken)
        {
            using var client = await m_ksDbClientFactory.GetDbClientAsync(arguments, cancellationToken).ConfigureAwait(false);
            var certIdObj = await client.ExecuteScalarTextAsync("select dbo.getUserKeyId(0);").ConfigureAwait(false);
            var certId = NormalizeCertificateSN(certIdObj.To<string>());
            return certId;
        }

        /// <summary>
        /// Rejects a null mode with a plain Exception before any read. Otherwise it loads the full
        /// connection settings for the mode and returns only the service address.
        /// </summary>
        public async Task<string> GetSmev3ServiceUri(KsDbClientAsync client, Smev3Mode? mode)
        {
            if (mode is null)
            {
                throw new Exception("Не указан режим работы в СМЭВ 3");
            }
            var settings = await LoadSmev3ConnectionSettingsAsync(client, mode.Value);
            return settings.ServiceUri;
        }

        /// <summary>
        /// Fills settings with eight sequential reads on the caller's client: the service address,
        /// the file storage type, then the FTP triple and the S3 triple. TestEnv uses the TEST
        /// property codes. ProdEnv and ProdEnvTestMsg share the PROD codes, and so do the aliases
        /// Production, Prod and ProductionProxy. Development and any other value throw
        /// NotSupportedException. FTP and S3 are both loaded whatever storage type is stored.
        /// </summary>
        public async Task<Smev3ConnectionSettings> LoadSmev3ConnectionSettingsAsync(KsDbClientAsync client, Smev3Mode mode)
        {
            var settings = new Smev3ConnectionSettings();

            switch (mode)
            {
                case Smev3Mode.TestEnv:
                    settings.ServiceUri = await GetNastrSmevValueAsync(client, ObjPropID.NASTR_SMEV3_TEST_SRV_ADR).ConfigureAwait(false);
                    settings.FileStorageType = await GetNastrSmevCaseValueAsync(client, ObjPropID.NASTR_SMEV3_TEST_FS_TYPE).ConfigureAwait(false);
                    settings.Ftp = await GetFSConnectionSettings(client, 
                        ObjPropID.NASTR_SMEV3_TEST_FTP_ADR, 
                        ObjPropID.NASTR_SMEV3_TEST_FTP_LOGIN, 
                        ObjPropID.NASTR_SMEV3_TEST_FTP_PASSWORD).ConfigureAwait(false);
                    settings.S3 = await GetFSConnectionSettings(client,
                        ObjPropID.NASTR_SMEV3_TEST_S3_ADR,
                        ObjPropID.NASTR_SMEV3_TEST_S3_LOGIN,
                        ObjPropID.NASTR_SMEV3_TEST_S3_PASSWORD).ConfigureAwait(false);
                    break;
                case Smev3Mode.ProdEnv:
                case Smev3Mode.ProdEnvTestMsg:
                    settings.ServiceUri = await GetNastrSmevValueAsync(client, ObjPropID.NASTR_SMEV3_PROD_SRV_ADR).ConfigureAwait(false);
                    settings.FileStorageType = await GetNastrSmevCaseValueAsync(client, ObjPropID.NASTR_SMEV3_PROD_FS_TYPE).ConfigureAwait(false);
                    settings.Ftp = await GetFSConnectionSettings(client,
                        ObjPropID.NASTR_SMEV3_PROD_FTP_ADR,
                        ObjPropID.NASTR_SMEV3_PROD_FTP_LOGIN,
                        ObjPropID.NASTR_SMEV3_PROD_FTP_PASSWORD).ConfigureAwait(false);
                    settings.S3 = await GetFSConnectionSettings(client,
                        ObjPropID.NASTR_SMEV3_PROD_S3_ADR,
                        ObjPropID.NASTR_SMEV3_PROD_S3_LOGIN,
                        ObjPropID.NASTR_SMEV3_PROD_S3_PASSWORD).ConfigureAwait(false);
                    break;
                default:
                    throw new NotSupportedException();
            }
            
            return settings;
        }

        /// <summary>
        /// Reads address, login and password, in that order and all in common scope, into one
        /// storage connection record.
        /// </summary>
        private async Task<Smev3FSConnectionSettings> GetFSConnectionSettings(KsDbClientAsync client, string propCodeUri, string propCodeLogin, string propCodePassword)
        { 
            var uri = await GetNastrSmevValueAsync(client, propCodeUri).ConfigureAwait(false);
            var login = await GetNastrSmevValueAsync(client, propCodeLogin).ConfigureAwait(false);
            var password = await GetNastrSmevValueAsync(client, propCodePassword).ConfigureAwait(false);

            return new Smev3FSConnectionSettings
            {
                Uri = uri,
                Login = login,
                Password = password
            };
        }

        /// <summary>
        /// Shorthand that fixes the NASTR_SMEV object code and common scope. The case variant below
        /// returns an integer for choice settings.
        /// </summary>
        private async Task<string> GetNastrSmevValueAsync(KsDbClientAsync client, string propCode)
        {
            return await GetValueAsync(client, ObjCodeID.NASTR_SMEV, propCode, SettingsUser.COMMON_TO_ALL).ConfigureAwait(false);
        }

        private async Task<int> GetNastrSmevCaseValueAsync(KsDbClientAsync client, string propCode)
        {
            return await GetCaseValueAsync(client, ObjCodeID.NASTR_SMEV, propCode, SettingsUser.COMMON_TO_ALL).ConfigureAwait(false);
        }
    }
}
