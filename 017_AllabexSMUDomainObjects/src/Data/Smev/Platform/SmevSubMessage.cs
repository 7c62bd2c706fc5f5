/*
 * Child request record of a SMEV message: its number, status, date, two request GUIDs, service
 * code and case number, read from an element and written back out in the namespace for
 * SmevVersion. The constructor looks each child up by name and fills a field only when the child
 * is found, and, except for Status, non-empty, so missing items keep their type defaults. GetXml
 * then writes all seven items unconditionally, so defaults such as DateTime.MinValue and
 * Guid.Empty appear in the output for items that were absent.
 */
using System;
using Allabex.SMU.DomainObjects.Data.Smev.Platform.Abstruct;
using System.Xml;
using Allabex.SMU.Utils.Utils;

namespace Allabex.SMU.DomainObjects.Data.Smev.Platform
{
    [Serializable]
    public class SmevSubMessage : SmevSubMessageBase
    {
        public string SubRequestNumber;  //Номер дочернего запроса.
        public Status Status;  // Статус дочернего запроса 
        public SmevMember Originator;
        /// <summary>
        /// Stays DateTime.MinValue when the source has no non-empty Date element, and GetXml then
        /// writes that minimum value.
        /// </summary>
        public DateTime Date;
        public Guid OriginRequestIdRef;
        public Guid RequestIdRef;
        public string ServiceCode;
        public string CaseNumber;

        public SmevSubMessage(XmlElement xmlElement, string smevVersion)
            : base()
        {
            // The SmevVersion set here chooses the namespace for every lookup below and for every
            // element GetXml writes.
            SmevVersion = smevVersion;

            XmlElement nodeSubRequestNumber = XmlUtils.GetElementByTagName(xmlElement, "SubRequestNumber", Namespaces.SmevNameSpace(smevVersion));
            if (nodeSubRequestNumber != null && !String.IsNullOrEmpty(nodeSubRequestNumber.InnerText))
            {
                SubRequestNumber = nodeSubRequestNumber.InnerText;
            }
            XmlElement nodeStatus = XmlUtils.GetElementByTagName(xmlElement, "Status", Namespaces.SmevNameSpace(smevVersion));
            // Status is read even when its text is empty; empty or unrecognised text falls through
            // to default and leaves Status at its enum default.
            if (nodeStatus != null)
            {
                // Matching is exact and case-sensitive: "RESULT" gives Status.RESULT, while
                // "result" or " RESULT" with a leading space leaves Status unchanged. Each label
                // equals the enum member's name, so ToString in GetXml writes the same text back.
                switch (nodeStatus.InnerText)
                {
                    case "ACCEPT":
                        {
                            this.Status = Status.ACCEPT;
                            break;
                        }
                    case "CANCEL":
                        {
                            this.Status = Status.CANCEL;
                            break;
                        }
                    case "FAILURE":
                        {
                            this.Status = Status.FAILURE;
                            break;
                        }
                    case "INVALID":
                        {
                            this.Status = Status.INVALID;
                            break;
                        }
                    case "NOTIFY":
                        {
                            this.Status = Status.NOTIFY;
                            break;
                        }
                    case "PACKET":
                        {
                            this.Status = Status.PACKET;
                            break;
                        }
                    case "PING":
                        {
                            this.Status = Status.PING;
                            break;
                        }
                    case "PROCESS":
                        {
                            this.Status = Status.PROCESS;
                            break;
                        }
                    case "REJECT":
                        {
                            this.Status = Status.REJECT;
                            break;
                        }
                    case "REQUEST":
                        {
                            this.Status = Status.REQUEST;
                            break;
                        }
                    case "RESULT":
                        {
                            this.Status = Status.RESULT;
                            break;
                        }
                    case "STATE":
                        {
                            this.Status = Status.STATE;
                            break;
                        }
                    default:
                        {
                            break;
                        }
                }
            }

            XmlElement nodeDate = XmlUtils.GetElementByTagName(xmlElement, "Date", Namespaces.SmevNameSpace(smevVersion));
            if (nodeDate != null && !String.IsNullOrEmpty(nodeDate.InnerText))
            {
                // Convert.ToDateTime parses with the current culture and throws FormatException on
                // text it cannot read, ending construction; sortable text such as
                // yyyy-MM-ddTHH:mm:ss is accepted.
                Date = Convert.ToDateTime(nodeDate.InnerText);
            }

            XmlElement nodeRequestIdRef = XmlUtils.GetElementByTagName(xmlElement, "RequestIdRef", Namespaces.SmevNameSpace(smevVersion));
            if (nodeRequestIdRef != null && !String.IsNullOrEmpty(nodeRequestIdRef.InnerText))
            {
                // new Guid throws FormatException on malformed text; when the element is absent or
                // empty, RequestIdRef stays Guid.Empty.
                RequestIdRef = new Guid(nodeRequestIdRef.InnerText);
            }

            XmlElement nodeOriginRequestIdRef = XmlUtils.GetElementByTagName(xmlElement, "OriginRequestIdRef", Namespaces.SmevNameSpace(smevVersion));
            if (nodeOriginRequestIdRef != null && !String.IsNullOrEmpty(nodeOriginRequestIdRef.InnerText))
            {
                // Parsed and defaulted the same way as RequestIdRef.
                OriginRequestIdRef = new Guid(nodeOriginRequestIdRef.InnerText);
            }

            XmlElement nodeServiceCode = XmlUtils.GetElementByTagName(xmlElement, "ServiceCode", Namespaces.SmevNameSpace(smevVersion));
            if (nodeServiceCode != null && !String.IsNullOrEmpty(nodeServiceCode.InnerText))
            {
                // ServiceCode and CaseNumber stay null when their elements are missing or empty.
                ServiceCode = nodeServiceCode.InnerText;
            }

            XmlElement nodeCaseNumber = XmlUtils.GetElementByTagName(xmlElement, "CaseNumber", Namespaces.SmevNameSpace(smevVersion));
            if (nodeCaseNumber != null && !String.IsNullOrEmpty(nodeCaseNumber.InnerText))
            {
                CaseNumber = nodeCaseNumber.InnerText;
            }
        }

