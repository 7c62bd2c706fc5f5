using System;
using System.Collections.Generic;
using System.Security.Cryptography;
using System.Security.Cryptography.Pkcs;
using System.Xml;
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
    /// Определяет ответ метода GetRequest.
    /// </summary>
    /// <remarks>
    /// SMEV 4.1.2.1.2
    /// </remarks>
    public class Smev3GetRequestResponse
    {
        /// <summary>
        /// Определяет уникальный идентификатор сообщения.
        /// </summary>
        /// <remarks>
        /// SMEV 4.1.2.1.2.2
        /// </remarks>
        public Guid MessageId { get; set; }

        /// <summary>
        /// Определяет идентификатор сообщения, к которому привязано данное сообщение.
        /// </summary>
        /// <remarks>
        /// SMEV 4.1.2.1.2.3
        /// </remarks>
        public Guid ReferenceMessageId { get; set; }

        /// <summary>
        /// Определяет код трансакции.
        /// </summary>
        /// <remarks>
        /// SMEV 4.1.2.1.2.4
        /// </remarks>
        public string TransactionCode { get; set; }

        /// <summary>
        /// Определяет уникальный идентификатор узла категории «Узел потребителя межведомственных витрин данных» в Системе.
        /// </summary>
        /// <remarks>
        /// SMEV 4.1.2.1.2.5
        /// </remarks>
        public string NodeId { get; set; }

        /// <summary>
        /// Определяет срок жизни сообщения.
        /// </summary>
        /// <remarks>
        /// SMEV 4.1.2.1.2.6
        /// </remarks>
        public DateTime? EOL { get; set; }

        /// <summary>
        /// Определяет тело сообщения.
        /// </summary>
        /// <remarks>
        /// SMEV 4.1.2.1.2.7
        /// </remarks>
        public XmlElement MessagePrimaryContent { get; set; }

        /// <summary>
        /// Определяет признак того, является ли сообщение тестовым.
        /// </summary>
        /// <remarks>
        /// SMEV 4.1.2.1.2.8
        /// </remarks>
        public bool IsTestMessage { get; set; }

        /// <summary>
        /// Определяет адрес направления для ответного сообщения.
        /// </summary>
        /// <remarks>
        /// SMEV 4.1.2.1.2.9
        /// </remarks>
        public string ReplyTo { get; set; }

        /// <summary>
        /// Определяет приложения.
        /// </summary>
        /// <value>Приложения.</value>
        public List<Smev3ContentAttachment> Attachments { get; set; }

        /// <summary>
        /// Определяет вложения, расположенные в файловом хранилище.
        /// </summary>
        /// <value>Вложения, расположенные в файловом хранилище.</value>
        public List<Smev3FSAttachment> FSAttachments { get; set; }
    }
}
