/*
 * Represents a whole SOAP envelope. The constructor parses an optional SOAP Header and a required
 * Body, picking the SMEV 3 body or the older Body by version. GetXml builds a fresh envelope,
 * moves the children of each part's root into soapenv:Header and S:Body, and then signs with the
 * certificates of a platform Header. GetNum, GetStatus and GetResponse pass through to Body, or
 * return Error with a fixed text when there is none. GetAttachment serializes the message again to
 * find FS attachments and downloads them over FTP.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Security.Cryptography.X509Certificates;
using System.Xml;
using Allabex.SMU.DomainObjects.Data.Smev.v3;
using Allabex.SMU.DomainObjects.Data.Smev.Platform.Abstruct;
using Allabex.SMU.DomainObjects.Data.Smev.Platform.Exception;
using Allabex.SMU.DomainObjects.Utils;
using Allabex.SMU.Utils.Utils;

namespace Allabex.SMU.DomainObjects.Data.Smev.Platform
{
	[Serializable]
	public class Message
	{
		public string SmevVersion;
		public Smev3Mode? Smev3Mode = null;
		public HeaderBase Header;
		public BodyBase Body;
		public string SoapOperationName;

		public Message()
		{

		}

		public Message(XmlDocument xmlDocument, string smevVersion)
		{
			SmevVersion = smevVersion;
			if (xmlDocument.GetElementByTagName("Header", Namespaces.SoapNameSpace) != null)
			{
				Header = new Header(xmlDocument, smevVersion);
			}

			if (xmlDocument.GetElementByTagName("Body", Namespaces.SoapNameSpace) == null)
			{
				// A missing SOAP Body is the only structural case rejected here; a missing Header
				// just leaves Header null.
				throw new RequestStructureException("Отсутствует тело SOAP сообщения.");
			}
			// An SMEV 3 body receives only the sub-version from SmevVersions.SubVersion, while the
			// older Body gets the full version string.
			Body = !SmevVersions.IsSmev3(smevVersion) ? (BodyBase)new Body(xmlDocument, smevVersion) : (BodyBase)new V3.Body(xmlDocument, SmevVersions.SubVersion(smevVersion));
		}

		public XmlDocument GetXml()
		{
			var doc = new XmlDocument { PreserveWhitespace = true };
			// SmevVersion must be set; versions starting with "3" get no wsse and wsu namespace
			// declarations on the envelope.
			doc.LoadXml(string.Format("<soapenv:Envelope xmlns:soapenv=\"{0}\" " + (!SmevVersion.StartsWith("3") ? (" xmlns:wsse=\"{1}\" xmlns:wsu=\"{2}\" ") : "")  + "></soapenv:Envelope>",
				Namespaces.SoapNameSpace, Namespaces.WsseNameSpace, Namespaces.WsuNameSpace));

			//добавляем xml декларацию
			var declartn = doc.CreateXmlDeclaration("1.0", "utf-8", null);
			var el = doc.DocumentElement;
			// The declaration is placed before the root so that it is the document's first node.
			doc.InsertBefore(declartn, el);

			if (doc.DocumentElement != null)
			{
			    if (Header != null)
			    {
			        var headerDoc = Header.GetXml().DocumentElement;
			        if (headerDoc != null)
			        {
			            var headerElem = doc.DocumentElement.AddChildElement("soapenv", "Header", Namespaces.SoapNameSpace);
			            // Only the children of the part's root are copied, because soapenv:Header
			            // takes the root's place; each child is cast to XmlElement, so a
			            // non-element child makes the cast throw.
			            foreach (var child in headerDoc.ChildNodes)
			                headerElem.AddChildElement((XmlElement) child);
			        }
			    }

			    if (Body != null)
			    {
			        var bodyDoc = Body.GetXml().DocumentElement;
			        if (bodyDoc != null)
			        {
			            // The body uses the prefix "S" while the header uses "soapenv"; both are
			            // bound to the same SOAP namespace URI.
			            var bodyElem = doc.DocumentElement.AddChildElement("S", "Body", Namespaces.SoapNameSpace);
			            foreach (var child in bodyDoc.ChildNodes)
			                bodyElem.AddChildElement((XmlElement) child);
			        }
			    }
			}
            
			// Signing runs last, on the assembled document, and only when Header is the platform
			// Header type; any other HeaderBase, or none, leaves the output unsigned.
			var header = Header as Header;

			if (header != null)
			{
				// Sender certificates come first in the list, followed by recipient certificates.
				var certificates = new List<SmevCertificate>();
				if (header.SmevCertificates != null) certificates.AddRange(header.SmevCertificates);
				if (header.RepicientCertificates != null) certificates.AddRange(header.RepicientCertificates);

				SoapHeaderUtils.SignXmlSoapHeader(doc, certificates);
			}

			return doc;
		}

		public void SetSystemCertificate(X509Certificate2 certificate)
		{
			if (Body != null)
				Body.SetSystemCertificate(certificate);
		}

        public AdapterOperationResult GetNum(out string responseNum, out string requestNum)
	    {
	        if (Body != null)
	        {
	            return Body.GetNum(out responseNum, out requestNum);
	        }
	        responseNum = "Отсутствует тело soap сообщения";
	        requestNum = "";
	        return AdapterOperationResult.Error;
	    }

        public AdapterOperationResult GetStatus(out string status)
	    {
            if (Body != null)
            {
                return Body.GetStatus(out status);
            }
            status = "Отсутствует тело soap сообщения";
            return AdapterOperationResult.Error;
	    }

        public AdapterOperationResult GetResponse(out string response)
	    {
            if (Body != null)
            {
                return Body.GetResponse(out response);
            }
            response = "Отсутствует тело soap сообщения";
            return AdapterOperationResult.Error;
	    }

        /// <summary>
        /// Downloads the files of the message's FS attachments (FSAttachment: UUID, FileName) from the
        /// SMEV FTP server, each from the path its FileName gives ("/uuid/name"), into a new temporary folder;
        /// with no attachments the list is empty. Attachments without a client give Error.
        /// </summary>
        public AdapterOperationResult GetAttachment(out List<string> fileNames, BytesRoad.Net.Ftp.FtpClient client)
        {
            fileNames = new List<string>();
            // This calls GetXml, so the envelope is rebuilt (and signed again if it has a platform
            // Header) just to search it; "*" matches FSAttachment in any namespace.
            var attachments = GetXml().GetElementsByTagName("FSAttachment", "*").Cast<XmlElement>().ToList();
            if (attachments.Count == 0)
            {
                // With no attachments this succeeds even when the client is null.
                return AdapterOperationResult.Result;
            }
            if (client == null)
            {
                return AdapterOperationResult.Error;
            }
            // Each call downloads into its own new folder, named by a GUID in "N" format (32 hex
            // digits, no hyphens).
            var folder = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            foreach (var attachment in attachments)
            {
                var fileName = attachment.GetElementsByTagName("FileName", "*").Cast<XmlElement>().FirstOrDefault()?.InnerText;
                // Only the last path segment is used locally, e.g. "/uuid/report.pdf" is saved as
                // folder/report.pdf, while the full remote path goes to GetFile.
                var localFile = Path.Combine(folder, Path.GetFileName(fileName));
                client.GetFile(60000, localFile, fileName);
                fileNames.Add(localFile);
            }
            return AdapterOperationResult.Result;
        }
	}
}
