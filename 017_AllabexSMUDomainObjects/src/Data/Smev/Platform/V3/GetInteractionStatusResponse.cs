/*
 * Carries the status of an interaction and the time it last changed, both as attributes on the
 * GetInteractionStatusResponse root. Parsing reads the attributes from that element. GetXml writes
 * them back onto the root created by the base class.
 */
using System;
using System.Xml;

using Allabex.SMU.DomainObjects.Data.Smev.Platform.V3.Basic;
using Allabex.SMU.Utils.Extensions;
using Allabex.SMU.Utils.Utils;

namespace Allabex.SMU.DomainObjects.Data.Smev.Platform.V3
{
    [Serializable]
    public class GetInteractionStatusResponse : GetInteractionStatusResponseBase
    {
        public InteractionStatus Status;
        public DateTime StatusChangeTimestamp;

        public GetInteractionStatusResponse()
        { }

        public GetInteractionStatusResponse(XmlDocument xmlDocument, string version)
        {
            Version = version;

            XmlElement getInteractionStatusResponseElement = XmlUtils.GetElementByTagName(xmlDocument, "GetInteractionStatusResponse", Namespaces.Smev3NameSpace(version));
            // If the response element is not found, both fields keep their defaults and no error
            // is raised.
            if (getInteractionStatusResponseElement != null)
            {
                // An unrecognised or missing Status throws System.Exception. TryParse also accepts
                // numeric text, including numbers that match no named status.
                var parsed = Enum.TryParse(getInteractionStatusResponseElement.GetAttribute("Status"), out Status);
                if (!parsed)
                    throw new System.Exception("Не удалось распознать статус запроса");

                // The timestamp attribute is converted by the To<DateTime> extension.
                StatusChangeTimestamp = getInteractionStatusResponseElement.GetAttribute("StatusChangeTimestamp").To<DateTime>();
            }
        }

        public override XmlDocument GetXml()
        {
            XmlDocument result = base.GetXml();
            if (result.DocumentElement != null)
            {
                // Status is written by enum name and the timestamp with the sortable "s" pattern,
                // so fractional seconds and any offset are not kept.
                result.DocumentElement.SetAttribute("Status", Status.ToString());
                result.DocumentElement.SetAttribute("StatusChangeTimestamp", StatusChangeTimestamp.ToString("s"));
            }

            return result;
        }
    }

    [Serializable]
    public abstract class GetInteractionStatusResponseBase
    {
        public string Version;

        public virtual XmlDocument GetXml()
        {
            XmlDocument result = new XmlDocument();
            result.LoadXml(string.Format("<GetInteractionStatusResponse xmlns=\"{0}\"></GetInteractionStatusResponse>", Namespaces.Smev3NameSpace(Version)));
            return result;
        }

    }
}
