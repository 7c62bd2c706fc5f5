/*
 * Turns one XML input into the normalised SMEV byte stream used in XML signatures. LoadInput wraps
 * a stream, document or node list in an XmlReader. Process rewrites that reader's nodes one by one
 * into a new UTF-8 MemoryStream, and GetOutput hands that stream back. The calls must come in that
 * order, because m_output is the only state kept between them and it holds the result of the last
 * LoadInput. AddAlgorithm registers the type with CryptoConfig under its URI, so signed-XML
 * processing can create it by name.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Security.Cryptography.Xml;
using System.Text;
using System.Xml;

namespace Allabex.SMEV.WS.Smev3.Crypto
{
    /// <summary>
    /// The SMEV 3 normalising transform (urn://smev-gov-ru/xmldsig/transform), applied after
    /// exclusive C14N: no XML declaration or processing instructions, no whitespace-only text,
    /// empty elements written with an end tag, namespace prefixes replaced by ns1, ns2, ... in
    /// order of first use and declared on the element that first uses them, and attributes sorted
    /// by namespace URI and then local name. The output is UTF-8.
    /// </summary>
    public class XmlDsigSmevTransform : Transform
    {
        /// <summary>
        /// The algorithm URI that is written into, and matched against, the Transform elements of
        /// signatures.
        /// </summary>
        public const string ALGORITHM = "urn://smev-gov-ru/xmldsig/transform";

        /// <summary>
        /// The input kinds LoadInput accepts; any other type makes it throw ArgumentException.
        /// </summary>
        private static readonly Type[] s_inputTypes = { typeof(Stream), typeof(XmlDocument), typeof(XmlNodeList) };
        private static readonly Type[] s_outputTypes = { typeof(Stream) };

        /// <summary>
        /// The stream made by the last LoadInput. It is null until one has run, and GetOutput
        /// returns this same stream on every call.
        /// </summary>
        private Stream m_output;

        public XmlDsigSmevTransform()
        {
            Algorithm = ALGORITHM;
        }

        /// <summary>
        /// Registers the transform by its URI, so signatures that name it can be checked.
        /// </summary>
        public static void AddAlgorithm()
        {
            CryptoConfig.AddAlgorithm(typeof(XmlDsigSmevTransform), ALGORITHM);
        }

        public override Type[] InputTypes => s_inputTypes;

        public override Type[] OutputTypes => s_outputTypes;

        /// <summary>
        /// The transform takes no parameters, so it has no inner XML to give and ignores any it is
        /// given.
        /// </summary>
        protected override XmlNodeList GetInnerXml() => null;

        public override void LoadInnerXml(XmlNodeList nodeList)
        {
        }

        public override void LoadInput(object obj)
        {
            XmlReader reader;
            switch (obj)
            {
                case Stream stream:
                    // DTDs are prohibited and no resolver is set, so a stream that contains a
                    // DOCTYPE makes the reader throw instead of loading.
                    reader = XmlReader.Create(stream, new XmlReaderSettings { DtdProcessing = DtdProcessing.Prohibit, XmlResolver = null });
                    break;
                case XmlDocument document:
                    reader = new XmlNodeReader(document);
                    break;
                case XmlNodeList nodeList:
                    // Only the first element of the list is copied, with its subtree, into a fresh
                    // document; text, comments and later elements of the list are not passed on.
                    // Whitespace is kept so that Process, not the import, decides what to drop.
                    var doc = new XmlDocument { PreserveWhitespace = true };
                    foreach (XmlNode node in nodeList)
                    {
                        if (node is XmlElement)
                        {
                            doc.AppendChild(doc.ImportNode(node, true));
                            break;
                        }
                    }
                    reader = new XmlNodeReader(doc);
                    break;
                default:
                    throw new ArgumentException("Неподдерживаемый тип входных данных преобразования СМЭВ.", nameof(obj));
            }

            // The reader is disposed once Process has read it to the end; the MemoryStream it
            // returns no longer depends on the reader.
            using (reader)
            {
                m_output = Process(reader);
            }
        }

        public override object GetOutput() => m_output;

        public override object GetOutput(Type type)
        {
            // Stream or any subclass of it is accepted, and either way the same MemoryStream comes
            // back.
            if (type != typeof(Stream) && !type.IsSubclassOf(typeof(Stream)))
                throw new ArgumentException("Преобразование СМЭВ выдаёт только поток.", nameof(type));
            return m_output;
        }

        private static Stream Process(XmlReader reader)
        {
            var output = new MemoryStream();
            // No byte order mark, no XML declaration, no indentation and no newline rewriting, so
            // the bytes hold only the normalised content.
            var settings = new XmlWriterSettings
            {
                Encoding = new UTF8Encoding(false),
                OmitXmlDeclaration = true,
                Indent = false,
                NewLineHandling = NewLineHandling.None
            };
            // Each open element's map from namespace URI to its assigned prefix. A child starts
            // from a copy of its parent's map, so prefixes assigned inside the child vanish when
            // it closes.
            var scopes = new Stack<Dictionary<string, string>>();
            // The counter is never reset or lowered, so a namespace met again after leaving scope
            // gets a fresh number. Example: in <a xmlns='urn:x'><b xmlns='urn:y'/><c
            // xmlns='urn:y'/></a>, a gets ns1 and b gets ns2. c gets ns3, because its map is
            // copied from a's, which never held urn:y.
            var counter = 0;

            using (var writer = XmlWriter.Create(output, settings))
            {
                while (reader.Read())
                {
                    switch (reader.NodeType)
                    {
                        case XmlNodeType.Element:
                            var isEmpty = reader.IsEmptyElement;
                            var scope = scopes.Count == 0 ? new Dictionary<string, string>() : new Dictionary<string, string>(scopes.Peek());
                            var declarations = new List<KeyValuePair<string, string>>();

                            // Gives a namespace not yet in scope the next nsN and records a
                            // declaration for it on the current element; a namespace already in
                            // scope keeps its prefix.
                            string GetPrefix(string ns)
                            {
                                if (scope.TryGetValue(ns, out var known))
                                    return known;
                                var prefix = "ns" + (++counter);
                                scope[ns] = prefix;
                                declarations.Add(new KeyValuePair<string, string>(prefix, ns));
                                return prefix;
                            }

                            var elementNs = reader.NamespaceURI;
                            var elementName = reader.LocalName;
                            // The element's prefix is assigned before any attribute's, so an
                            // element that brings a new namespace takes the lowest new number.
                            var elementPrefix = string.IsNullOrEmpty(elementNs) ? string.Empty : GetPrefix(elementNs);

                            var attributes = new List<(string Ns, string Name, string Value)>();
                            if (reader.MoveToFirstAttribute())
                            {
                                do
                                {
                                    // The source's xmlns declarations are dropped; the needed ones
                                    // are rebuilt from the prefixes assigned here.
                                    if (reader.NamespaceURI == "http://www.w3.org/2000/xmlns/")
                                        continue;
                                    attributes.Add((reader.NamespaceURI, reader.LocalName, reader.Value));
                                } while (reader.MoveToNextAttribute());
                                reader.MoveToElement();
                            }

                            // Ordinal sort by namespace URI, then by local name; attributes with
                            // no namespace have an empty URI and so come first.
                            attributes = attributes
                                .OrderBy(a => a.Ns, StringComparer.Ordinal)
                                .ThenBy(a => a.Name, StringComparer.Ordinal)
                                .ToList();
                            // Attribute prefixes are assigned after sorting, so their numbers
                            // follow the sorted order; attributes with no namespace stay
                            // unprefixed.
                            var attributePrefixes = attributes.Select(a => string.IsNullOrEmpty(a.Ns) ? string.Empty : GetPrefix(a.Ns)).ToList();

                            // The declarations follow the start tag before any attribute, in the
                            // order their namespaces were first met on this element.
                            writer.WriteStartElement(elementPrefix, elementName, elementNs);
                            foreach (var declaration in declarations)
                                writer.WriteAttributeString("xmlns", declaration.Key, "http://www.w3.org/2000/xmlns/", declaration.Value);
                            for (var i = 0; i < attributes.Count; i++)
                                writer.WriteAttributeString(attributePrefixes[i], attributes[i].Name, attributes[i].Ns, attributes[i].Value);

                            // The reader gives no EndElement for an empty element, so one is
                            // closed here with a full end tag and its scope is not pushed. Any
                            // other element pushes its scope, and the EndElement case pops it.
                            if (isEmpty)
                                writer.WriteFullEndElement();
                            else
                                scopes.Push(scope);
                            break;

                        case XmlNodeType.EndElement:
                            // Popping restores the parent's prefixes for the siblings that follow.
                            writer.WriteFullEndElement();
                            scopes.Pop();
                            break;

                        // CDATA is written as escaped text, and any of these nodes that holds only
                        // whitespace is dropped. Comments, processing instructions and
                        // declarations match no case and are not written.
                        case XmlNodeType.Text:
                        case XmlNodeType.CDATA:
                        case XmlNodeType.SignificantWhitespace:
                        case XmlNodeType.Whitespace:
                            if (!string.IsNullOrWhiteSpace(reader.Value))
                                writer.WriteString(reader.Value);
                            break;
                    }
                }
            }

            // The writer has been disposed and so flushed, and by default it leaves the
            // MemoryStream open; rewinding lets the caller read from the start.
            output.Position = 0;
            return output;
        }
    }
}
