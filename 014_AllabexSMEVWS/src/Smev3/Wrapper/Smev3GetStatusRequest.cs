using System;
using System.Security.Cryptography.X509Certificates;
using System.Xml.Serialization;

using Allabex.SMEV.WS.Smev3.Crypto;
using Allabex.SMEV.WS.Smev3.Proxy;
using Allabex.SMEV.WS.Smev3.Utils;

using OriginalSignerInfo = System.Security.Cryptography.Pkcs.SignerInfo;
using OriginalSignedCms = System.Security.Cryptography.Pkcs.SignedCms;

#pragma warning disable CS1591
namespace Allabex.SMEV.WS.Smev3.Wrapper
{
    /// <summary>
    /// Определяет SOAP-запрос метода GetStatus.
    /// </summary>
    /// <remarks>
    /// SMEV 4.1.2.1.5
    /// </remarks>
    public class Smev3GetStatusRequest : ISmev3SigningDisabled
    {
        /// <summary>
        /// Определяет сертификат.
        /// </summary>
        public X509Certificate2 Certificate
        {
            // Only a getter, so the certificate set by the constructor is fixed for the life of
            // the request.
            get;
        }

        /// <summary>
        /// Определяет дату и время.
        /// </summary>
        /// <remarks>
        /// SMEV 4.1.2.1.5.2
        /// </remarks>
        public DateTime DateTime { get; }

        /// <summary>
        /// Определяет указывает можно ли отключить подписание.
        /// </summary>
        public bool SigningDisabled { get; set; }

        /// <summary>
        /// Инициализация нового экземпляра класса.
        /// </summary>
        /// <param name="certificate">Сертификат.</param>
        /// <param name="dateTime">Дата и время.</param>
        public Smev3GetStatusRequest(X509Certificate2 certificate, DateTime dateTime)
        {
            // Neither argument is checked here; a null certificate is accepted and passed on as it
            // is.
            Certificate = certificate;
            DateTime = dateTime;
        }
    }
}
