/*
 * An MVC action result that writes a WSDL or other XML document to the HTTP response. The document
 * can come from one of five sources: a service description, a Wsdl object, a string, a stream or
 * an XmlDocument. Each public constructor checks its argument and fills exactly one of the
 * matching fields. ExecuteResult sets the content type and then writes whichever field is
 * non-null.
 */
using System;
using System.Web.Mvc;
using System.IO;
using System.Xml;
using System.Web.Services.Description;
using Allabex.UploadService.SOA;

namespace Allabex.UploadService.MVC {

	public sealed class WsdlResult : ActionResult {

	#region Content Types

		private string _contentType;

		public string ContentType {
			get { return _contentType; }
			set { _contentType = value; }
		}

	#endregion

		private string xml;
		private Stream stream;
		private bool closeStream;
		private XmlDocument xmlDoc;
		private ServiceDescription description;
		private Wsdl wsdl;

		/// <summary>
		/// Every public constructor chains to this one, so ContentType starts as text/xml. A caller
		/// can replace it before the result runs.
		/// </summary>
		private WsdlResult() {
			ContentType = "text/xml";
		}

		public WsdlResult(string xml) : this() {
			// Empty and whitespace-only strings are rejected here as well as null, so the xml
			// branch never writes an empty body.
			if(String.IsNullOrWhiteSpace(xml))
				throw new ArgumentException("xml");
			this.xml = xml;
		}

		public WsdlResult(Stream stream, bool closeStream) : this() {
			if(stream == null)
				throw new ArgumentNullException("stream");
			this.stream = stream;
			this.closeStream = closeStream;
		}

		public WsdlResult(XmlDocument xmlDoc) : this() {
			if(xmlDoc == null)
				throw new ArgumentNullException("xmlDoc");
			this.xmlDoc = xmlDoc;
		}

		public WsdlResult(ServiceDescription description) : this() {
			if(description == null)
				throw new ArgumentNullException("description");
			this.description = description;
		}

		public WsdlResult(Wsdl wsdl) : this() {
			if(wsdl == null)
				throw new ArgumentNullException("wsdl");
			this.wsdl = wsdl;
		}

		public override void ExecuteResult(ControllerContext context) {

			if(context == null)
				throw new ArgumentNullException("context");

			var response = context.HttpContext.Response;
			response.ContentType = ContentType;

			// Only one source field is ever set, so the order of these checks does not matter. A
			// Wsdl is turned into a ServiceDescription only now, when the result runs.
			if(description != null) {
				description.Write(response.OutputStream);
			} else if(wsdl != null) {
				wsdl.GetServiceDescription().Write(response.OutputStream);
			} else if(xml != null) {
				response.Write(xml);
			} else if(stream != null) {
				try {
					// The copy starts at the stream's current position. The finally block closes
					// the stream even if the copy throws, but only when the caller asked for that.
					stream.CopyTo(response.OutputStream);
				} finally {
					if(closeStream)
						stream.Close();
				}
			} else if(xmlDoc != null) {
				xmlDoc.Save(response.OutputStream);
			}
		}

	}

}
