/*
 * ActionResult that writes a WSDL or other XML document to the response. The source is a raw
 * string, a stream, an XmlDocument, a ServiceDescription, or a Wsdl object converted through
 * GetServiceDescription. Each public constructor validates and stores exactly one source.
 * ExecuteResult checks the fields in a fixed order and writes the first one that is set.
 * ContentType defaults to text/xml and can be changed before the result executes.
 */
using System;
using System.IO;
using System.Web;
using System.Web.Mvc;
using System.Web.Services.Description;
using System.Xml;
using Allabex.UpdateService.SOA;

namespace Allabex.UpdateService.MVC
{
    public sealed class WsdlResult : ActionResult
    {
        private string xml;
        private Stream stream;
        private bool closeStream;
        private XmlDocument xmlDoc;
        private ServiceDescription description;
        private Wsdl wsdl;
        public string ContentType { get; set; }

        /// <summary>
        /// Every public constructor chains here, so every instance starts with the text/xml content
        /// type.
        /// </summary>
        private WsdlResult()
        {
            this.ContentType = "text/xml";
        }

        public WsdlResult(string xml)
            : this()
        {
            // Rejects null, empty and whitespace-only strings.
            if (string.IsNullOrWhiteSpace(xml)) throw new ArgumentException("xml");
            this.xml = xml;
        }

        public WsdlResult(Stream stream, bool closeStream)
            : this()
        {
            if (stream == null) throw new ArgumentNullException("stream");
            this.stream = stream;
            // closeStream decides whether ExecuteResult closes the stream once copying ends.
            this.closeStream = closeStream;
        }

        public WsdlResult(XmlDocument xmlDoc)
            : this()
        {
            if (xmlDoc == null) throw new ArgumentNullException("xmlDoc");
            this.xmlDoc = xmlDoc;
        }

        public WsdlResult(ServiceDescription description)
            : this()
        {
            if (description == null) throw new ArgumentNullException("description");
            this.description = description;
        }

        public WsdlResult(Wsdl wsdl)
            : this()
        {
            if (wsdl == null) throw new ArgumentNullException("wsdl");
            this.wsdl = wsdl;
        }

        public override void ExecuteResult(ControllerContext context)
        {
            if (context == null) throw new ArgumentNullException("context");

            HttpResponseBase response = context.HttpContext.Response;
            // The content type is set before any body bytes are written.
            response.ContentType = this.ContentType;

            if (description != null)
            {
                description.Write(response.OutputStream);
            }
            else if (wsdl != null)
            {
                wsdl.GetServiceDescription().Write(response.OutputStream);
            }
            else if (xml != null)
            {
                response.Write(xml);
            }
            else if (stream != null)
            {
                try
                {
                    // CopyTo reads from the stream's current position. The finally block closes
                    // the stream, when requested, even if the copy fails.
                    stream.CopyTo(response.OutputStream);
                }
                finally
                {
                    if (closeStream)
                        stream.Close();
                }
            }
            else if (xmlDoc != null)
            {
                xmlDoc.Save(response.OutputStream);
            }
        }
    }
}
