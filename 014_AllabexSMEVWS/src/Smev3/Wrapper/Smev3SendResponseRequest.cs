using System;
using System.Collections.Generic;
using System.Security.Cryptography.X509Certificates;
using System.Xml;
using System.Xml.Serialization;

using Allabex.SMEV.WS.Smev3.Proxy;
using Allabex.SMEV.WS.Smev3.Utils;

#pragma warning disable CS1591
namespace Allabex.SMEV.WS.Smev3.Wrapper
{
    /// <summary>
    /// Определяет SOAP-запрос метода SendResponse.
    /// </summary>
    /// <remarks>
    /// SMEV 4.1.2.1.3
    /// </remarks>
    public class Smev3SendResponseRequest : ISmev3SendAttachments, ISmev3SigningDisabled
    {
        /// <summary>
        /// Определяет сертификат.
        /// </summary>
        public X509Certificate2 Certificate { get; set; }

        /// <summary>
        /// Определяет адрес узла-получателя.
        /// </summary>
        /// <remarks>
        /// SMEV 4.1.2.1.3.3
        /// </remarks>
        public string To { get; set; }

        /// <summary>
        /// Определяет уникальный идентификатор сообщения.
        /// </summary>
        /// <remarks>
        /// SMEV 4.1.2.1.3.4
        /// </remarks>
        public Guid MessageId { get; set; }

        /// <summary>
        /// Определяет тип ответного сообщения.
        /// </summary>
        /// <remarks>
        /// SMEV 4.1.2.1.3.5
        /// </remarks>
        public Smev3ResponseType ResponseType { get; set; }

        /// <summary>
        /// Определяет тело сообщения.
        /// </summary>
        /// <remarks>
        /// SMEV 4.1.2.1.3.6
        /// </remarks>
        public XmlElement MessagePrimaryContent { get; set; }

        /// <summary>
        /// Определяет код ошибки.
        /// </summary>
        /// <remarks>
        /// SMEV 4.1.2.1.3.7
        /// </remarks>
        public string RejectCode { get; set; }

        /// <summary>
        /// Определяет описание ошибки.
        /// </summary>
        /// <remarks>
        /// SMEV 4.1.2.1.3.8
        /// </remarks>
        public string RejectDescription { get; set; }

        /// <summary>
        /// Определяет код прохождения сообщения.
        /// </summary>
        /// <remarks>
        /// SMEV 4.1.2.1.3.9
        /// </remarks>
        public int? StatusCode { get; set; }

        /// <summary>
        /// Определяет описание прохождения сообщения.
        /// </summary>
        /// <remarks>
        /// SMEV 4.1.2.1.3.10
        /// </remarks>
        public string StatusDescription { get; set; }

        /// <summary>
        /// Определяет параметры при транспортной ошибке.
        /// </summary>
        /// <remarks>
        /// SMEV 4.1.2.1.3.11
        /// </remarks>
        public Dictionary<string, string> StatusParameter { get; set; }

        /// <summary>
        /// Определяет вложения.
        /// </summary>
        /// <remarks>
        /// SMEV 4.1.2.1.3.12
        /// </remarks>
        public List<Smev3SendAttachment> Attachments { get; set; }

        /// <summary>
        /// Определяет указывает можно ли отключить подписание.
        /// </summary>
        public bool SigningDisabled { get; set; }

        /// <summary>
        /// Подготавливает вложения к отправке в СМЭВ 3. 
        /// </summary>
        public void PrepareAttachments() => this.PrepareAttachments(Certificate);
    }
}
