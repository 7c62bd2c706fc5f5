/*
 * Collects every attachment reference of a message. The xml constructor finds all
 * RefAttachmentHeader elements and turns each into a RefAttachmentHeader, and GetXml writes them
 * back in list order under one RefAttachmentHeaderList root.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml;
using JetBrains.Annotations;
using Allabex.SMU.Utils.Utils;

namespace Allabex.SMU.DomainObjects.Data.Smev.Platform.V3.Basic
{
    /// <summary>
    /// Ссылка на вложение
    /// </summary>
    [Serializable, UsedImplicitly(ImplicitUseTargetFlags.WithMembers)]
    public class RefAttachmentHeaderList : RefAttachmentHeaderListBase
    {
        /// <summary>
        /// Описание одного или нескольких вложений
        /// </summary>
        public List<RefAttachmentHeader> RefAttachmentHeaders;

        /// <summary>
        /// Конструктор по умолчанию
        /// </summary>
        public RefAttachmentHeaderList()
        {
        }

        /// <summary>
        /// Конструктор приведения из xml
        /// </summary>
        /// <param name="xmlDocument"></param>
        /// <param name="version"></param>
        public RefAttachmentHeaderList(XmlDocument xmlDocument, string version)
        {
            Version = version;

            // GetElementsByTagName searches the whole document at any depth, in document order.
            // With no matches, the list stays empty rather than null.
            var xmlNodes = xmlDocument.GetElementsByTagName("RefAttachmentHeader", Namespaces.Smev3BasicNameSpace(version));
            RefAttachmentHeaders = new List<RefAttachmentHeader>();

            foreach (XmlElement xmlElement in xmlNodes)
            {
                RefAttachmentHeaders.Add(new RefAttachmentHeader(xmlElement, version));
            }
        }

        /// <summary>
        /// Получить xml
        /// </summary>
        /// <returns></returns>
        public override XmlDocument GetXml()
        {
            var xmlDocument = base.GetXml();

            // RefAttachmentHeaders must be assigned before this call, because the default
            // constructor leaves it null. Each entry builds its own document, and that document's
            // root element is then attached here.
            foreach (var xmlDocument1 in RefAttachmentHeaders.Select(refAttachmentHeader => refAttachmentHeader.GetXml()))
            {
                XmlUtils.AddChildElement(xmlDocument.DocumentElement, xmlDocument1.DocumentElement);
            }

            return xmlDocument;
        }
    }
}
