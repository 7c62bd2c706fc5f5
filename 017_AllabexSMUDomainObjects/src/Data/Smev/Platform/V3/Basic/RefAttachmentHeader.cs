/*
 * Describes one attachment reference: its uuid, hash, MIME type and optional PKCS#7 signature,
 * read from and written to a RefAttachmentHeader element in the SMEV 3 basic namespace.
 * RefAttachmentHeaderList creates one instance per element it finds, and its GetXml nests the
 * output of this GetXml under the list root.
 */
using System;
using System.Xml;
using JetBrains.Annotations;
using Allabex.SMU.Utils.Utils;

namespace Allabex.SMU.DomainObjects.Data.Smev.Platform.V3.Basic
{
    /// <summary>
    /// Ссылка на вложение
    /// </summary>
    [Serializable, UsedImplicitly(ImplicitUseTargetFlags.WithMembers)]
    public class RefAttachmentHeader : RefAttachmentHeaderBase
    {
        /// <summary>
        /// Идентификатор вложения
        /// </summary>
        public string UUID;

        /// <summary>
        /// ГОСТ Р 34.11-94
        /// </summary>
        public string Hash;

        /// <summary>
        /// MIME-тип вложения
        /// </summary>
        public string MimeType;

        /// <summary>
        /// PKCS#7-подпись. Подпись наносится только на вложения типа СМЭВ-сообщение.
        /// </summary>
        public string SignaturePKCS7;

        /// <summary>
        /// Конструктор по умолчанию
        /// </summary>
        public RefAttachmentHeader()
        {
        }

        /// <summary>
        /// Конструктор приведения из xml
        /// </summary>
        /// <param name="xmlElement"></param>
        /// <param name="version"></param>
        public RefAttachmentHeader(XmlElement xmlElement, string version)
        {
            // Set before the lookups, because they all take their namespace from Version.
            Version = version;

            // The element is named lower-case uuid in XML while the field is UUID. The reader and
            // the writer both use the lower-case name, so they stay in step.
            UUID = xmlElement.GetElementValue<string>("uuid", Namespaces.Smev3BasicNameSpace(Version));

            Hash = xmlElement.GetElementValue<string>("Hash", Namespaces.Smev3BasicNameSpace(Version));

            MimeType = xmlElement.GetElementValue<string>("MimeType", Namespaces.Smev3BasicNameSpace(Version));

            SignaturePKCS7 = xmlElement.GetElementValue<string>("SignaturePKCS7", Namespaces.Smev3BasicNameSpace(Version));
        }

        /// <summary>
        /// Получить xml
        /// </summary>
        /// <returns></returns>
        public override XmlDocument GetXml()
        {
            var xmlDocument = base.GetXml();

            // Each field is written only when it is not null, so an empty string still produces an
            // empty element. The children always come out in the order uuid, Hash, MimeType,
            // SignaturePKCS7.
            if (UUID != null)
            {
                XmlUtils.AddChildElement(xmlDocument.DocumentElement, string.Empty, "uuid", Namespaces.Smev3BasicNameSpace(Version), UUID);
            }

            if (Hash != null)
            {
                XmlUtils.AddChildElement(xmlDocument.DocumentElement, string.Empty, "Hash", Namespaces.Smev3BasicNameSpace(Version), Hash);
            }

            if (MimeType != null)
            {
                XmlUtils.AddChildElement(xmlDocument.DocumentElement, string.Empty, "MimeType", Namespaces.Smev3BasicNameSpace(Version), MimeType);
            }

            if (SignaturePKCS7 != null)
            {
                XmlUtils.AddChildElement(xmlDocument.DocumentElement, string.Empty, "SignaturePKCS7", Namespaces.Smev3BasicNameSpace(Version), SignaturePKCS7);
            }

            return xmlDocument;
        }
    }
}