        /// <summary>
        /// Output order is fixed by the call order below, with RequestIdRef written before
        /// OriginRequestIdRef even though the fields are declared the other way round.
        /// </summary>
        public override XmlDocument GetXml()
        {
            XmlDocument xml = base.GetXml();

            XmlUtils.AddChildElement(xml.DocumentElement,
                                        String.Empty,
                                        "SubRequestNumber",
                                        Namespaces.SmevNameSpace(SmevVersion),
                                        SubRequestNumber);
            XmlUtils.AddChildElement(xml.DocumentElement,
                                         String.Empty,
                                         "Status",
                                         Namespaces.SmevNameSpace(SmevVersion),
                                         this.Status.ToString());
            // The "s" format writes yyyy-MM-ddTHH:mm:ss, dropping fractions of a second and any
            // time zone, so a parsed Date carrying those does not round-trip exactly.
            XmlUtils.AddChildElement(xml.DocumentElement,
                                         String.Empty,
                                         "Date",
                                         Namespaces.SmevNameSpace(SmevVersion),
                                         this.Date.ToString("s"));
            // Guid.ToString uses the hyphenated 32-digit form, which new Guid in the constructor
            // accepts back.
            XmlUtils.AddChildElement(xml.DocumentElement,
                                         String.Empty,
                                         "RequestIdRef",
                                         Namespaces.SmevNameSpace(SmevVersion),
                                         this.RequestIdRef.ToString());
            XmlUtils.AddChildElement(xml.DocumentElement,
                                         String.Empty,
                                         "OriginRequestIdRef",
                                         Namespaces.SmevNameSpace(SmevVersion),
                                         this.OriginRequestIdRef.ToString());
            // ServiceCode and CaseNumber are passed as they stand, including null when they were
            // never set.
            XmlUtils.AddChildElement(xml.DocumentElement,
                                         String.Empty,
                                         "ServiceCode",
                                         Namespaces.SmevNameSpace(SmevVersion),
                                         this.ServiceCode);
            XmlUtils.AddChildElement(xml.DocumentElement,
                                         String.Empty,
                                         "CaseNumber",
                                         Namespaces.SmevNameSpace(SmevVersion),
                                         this.CaseNumber);

            return xml;
        }
    }
}
