/*
 * Adds SMEV 3 storage helpers to format handlers. One stores an info record against the current
 * processing link; the other serializes a response object and hands it to the transport to be
 * saved.
 */
using System.Text;
using System.Xml;
using Allabex.Core;
using Allabex.Core.Data;
using Allabex.Core.Data.Client;
using Allabex.Core.Interfaces;
using Allabex.SMU.DomainObjects.Smev3;
using Allabex.SMU.DomainObjects.Smev3.Global;
using Allabex.SMU.DomainObjects.Xml.Content.General;
using Allabex.SMU.DomainObjects.XmlFormatManager.XmlProcessing;
using Allabex.SMU.KED.XML.Smev3.epgu.service.info;
using Allabex.SMU.XML;
using Allabex.SMU.XML.Serialization;
using Allabex.SMU.XML.XML;

namespace Allabex.SMU.DomainObjects.XmlFormatManager.XmlFormat.Smev3Content
{
    public abstract class Smev3XmlFormat : XmlFormat
    {
        protected Smev3XmlFormat(XmlDocumentProcessing documentProcessing, IParentXmlFormat parentFormat, XmlElement element) 
            : base(documentProcessing, parentFormat, element)
        {
        }

        protected void Smev3InfoTypeSave(Smev3InfoType infoType)
        {
            //4.4.3.1.1. Сохранение значения сведений об ошибках
            var smev3Transport = new Smev3Transport(DocumentProcessing.ProcessingContext.СonnectionSettings);
            // The context's Link string must parse as int; int.Parse throws otherwise, and nothing
            // is saved.
            var context = new Smev3SaveInfoType(int.Parse(DocumentProcessing.ProcessingContext.Link), infoType);

            smev3Transport.InfoTypeSave(context);
        }

        protected static void OutputResponseSaveAndSend(ConnectionSettings connectionSettings, int linkIn, Xml xml)
        {
            // The encoding is UTF-8 without a byte order mark.
            var notifyBody = Serializer.SerializeToXmlString(xml, new UTF8Encoding(false));
            var transport = new Smev3Transport(connectionSettings);
            // Saves the body against linkIn through a transport built from the caller's settings,
            // not from the processing context.
            transport.OutputResponseSave(linkIn, notifyBody, true);
        }
    }
}
