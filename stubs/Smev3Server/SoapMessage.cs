// Stands in for the outside SMEV 3 message exchange server: reading a SOAP message off the wire (plain
// XML, or MTOM multipart/related with its xop:Include references put back in line as base64) and making
// the replies (envelope of the same SOAP version, or a SOAP fault).
using System.Text;
using System.Xml.Linq;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.WebUtilities;
using Microsoft.Net.Http.Headers;

namespace Smev3ServerStub
{
    public class SoapMessage
    {
        public static readonly XNamespace Soap11 = "http://schemas.xmlsoap.org/soap/envelope/";
        public static readonly XNamespace Soap12 = "http://www.w3.org/2003/05/soap-envelope";
        private static readonly XNamespace Xop = "http://www.w3.org/2004/08/xop/include";

        public XNamespace EnvelopeNamespace { get; private init; }

        public XElement Envelope { get; private init; }

        /// <summary>
        /// The first element of the body: the operation's request element.
        /// </summary>
        public XElement BodyElement => Envelope.Element(EnvelopeNamespace + "Body")?.Elements().FirstOrDefault();

        public string ContentType => EnvelopeNamespace == Soap12 ? "application/soap+xml" : "text/xml";

        public static async Task<SoapMessage> ReadAsync(HttpRequest request)
        {
            var contentType = MediaTypeHeaderValue.Parse(request.ContentType ?? "text/xml");
            XDocument document;
            if (contentType.MediaType.Equals("multipart/related", StringComparison.OrdinalIgnoreCase))
            {
                document = await ReadMtomAsync(request.Body, HeaderUtilities.RemoveQuotes(contentType.Boundary).Value);
            }
            else
            {
                using var reader = new StreamReader(request.Body, Encoding.UTF8);
                document = XDocument.Parse(await reader.ReadToEndAsync());
            }
            return FromEnvelope(document.Root);
        }

        public static SoapMessage FromEnvelope(XElement envelope)
        {
            var ns = envelope.Name.Namespace;
            if (envelope.Name.LocalName != "Envelope" || (ns != Soap11 && ns != Soap12))
                throw new InvalidDataException("Not a SOAP envelope.");
            return new SoapMessage { Envelope = envelope, EnvelopeNamespace = ns };
        }

        private static async Task<XDocument> ReadMtomAsync(Stream body, string boundary)
        {
            var reader = new MultipartReader(boundary, body) { BodyLengthLimit = null };
            XDocument root = null;
            var parts = new Dictionary<string, byte[]>();
            MultipartSection section;
            while ((section = await reader.ReadNextSectionAsync()) != null)
            {
                using var buffer = new MemoryStream();
                await section.Body.CopyToAsync(buffer);
                // The first MIME section is always taken as the root XML part, whereas
                // multipart/related (RFC 2387) lets the start parameter of the Content-Type name
                // another part as the root; this code does not read that parameter.
                if (root == null)
                {
                    root = XDocument.Parse(Encoding.UTF8.GetString(buffer.ToArray()));
                    continue;
                }
                var id = section.Headers.TryGetValue("Content-ID", out var value) ? value.ToString().Trim('<', '>') : string.Empty;
                parts[id] = buffer.ToArray();
            }
            if (root == null)
                throw new InvalidDataException("The MTOM message has no parts.");
            foreach (var include in root.Descendants(Xop + "Include").ToList())
            {
                var href = Uri.UnescapeDataString(((string)include.Attribute("href") ?? string.Empty).Replace("cid:", string.Empty));
                if (!parts.TryGetValue(href, out var data))
                    throw new InvalidDataException($"The MTOM part \"{href}\" is missing.");
                include.Parent.Value = Convert.ToBase64String(data);
            }
            return root;
        }

        /// <summary>
        /// An envelope of the same SOAP version holding the element in its body.
        /// </summary>
        public XElement Reply(XElement bodyElement)
        {
            return new XElement(EnvelopeNamespace + "Envelope",
                new XAttribute(XNamespace.Xmlns + "soap", EnvelopeNamespace.NamespaceName),
                new XElement(EnvelopeNamespace + "Body", bodyElement));
        }

        /// <summary>
        /// A SOAP fault: the sender's fault (Client / Sender) unless told otherwise, with the SMEV fault
        /// element in its detail.
        /// </summary>
        public XElement Fault(string message, XElement detail, bool serverFault = false)
        {
            XElement fault;
            if (EnvelopeNamespace == Soap12)
            {
                fault = new XElement(Soap12 + "Fault",
                    new XElement(Soap12 + "Code", new XElement(Soap12 + "Value", "soap:" + (serverFault ? "Receiver" : "Sender"))),
                    new XElement(Soap12 + "Reason", new XElement(Soap12 + "Text", new XAttribute(XNamespace.Xml + "lang", "ru"), message)),
                    new XElement(Soap12 + "Detail", detail));
            }
            else
            {
                fault = new XElement(Soap11 + "Fault",
                    new XElement("faultcode", "soap:" + (serverFault ? "Server" : "Client")),
                    new XElement("faultstring", message),
                    new XElement("detail", detail));
            }
            return Reply(fault);
        }
    }
}
