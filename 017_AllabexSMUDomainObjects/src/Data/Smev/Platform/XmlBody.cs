/*
 * Body whose content is a list of XML fragments held as strings; GetXml parses each one and
 * appends its root under the base element. The certificate setter does nothing, and the number,
 * status and response queries return Error with a Russian "operation not supported" text.
 */
using System;
using System.Collections.Generic;
using Allabex.SMU.DomainObjects.Data.Smev.Platform.Abstruct;
using Allabex.SMU.Utils.Utils;
using System.Xml;
using System.Security.Cryptography.X509Certificates;

namespace Allabex.SMU.DomainObjects.Data.Smev.Platform
{
    [Serializable]
    public class XmlBody : BodyBase
    {
        public List<string> Data;

        public XmlBody() : base() { }

        public override XmlDocument GetXml()
        {
            XmlDocument xml = base.GetXml();

            // Nothing is appended when the base document has no root or Data is null; an empty
            // list also adds nothing.
            if (xml.DocumentElement != null && Data != null)
            {
                foreach (string s in Data)
                {
                    XmlDocument xmlDocument = new XmlDocument();
                    // A null resolver keeps LoadXml from fetching external DTDs or entities that a
                    // fragment references.
                    xmlDocument.XmlResolver = null;
                    // Each string must be a complete document with one root; malformed text throws
                    // XmlException and aborts the whole GetXml.
                    xmlDocument.LoadXml(s);
                    XmlUtils.AddChildElement(xml.DocumentElement, xmlDocument.DocumentElement);
                }
            }

            return xml;
        }

        public override void SetSystemCertificate(System.Security.Cryptography.X509Certificates.X509Certificate2 certificate)
        {
        }

        public override AdapterOperationResult GetNum(out string responseNum, out string requestNum)
        {
            // The message goes into responseNum, not requestNum, which is left empty.
            responseNum = "Операция не поддерживается";
            requestNum = String.Empty;
            return AdapterOperationResult.Error;
        }

        public override AdapterOperationResult GetStatus(out string status)
        {
            status = "Операция не поддерживается";
            return AdapterOperationResult.Error;
        }

        public override AdapterOperationResult GetResponse(out string response)
        {
            response = "Операция не поддерживается";
            return AdapterOperationResult.Error;
        }
    }
}
