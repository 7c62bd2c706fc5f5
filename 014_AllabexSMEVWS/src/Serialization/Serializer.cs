/*
 * Serializes objects with XmlSerializer into MTOM multipart bytes and returns the matching content
 * type. The MTOM writer factory and the content-type builder are reached by reflection on the
 * System.Xml.XmlMtomWriter type, and Lazy fields cache them. XmlMtomContent is an XmlText node
 * that writes its base64 text as binary. ReplaceChildTextNodesToMtomContentNodes swaps an
 * element's text children for one such node.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Text;
using System.Xml.Serialization;
using Allabex.SMEV.WS.SOAP;
using Allabex.SMEV.Utils.Exceptions;


namespace Allabex.SMEV.WS.Serialization
{
    public static class Serializer
    {
        /// <summary>
        /// Returns the whole message as bytes and passes the content type to send with them through
        /// the out parameter. The serializer runs inside the writer callback.
        /// </summary>
        public static byte[] SerializeToMtom<T>(this T obj, XmlSerializerNamespaces namespaces, SoapVersion version, Encoding encoding, bool writeMessageHeaders, out string mtomContentType)
        {
            byte[] result;

            result = SerializeToMtom(version, encoding, writeMessageHeaders, (writer) => SerializeToMtomWriter(writer, obj, namespaces), out mtomContentType);

            return result;
        }

        private static void SerializeToMtomWriter<T>(System.Xml.XmlDictionaryWriter mtomWriter, T obj, XmlSerializerNamespaces namespaces)
        {
            // Uses the runtime type, not T, so a derived object serializes with its own members. A
            // new XmlSerializer is built on every call.
            System.Xml.Serialization.XmlSerializer xmlSerializer = new System.Xml.Serialization.XmlSerializer(obj.GetType());

            xmlSerializer.Serialize(mtomWriter, obj, namespaces);
        }

        private static byte[] SerializeToMtom(SoapVersion version, Encoding encoding, bool writeMessageHeaders, Action<System.Xml.XmlDictionaryWriter> mtomWriterAction, out string mtomContentType)
        {
            // The start-info string and the two fresh GUID-based values go unchanged to both the
            // content-type builder and the writer, so the content type and the MIME parts agree.
            string startInfo = GetStartInfo(version);
            string boundary = $"uuid:{Guid.NewGuid()}";
            string startUri = $"cid:{Guid.NewGuid()}";

            mtomContentType = XmlMtomWriter.GetContentTypeForMimeMessage(boundary, startUri, startInfo);

            using (var stream = new MemoryStream())
            {
                // Uses int.MaxValue as the size limit and ownsStream false, so the outer using
                // disposes the MemoryStream.
                using (var mtomWriter = XmlMtomWriter.CreateMtomWriter(stream, encoding, int.MaxValue, startInfo, boundary, startUri, writeMessageHeaders, false))
                {
                    mtomWriterAction(mtomWriter);
                    // Flush pushes buffered output into the MemoryStream before ToArray copies it.
                    mtomWriter.Flush();

                    return stream.ToArray();
                }
            }
        }

        /// <summary>
        /// SOAP 1.1 maps to text/xml and 1.2 to application/soap+xml. Any other value, such as an
        /// out-of-range cast, throws UnexpectedEnumValueException.
        /// </summary>
        private static string GetStartInfo(SoapVersion version)
        {
            var dict = new Dictionary<SoapVersion, string>
            {
                { SoapVersion.V_1_1, "text/xml" },
                { SoapVersion.V_1_2, "application/soap+xml" }
            };

            string result;

            if (dict.TryGetValue(version, out result))
                return result;

            throw new UnexpectedEnumValueException<SoapVersion>(version);
        }
    }

    /// <summary>
    /// Holds base64 text. CloneNode ignores deep because a text node has no children.
    /// </summary>
    public class XmlMtomContent : System.Xml.XmlText
    {
        public XmlMtomContent(string strData, System.Xml.XmlDocument doc) : base(strData, doc) { }

        public override System.Xml.XmlNode CloneNode(bool deep)
        {
            return new XmlMtomContent(this.Data, this.OwnerDocument);
        }

        public override void WriteTo(System.Xml.XmlWriter writer)
        {
            // Data must be valid base64, or FormatException is thrown while writing. The decoded
            // bytes go to WriteBase64, so the writer receives binary and not text.
            byte[] data = Convert.FromBase64String(this.Data);

            writer.WriteBase64(data, 0, data.Length);
        }

        /// <summary>
        /// Null or empty lists are ignored. Every node must be an element and every child a text
        /// node, or the casts throw InvalidCastException. For example, children "AB" and "CD"
        /// become one node holding "ABCD".
        /// </summary>
        public static void ReplaceChildTextNodesToMtomContentNodes(System.Xml.XmlNodeList nodes)
        {
            if (nodes == null) return;

            if (nodes.Count == 0) return;

            foreach (System.Xml.XmlElement ol in nodes)
            {
                StringBuilder textContent = new StringBuilder();
                // Both passes copy the children into a list first, so removing them does not
                // change the live ChildNodes collection being enumerated.
                System.Linq.Enumerable.ToList((System.Collections.Generic.IEnumerable<System.Xml.XmlText>)System.Linq.Enumerable.Cast<System.Xml.XmlText>(ol.ChildNodes)).ForEach(text => textContent.Append(text.Data));
                System.Linq.Enumerable.ToList((System.Collections.Generic.IEnumerable<System.Xml.XmlText>)System.Linq.Enumerable.Cast<System.Xml.XmlText>(ol.ChildNodes)).ForEach(text => ol.RemoveChild(text));
                XmlMtomContent ce = new XmlMtomContent(textContent.ToString(), ol.OwnerDocument);
                ol.AppendChild(ce);
            }
        }
    }

    /// <summary>
    /// Each MethodInfo is resolved once by its Lazy field, on first use. Lazy caches a failed
    /// lookup and rethrows it on later calls.
    /// </summary>
    public static class XmlMtomWriter
    {
        private static readonly System.Lazy<MethodInfo> GetContentTypeForMimeMessageMethod = new System.Lazy<MethodInfo>(GetMethodGetContentTypeForMimeMessage);

        public static string GetContentTypeForMimeMessage(string boundary, string startUri, string startInfo)
        {
            object[] arguments = new object[3] { boundary, startUri, startInfo };

            object result;

            // Invoke wraps any exception thrown by the target in TargetInvocationException.
            result = GetContentTypeForMimeMessageMethod.Value.Invoke(null, arguments);

            return (string)result;
        }

        private static MethodInfo GetMethodGetContentTypeForMimeMessage()
        {
            Type xmlMtomWriterType = GetXmlMtomWriterType();

            // The method is found by name among the non-public static members. If it is missing,
            // MissingMethodException is thrown.
            MethodInfo getContentTypeForMimeMessageMethod = xmlMtomWriterType.GetMethod("GetContentTypeForMimeMessage", BindingFlags.NonPublic | BindingFlags.Static);

            if (getContentTypeForMimeMessageMethod != null)
                return getContentTypeForMimeMessageMethod;

            throw new MissingMethodException(xmlMtomWriterType.FullName, "GetContentTypeForMimeMessage");
        }

        private static Type GetXmlMtomWriterType()
        {
            Assembly systemPrivateServiceModelAssembly = GetXmlMtomWriterAssembly();

            Type xmlMtomWriterType = systemPrivateServiceModelAssembly.GetType("System.Xml.XmlMtomWriter");

            if (xmlMtomWriterType == null)
                throw new Exception("System.Xml.XmlMtomWriter type not found.");

            return xmlMtomWriterType;
        }

        private static Assembly GetXmlMtomWriterAssembly()
        {
            // The type is looked up in the assembly that defines
            // System.ServiceModel.Channels.Message.
            return typeof(System.ServiceModel.Channels.Message).Assembly;
        }

        private static readonly Lazy<MethodInfo> XmlMtomWriterCreateMethod = new Lazy<MethodInfo>(GetMethodXmlMtomWriterCreate);

        public static System.Xml.XmlDictionaryWriter CreateMtomWriter(Stream stream, Encoding encoding, int maxSizeInBytes, string startInfo, string boundary, string startUri, bool writeMessageHeaders, bool ownsStream)
        {
            System.Xml.XmlDictionaryWriter result;

            result = CreateMtomWriterNet6(stream, encoding, maxSizeInBytes, startInfo, boundary, startUri, writeMessageHeaders, ownsStream);

            return result;
        }

        private static System.Xml.XmlDictionaryWriter CreateMtomWriterNet6(Stream stream, Encoding encoding, int maxSizeInBytes, string startInfo, string boundary, string startUri, bool writeMessageHeaders, bool ownsStream)
        {
            // The argument order must match the eight-parameter signature resolved in
            // GetMethodXmlMtomWriterCreate.
            object[] arguments = new object[8] { stream, encoding, maxSizeInBytes, startInfo, boundary, startUri, writeMessageHeaders, ownsStream };

            object result = XmlMtomWriterCreateMethod.Value.Invoke(null, arguments);

            return (System.Xml.XmlDictionaryWriter)result;
        }

        private static MethodInfo GetMethodXmlMtomWriterCreate()
        {
            Type xmlMtomWriterType = GetXmlMtomWriterType();

            MethodInfo xmlMtomWriterCreateMethod = xmlMtomWriterType.GetMethod("Create", BindingFlags.Public | BindingFlags.Static, null, new Type[8] { typeof(Stream), typeof(Encoding), typeof(int), typeof(string), typeof(string), typeof(string), typeof(bool), typeof(bool) }, null);

            if (xmlMtomWriterCreateMethod != null)
                return xmlMtomWriterCreateMethod;

            throw new MissingMethodException(xmlMtomWriterType.FullName, "Create");
        }
    }
}
