/*
 * Temporarily switches two process-wide networking settings and remembers their prior values so
 * they can be put back. SetSettings records an old value only for a flag that is true and returns
 * the instance holding those values. RestoreSettings, called on that same instance, writes back
 * exactly those values, so the two calls must be paired.
 */
using System.Net;
using Allabex.SMU.DomainObjects.Web.Utils;

namespace Allabex.SMU.DomainObjects.Web
{
    public class NetSysSettings
    {
        /// <summary>
        /// These are the prior values captured by SetSettings. The two flags below say which of
        /// them are valid to restore.
        /// </summary>
        bool _useUnsafeHeaderParsingValue;
        System.Net.Security.RemoteCertificateValidationCallback _serverCertificateValidationCallbackValue;
        bool _useUnsafeHeaderParsing;
        bool _ignoreCertificateErrors;

        /// <summary>
        /// Применяет изменения в системных переменных отвечающих за работу стандартных классов работы с веб-ресурсами.
        /// </summary>
        /// <param name="useUnsafeHeaderParsing">Позволяет парсить заголовки с избытком /n</param>
        /// <param name="ignoreCertificateErrors">Устанавливает проверку сертификатов по стандартным правилам платформы</param>
        public static NetSysSettings SetSettings(bool useUnsafeHeaderParsing, bool ignoreCertificateErrors)
        {
            var ss = new NetSysSettings() { _useUnsafeHeaderParsing = useUnsafeHeaderParsing, _ignoreCertificateErrors = ignoreCertificateErrors };

            if (useUnsafeHeaderParsing)
            {
                // The success result of the lookup is ignored. If the lookup fails, the out value
                // is false, and RestoreSettings will later write false.
                NetUtils.GetUnsafeHeaderParsing20(out ss._useUnsafeHeaderParsingValue);
                NetUtils.SetUnsafeHeaderParsing20(true);
            }

            if (ignoreCertificateErrors)
            {
                // The previous callback, which may be null, is kept so RestoreSettings can put it
                // back.
                ss._serverCertificateValidationCallbackValue = ServicePointManager.ServerCertificateValidationCallback;

                ServicePointManager.ServerCertificateValidationCallback = ValidateServerCertificate;
            }

            return ss;
        }

        /// <summary>
        /// Восстанавливает первоначальные настройки веб-ресурса.
        /// </summary>
        public void RestoreSettings()
        {
            if (_ignoreCertificateErrors)
            {
                ServicePointManager.ServerCertificateValidationCallback = _serverCertificateValidationCallbackValue;
            }

            if (_useUnsafeHeaderParsing)
            {
                NetUtils.SetUnsafeHeaderParsing20(_useUnsafeHeaderParsingValue);
            }
        }

        /// <summary>
        /// Accepts a certificate only when the platform reported no SslPolicyErrors. For example, a
        /// name mismatch yields RemoteCertificateNameMismatch, and the certificate is rejected.
        /// </summary>
        private static bool ValidateServerCertificate(object sender, System.Security.Cryptography.X509Certificates.X509Certificate certification, System.Security.Cryptography.X509Certificates.X509Chain chain, System.Net.Security.SslPolicyErrors sslPolicyErrors)
        {
            return sslPolicyErrors == System.Net.Security.SslPolicyErrors.None;
        }
    }
}
