using System;
using System.Collections.Generic;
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
    /// Определяет ответ метода GetResponse.
    /// </summary>
    /// <remarks>
    /// SMEV 4.1.2.1.4
    /// </remarks>
    public class Smev3GetResponseResponse
    {
        /// <summary>
        /// Определяет тип ответного сообщения.
        /// </summary>
        /// <remarks>
        /// SMEV 4.1.2.1.4.1
        /// </remarks>
        public Smev3ResponseType ResponseType { get; set; }

        /// <summary>
        /// Определяет уникальный идентификатор сообщения.
        /// </summary>
        /// <remarks>
        /// SMEV 4.1.2.1.2.2
        /// </remarks>
        public Guid MessageId { get; set; }

        /// <summary>
        /// Определяет уникальный идентификатор исходного запроса.
        /// </summary>
        /// <remarks>
        /// SMEV 4.1.2.1.4.2
        /// </remarks>
        public Guid OriginalMessageId { get; set; }

        /// <summary>
        /// Определяет код трансакции из исходного запроса.
        /// </summary>
        /// <remarks>
        /// SMEV 4.1.2.1.4.3
        /// </remarks>
        public string OriginalTransactionCode { get; set; }

        /// <summary>
        /// Определяет уникальный идентификатор сообщения, к которому привязан данный ответ.
        /// Одинаково для SendRequestResponse и SendResponseResponse.
        /// </summary>
        /// <remarks>
        /// SMEV 4.1.2.1.4.4
        /// </remarks>
        public Guid ReferenceMessageId { get; set; }

        /// <summary>
        /// Определяет тело сообщения.
        /// </summary>
        /// <remarks>
        /// SMEV 4.1.2.1.4.5
        /// </remarks>
        public XmlElement MessagePrimaryContent { get; set; }

        /// <summary>
        /// Определяет код ошибки.
        /// </summary>
        /// <remarks>
        /// SMEV 4.1.2.1.4.6
        /// </remarks>
        public string RejectionCode { get; set; }

        /// <summary>
        /// Определяет описание ошибки.
        /// </summary>
        /// <remarks>
        /// SMEV 4.1.2.1.4.7
        /// </remarks>
        public string RejectionDescription { get; set; }

        /// <summary>
        /// Определяет код прохождения сообщения.
        /// </summary>
        /// <remarks>
        /// SMEV 4.1.2.1.4.8
        /// </remarks>
        public int StatusCode { get; set; }

        /// <summary>
        /// Определяет описание прохождения сообщения.
        /// </summary>
        /// <remarks>
        /// SMEV 4.1.2.1.4.9
        /// </remarks>
        public string StatusDescription { get; set; }

        /// <summary>
        /// Определяет параметры при транспортной ошибке.
        /// </summary>
        /// <remarks>
        /// SMEV 4.1.2.1.4.10
        /// </remarks>
        public Dictionary<string, string> StatusParameter { get; set; }

        /// <summary>
        /// Определяет исходный идентификатор.
        /// </summary>
        /// <remarks>
        /// SMEV 4.1.2.1.4.11
        /// </remarks>
        public Guid ApsOriginalMessageId { get; set; }

        /// <summary>
        /// Определяет категорию статуса.
        /// </summary>
        /// <remarks>
        /// SMEV 4.1.2.1.4.12
        /// </remarks>
        public string ApsStatusCategory { get; set; }

        /// <summary>
        /// Определяет детали статуса.
        /// </summary>
        /// <remarks>
        /// SMEV 4.1.2.1.4.13
        /// </remarks>
        public string ApsStatusDetails { get; set; }

        /// <summary>
        /// Определяет код ошибки.
        /// </summary>
        /// <remarks>
        /// SMEV 4.1.2.1.4.14
        /// </remarks>
        public string ApsFaultCode { get; set; }

        /// <summary>
        /// Определяет описание ошибки.
        /// </summary>
        /// <remarks>
        /// SMEV 4.1.2.1.4.15
        /// </remarks>
        public string ApsFaultDescription { get; set; }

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
