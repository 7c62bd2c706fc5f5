/*
 * Models a request for incoming queue statistics: an optional node id, a timestamp with an Id
 * attribute, and an optional caller signature. NodeID uses the namespace from Smev3NameSpace,
 * while Timestamp uses the one from Smev3BasicNameSpace. Both the parsing constructor and GetXml
 * follow that split, so a parsed request writes back to the same qualified names.
 * SetSystemCertificate reaches only a signature that is already present.
 */
using System;
using System.Security.Cryptography.X509Certificates;
using System.Xml;

using Allabex.SMU.DomainObjects.Data.Smev.Platform.V3.Basic;
using Allabex.SMU.Utils.Extensions;
using Allabex.SMU.Utils.Utils;

namespace Allabex.SMU.DomainObjects.Data.Smev.Platform.V3
{
    [Serializable]
    public class GetIncomingQueueStatisticsRequest : GetIncomingQueueStatisticsRequestBase
    {
        public string NodeID;
        public DateTime Timestamp;
        public string Id;
        public Signature CallerInformationSystemSignature;

        public GetIncomingQueueStatisticsRequest()
        { }

        public GetIncomingQueueStatisticsRequest(XmlDocument xmlDocument, string version)
        {
            Version = version;
            NodeID = XmlUtils.GetElementValue<string>(xmlDocument, "NodeID", Namespaces.Smev3NameSpace(Version));

            var timestampElement = XmlUtils.GetElementByTagName(xmlDocument, "Timestamp", Namespaces.Smev3BasicNameSpace(version));
            if (timestampElement != null)
            {
                // The timestamp text is converted by the To<DateTime> extension, and Id is read
                // from an attribute on the same element.
                Timestamp = timestampElement.InnerText.To<DateTime>();
                Id = timestampElement.GetAttribute("Id");
            }

            var signatureElement = XmlUtils.GetElementByTagName(xmlDocument, "CallerInformationSystemSignature",
                Namespaces.Smev3NameSpace(version));
            if (signatureElement != null)
                CallerInformationSystemSignature = new Signature(signatureElement, version);
        }

        public override XmlDocument GetXml()
        {
            XmlDocument result = base.GetXml();

            if (!NodeID.IsNullOrDBNullOrEmpty())
                XmlUtils.AddChildElement(result.DocumentElement, string.Empty, "NodeID", Namespaces.Smev3NameSpace(Version), NodeID);

            // Timestamp is written with the sortable "s" pattern, which keeps whole seconds and
            // drops fractions and any offset, so a round trip can lose sub-second precision.
            if (!Timestamp.IsNullOrDBNullOrEmpty())
            {
                var xmlElement = XmlUtils.AddChildElement(result.DocumentElement, string.Empty, "Timestamp", Namespaces.Smev3BasicNameSpace(Version), Timestamp.ToString("s"));
                // The Id attribute is added only when Id is not null; an empty string still
                // produces an empty attribute.
                if (Id != null)
                    xmlElement.SetAttribute("Id", Id);
            }

            if (CallerInformationSystemSignature != null)
                CallerInformationSystemSignature.GetXml(result, result.DocumentElement);

            return result;
        }

        /// <summary>
        /// Without a signature the certificate is ignored.
        /// </summary>
        public override void SetSystemCertificate(X509Certificate2 certificate)
        {
            if (CallerInformationSystemSignature != null)
                CallerInformationSystemSignature.Certificate = certificate;
        }
    }

    [Serializable]
    public abstract class GetIncomingQueueStatisticsRequestBase
    {
        public string Version;
        public abstract void SetSystemCertificate(X509Certificate2 certificate);

        public virtual XmlDocument GetXml()
        {
            // This base alone among the builders here sets PreserveWhitespace, so whitespace nodes
            // are kept when the document is loaded and later saved.
            XmlDocument result = new XmlDocument
            {
                PreserveWhitespace = true
            };

            result.LoadXml(string.Format("<GetIncomingQueueStatisticsRequest xmlns=\"{0}\"></GetIncomingQueueStatisticsRequest>", Namespaces.Smev3NameSpace(Version)));
            return result;
        }
    }
}
