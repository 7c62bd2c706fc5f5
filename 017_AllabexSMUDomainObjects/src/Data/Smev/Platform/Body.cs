/*
 * Maps the SOAP Body of a non-SMEV-3 message to fields and back. The constructor reads the Body's
 * wsu Id and takes the method name and namespace from its first child element. It then builds
 * Message and MessageData parts when matching elements exist in the SMEV namespace for the given
 * version. GetXml rebuilds the body by nesting those parts under a method element. The number,
 * status and response queries are not supported here and return Error with a fixed text. Message
 * picks this class when the version is not SMEV 3.
 */
using System;
using System.Security.Cryptography.X509Certificates;
using System.Xml;
using Allabex.SMU.DomainObjects.Data.Smev.Platform.Abstruct;
using Allabex.SMU.DomainObjects.Data.Smev.Platform.Exception;
using Allabex.SMU.Utils.Utils;

namespace Allabex.SMU.DomainObjects.Data.Smev.Platform
{
	[Serializable]
	public class Body : BodyBase
	{
		/// <summary>
		/// These fields hide the BodyBase fields of the same names through `new`, so code holding a
		/// BodyBase reference reads the base fields, not these.
		/// </summary>
		public new string WsuId;
		public new SmevMessageBase Message;
		public new SmevMessageDataBase MessageData;
        
        public Body()
        {
            
        }

		public Body(XmlDocument xmlDocument, string smevVersion)
		{
            SmevVersion = smevVersion;
			var bodyElem = xmlDocument.GetElementByTagName("Body", Namespaces.SoapNameSpace);

			// A document without a SOAP Body fails here, before any field other than SmevVersion
			// has been set.
			if (bodyElem == null)
			{
				throw new RequestStructureException();
			}

			if (xmlDocument.DocumentElement != null)
			{
				WsuId = bodyElem.GetAttribute("Id", Namespaces.WsuNameSpace);
				// The method name is read from the Body's first child element; whitespace and
				// comments before it are skipped.
				var firstElem = bodyElem.SelectSingleNode("*");
				if (firstElem != null)
				{
					MethodName = firstElem.LocalName;
					Namespace = firstElem.NamespaceURI;
				}
                // Each part is built only when its element exists somewhere in the whole document,
                // not just under the Body.
                if (xmlDocument.GetElementByTagName("Message", Namespaces.SmevNameSpace(smevVersion)) != null)
                {
                    Message = new SmevMessage(xmlDocument, smevVersion);
                }
                if (xmlDocument.GetElementByTagName("MessageData", Namespaces.SmevNameSpace(smevVersion)) != null)
                {
                    // MessageData needs MethodName and Namespace, so the first child has to be
                    // read before this line runs.
                    MessageData = new SmevMessageData(xmlDocument, MethodName, Namespace, smevVersion);
                }
            }
		}

		public override XmlDocument GetXml()
		{
			var doc = base.GetXml();

		    if (doc.DocumentElement != null)
		    {
                // Only null falls back to "body"; an empty WsuId read from the input is written
                // back as an empty attribute.
                doc.DocumentElement.SetAttribute("Id", Namespaces.WsuNameSpace, WsuId ?? "body");

                // Without both a method name and a namespace there is no method element, so
                // Message and MessageData are left out of the output even when they are set.
                if (!string.IsNullOrEmpty(MethodName) && !string.IsNullOrEmpty(Namespace))
                {
                    var methodElem = doc.DocumentElement.AddChildElement("", MethodName, Namespace);

                    if (Message != null)
                    {
                        var messDoc = Message.GetXml();
                        if (messDoc.DocumentElement != null) methodElem.AddChildElement(messDoc.DocumentElement);
                    }

                    if (MessageData != null)
                    {
                        var messDataDoc = MessageData.GetXml();
                        if (messDataDoc.DocumentElement != null)
                            methodElem.AddChildElement(messDataDoc.DocumentElement);
                    }
                }
            }
			return doc;
		}

		/// <summary>
		/// The certificate is ignored for this body type.
		/// </summary>
		public override void SetSystemCertificate(X509Certificate2 certificate)
		{
		}

	    public override AdapterOperationResult GetNum(out string responseNum, out string requestNum)
	    {
	        responseNum = "Операция не поддерживается";
	        requestNum = string.Empty;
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
