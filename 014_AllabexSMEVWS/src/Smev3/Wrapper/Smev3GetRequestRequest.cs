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
    /// Определяет SOAP-запрос метода GetRequest.
    /// </summary>
    /// <remarks>
    /// SMEV 4.1.2.1.1
    /// </remarks>
    public class Smev3GetRequestRequest : ISmev3GetBase, ISmev3SigningDisabled, ISmev3NodeIdInHeader
    {
        /// <summary>
        /// Определяет сертификат.
        /// </summary>
        public X509Certificate2 Certificate
        {
            // Only a getter, so the certificate is fixed by the constructor and never replaced
            // afterwards.
            get;
        }

        /// <summary>
        /// Определяет дату и время.
        /// </summary>
        /// <remarks>
        /// SMEV 4.1.2.1.1.2
        /// </remarks>
        public DateTime DateTime { get; }

        /// <summary>
        /// Определяет фильтр сообщений.
        /// </summary>
        /// <remarks>
        /// SMEV 4.1.2.1.1.11.2
        /// </remarks>
        public MessageFilter MessageFilter { get; }

        /// <summary>
        /// Определяет указывает можно ли отключить подписание.
        /// </summary>
        public bool SigningDisabled { get; set; }

        /// <summary>
        /// Определяет указывает можно размещать идентификатора узла СМЭВ в заголовках, а не непосредственно в MessageFilter.
        /// </summary>
        /// <value><c>true</c> if node identifier in header; otherwise, <c>false</c>.</value>
        public bool NodeIdInHeader { get; set; }

        /// <summary>
        /// Определяет уникальный идентификатор узла категории «Узел потребителя межведомственных витрин данных» в Системе.
        /// </summary>
        /// <remarks>
        /// SMEV 4.1.2.1.1.11.2.1
        /// </remarks>
        public string NodeId
        {
            // With the two-argument constructor MessageFilter stays null, so reading or writing
            // NodeId then throws NullReferenceException.
            get => MessageFilter.NodeID;
            set => MessageFilter.NodeID = value;
        }

        /// <summary>
        /// Инициализация нового экземпляра класса.
        /// </summary>
        /// <param name="certificate">Сертификат.</param>
        /// <param name="dateTime">Дата и время.</param>
        public Smev3GetRequestRequest(X509Certificate2 certificate, DateTime dateTime)
        {
            // This constructor leaves MessageFilter null; use the three-argument one when NodeId
            // is needed.
            Certificate = certificate;
            DateTime = dateTime;
        }

        /// <summary>
        /// Инициализация нового экземпляра класса.
        /// </summary>
        /// <param name="certificate">Сертификат.</param>
        /// <param name="dateTime">Дата и время.</param>
        /// <param name="messageFilter">Фильтр сообщений.</param>
        public Smev3GetRequestRequest(X509Certificate2 certificate, DateTime dateTime, MessageFilter messageFilter)
        {
            // A null filter is rejected here because NodeId reads and writes through it without
            // any null check.
            if (messageFilter is null)
                throw new ArgumentNullException(nameof(messageFilter));

            // The certificate and date are stored unchecked; only the filter is required to be
            // non-null.
            Certificate = certificate;
            DateTime = dateTime;
            MessageFilter = messageFilter;
        }
    }
}
