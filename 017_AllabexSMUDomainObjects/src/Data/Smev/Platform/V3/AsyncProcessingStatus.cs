/*
 * Represents an asynchronous processing status: the id of the original message, a status category,
 * optional details and an optional fault. The parsing constructor reads these from the namespace
 * returned by Smev3BasicNameSpace for the given version. GetXml writes them back as children of
 * the AsyncProcessingStatus root created by the base class. GetResponse turns the status into a
 * text reply and a result for the adapter.
 */
using System;
using System.Text;
using System.Xml;
using Allabex.SMU.DomainObjects.Data.Smev.Platform.V3.Basic;
using Allabex.SMU.Utils.Extensions;
using Allabex.SMU.Utils.Utils;

namespace Allabex.SMU.DomainObjects.Data.Smev.Platform.V3
{
    [Serializable]
    public class AsyncProcessingStatus : AsyncProcessingStatusBase
    {
        public Guid OriginalMessageId;
        public InteractionStatus StatusCategory;
        public string StatusDetails;
        public SmevFaultBase SmevFault;

        public AsyncProcessingStatus()
        { }

        public AsyncProcessingStatus(XmlDocument xmlDocument, string version)
        {
            Version = version;

            XmlNodeList originalMessageIdElement = xmlDocument.GetElementsByTagName("OriginalMessageId", Namespaces.Smev3BasicNameSpace(version));
            // The first OriginalMessageId element is used; the constructor relies on at least one
            // being present and on its text being a Guid.
            OriginalMessageId = new Guid(originalMessageIdElement[0].InnerText);

            // A missing or unknown StatusCategory does not throw: TryParse fails and leaves the
            // field at the enum's default value.
            Enum.TryParse(
                XmlUtils.GetElementValue<string>(xmlDocument, "StatusCategory", Namespaces.Smev3BasicNameSpace(version)),
                out StatusCategory);
            StatusDetails = XmlUtils.GetElementValue<string>(xmlDocument, "StatusDetails", Namespaces.Smev3BasicNameSpace(version));

            // This lookup only decides whether a fault exists; SmevFault then parses it from the
            // whole document.
            if (XmlUtils.GetElementByTagName(xmlDocument, "SmevFault", Namespaces.Smev3BasicNameSpace(version)) != null)
                SmevFault = new SmevFault(xmlDocument, version);
        }

        public override XmlDocument GetXml()
        {
            var xmlDoc = base.GetXml();
            var root = xmlDoc.DocumentElement;
            if (root != null)
            {
                // Optional children are written only when IsNullOrDBNullOrEmpty is false, so a
                // value that extension counts as empty produces no element.
                if (!OriginalMessageId.IsNullOrDBNullOrEmpty())
                    XmlUtils.AddChildElement(root, string.Empty, "OriginalMessageId", Namespaces.Smev3BasicNameSpace(Version), OriginalMessageId.ToString());

                // StatusCategory is written on every call, even if it was never set, using the
                // name from GetName.
                XmlUtils.AddChildElement(root, string.Empty, "StatusCategory", Namespaces.Smev3BasicNameSpace(Version), StatusCategory.GetName());

                if (!StatusDetails.IsNullOrDBNullOrEmpty())
                    XmlUtils.AddChildElement(root, string.Empty, "StatusDetails", Namespaces.Smev3BasicNameSpace(Version), StatusDetails);

                if (SmevFault != null)
                {
                    XmlElement smevFaultElement = SmevFault.GetXml().DocumentElement;
                    if (smevFaultElement != null)
                        XmlUtils.AddChildElement(root, smevFaultElement);
                }
            }

            return xmlDoc;
        }

        /// <summary>
        /// Always answers Reject. The text carries StatusDetails and, only when the fault is the
        /// concrete SmevFault type, its Description; other SmevFaultBase subclasses add nothing to
        /// the text.
        /// </summary>
        public override AdapterOperationResult GetResponse(out string response)
        {
            var res = new StringBuilder();
            res.AppendFormat("Статус: {0}", StatusDetails);
            var fault = SmevFault as SmevFault;
            if (fault != null)
                res.AppendFormat(" Ошибка СМЭВ: {0}", fault.Description);
            response = res.ToString();
            return AdapterOperationResult.Reject;
        }
    }

    [Serializable]
    public abstract class AsyncProcessingStatusBase
    {
        /// <summary>
        /// Version picks the namespace of the root; the children use the basic namespace for the
        /// same Version.
        /// </summary>
        public string Version;

        public virtual XmlDocument GetXml()
        {
            XmlDocument result = new XmlDocument();
            result.LoadXml(string.Format("<AsyncProcessingStatus xmlns=\"{0}\"></AsyncProcessingStatus>", Namespaces.Smev3NameSpace(Version)));
            return result;
        }

        public abstract AdapterOperationResult GetResponse(out string response);
    }
}
