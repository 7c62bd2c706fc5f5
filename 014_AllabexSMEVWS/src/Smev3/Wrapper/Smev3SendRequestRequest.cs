using System;
using System.Collections.Generic;
using System.Security.Cryptography.X509Certificates;
using System.Xml;
using System.Xml.Serialization;

using Allabex.Core.Serialization.Json;
using Allabex.SMEV.WS.Smev3.Proxy;
using Allabex.SMEV.WS.Smev3.Utils;

using OriginalSignerInfo = System.Security.Cryptography.Pkcs.SignerInfo;
using OriginalSignedCms = System.Security.Cryptography.Pkcs.SignedCms;

#pragma warning disable CS1591
namespace Allabex.SMEV.WS.Smev3.Wrapper
{
    /// <summary>
    /// Определяет SOAP-запрос метода SendRequest.
    /// </summary>
    /// <remarks>
    /// SMEV 4.1.2.1.1
    /// </remarks>
    [Serializable]
    [JsonSerializable]
    public class Smev3SendRequestRequest : ISmev3SendAttachments, ISmev3SigningDisabled, ISmev3NodeIdInHeader
    {
        /// <summary>
        /// Определяет сертификат.
        /// </summary>
        public X509Certificate2 Certificate { get; set; }

        /// <summary>
        /// Определяет уникальный идентификатор сообщения.
        /// </summary>
        /// <remarks>
        /// SMEV 4.1.2.1.1.2
        /// </remarks>
        public Guid MessageId { get; set; }

        /// <summary>
        /// Определяет идентификатор сообщения, к которому привязывается данное.
        /// </summary>
        /// <remarks>
        /// SMEV 4.1.2.1.1.3
        /// </remarks>
        public Guid? ReferenceMessageId { get; set; }

        /// <summary>
        /// Определяет код трансакции
        /// </summary>
        /// <remarks>
        /// SMEV 4.1.2.1.1.4
        /// </remarks>
        public string TransactionCode { get; set; }

        /// <summary>
        /// Определяет уникальный идентификатор узла категории «Узел потребителя межведомственных витрин данных» в Системе.
        /// </summary>
        /// <remarks>
        /// SMEV 4.1.2.1.1.5
        /// </remarks>
        public string NodeId { get; set; }

        /// <summary>
        /// Определяет срок жизни запроса.
        /// </summary>
        /// <remarks>
        /// SMEV 4.1.2.1.1.6
        /// </remarks>
        public DateTime? EOL { get; set; }

        /// <summary>
        /// Определяет тело сообщения.
        /// </summary>
        /// <remarks>
        /// SMEV 4.1.2.1.1.7
        /// </remarks>
        public XmlElement MessagePrimaryContent { get; set; }

        /// <summary>
        /// Определяет признак того, является ли сообщение тестовым.
        /// </summary>
        /// <remarks>
        /// SMEV 4.1.2.1.1.8
        /// </remarks>
        public bool IsTestMessage { get; set; }

        /// <summary>
        /// Определяет вложения.
        /// </summary>
        /// <remarks>
        /// SMEV 4.1.2.1.1.11
        /// </remarks>
        public List<Smev3SendAttachment> Attachments { get; set; }

        /// <summary>
        /// Определяет указывает можно ли отключить подписание.
        /// </summary>
        public bool SigningDisabled { get; set; }

        /// <summary>
        /// Определяет указывает можно размещать идентификатора узла СМЭВ в заголовках, а не непосредственно в XML.
        /// </summary>
        /// <value><c>true</c> if node identifier in header; otherwise, <c>false</c>.</value>
        public bool NodeIdInHeader { get; set; }

        /// <summary>
        /// Подготавливает вложения к отправке в СМЭВ 3. 
        /// </summary>
        public void PrepareAttachments() => this.PrepareAttachments(Certificate);
    }
}
