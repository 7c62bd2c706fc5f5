/*
 * Base for SMEV 3 XML format handlers. It offers helpers built on Smev3Transport: setting the info
 * type of the current link, saving an output response, and unpacking XML files from the first
 * attachment of a link. It also deserializes objects from embedded assembly resources and matches
 * elements against known local name and namespace pairs. Every transport helper creates its own
 * Smev3Transport from connection settings, so no transport is kept between calls.
 */
namespace Allabex.SMEV.Service.XmlFormatManager.XmlFormat.Smev3Content
{
    using Core.Data;
    using SevenZip;
    using SMEV.DomainObjects;
    using SMEV.DomainObjects.Smev3;
    using SMEV.Utils.Extensions;
    using SMEV.XML.Serialization;
    using SMEV.XML.XML;
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Linq;
    using System.Reflection;
    using System.Text;
    using System.Xml;
    using XmlProcessing;

    public abstract class Smev3XmlFormat : XmlFormat
    {

        #region Constructors

        protected Smev3XmlFormat(XmlDocumentProcessing documentProcessing, IParentXmlFormat parentFormat, XmlElement element)
            : base(documentProcessing, parentFormat, element)
        {

        }

        #endregion

        #region Methods

        /// <summary>
        /// Link in the processing context is parsed with int.Parse, so it must hold an integer
        /// string, or FormatException is thrown before the transport is used.
        /// </summary>
        protected void Smev3SetInfoType(Smev3InfoType infoType)
        {
            var transport = new Smev3Transport(DocumentProcessing.ProcessingContext.СonnectionSettings);
            transport.SetInfoType(int.Parse(DocumentProcessing.ProcessingContext.Link), infoType);
        }

        #region static methods

        /// <summary>
        /// Serializes xml to a UTF-8 string and saves it as an output response for linkIn. The -1
        /// and true arguments are passed unchanged to OutputResponseSave.
        /// </summary>
        protected static void OutputResponseSaveAndSend(ConnectionSettings connectionSettings, int linkIn, Xml xml)
        {
            var xmlString = Serializer.SerializeToXmlString(xml, EncodingExtension.UTF8);
            var transport = new Smev3Transport(connectionSettings);
            transport.OutputResponseSave(-1, linkIn, xmlString, true);
        }

        /// <summary>
        /// Создать объект из встроенного в сборку ресурса
        /// </summary>
        /// <typeparam name="T">Тип целевого объекта</typeparam>
        /// <param name="embeddedResource">Путь к целевому ресурсу в формате Uri</param>
        /// <returns>Десериализованный объект</returns>
        protected static T DeserializeFromEmbeddedResource<T>(string embeddedResource)
        {
            return DeserializeFromEmbeddedResource<T>(embeddedResource, Encoding.UTF8);
        }

        /// <summary>
        /// Создать объект из встроенного в сборку ресурса
        /// </summary>
        /// <typeparam name="T">Тип целевого объекта</typeparam>
        /// <param name="embeddedResource">Путь к целевому ресурсу в формате Uri</param>
        /// <param name="encoding">Кодировка целевого ресурса</param>
        /// <returns>Десериализованный объект</returns>
        protected static T DeserializeFromEmbeddedResource<T>(string embeddedResource, Encoding encoding)
        {
            // The string must be an absolute URI, or the Uri constructor throws
            // UriFormatException.
            var uri = new Uri(embeddedResource);
            return DeserializeFromEmbeddedResource<T>(uri, encoding);
        }

        /// <summary>
        /// Создать объект из встроенного в сборку ресурса
        /// </summary>
        /// <typeparam name="T">Тип целевого объекта</typeparam>
        /// <param name="embeddedResourceUri">Путь к целевому ресурсу</param>
        /// <param name="encoding">Кодировка целевого ресурса</param>
        /// <returns>Десериализованный объект</returns>
        protected static T DeserializeFromEmbeddedResource<T>(Uri embeddedResourceUri, Encoding encoding)
        {
            // The URI host is used as the assembly name to load, and its path names the resource
            // to read.
            var uriAssembly = Assembly.Load(embeddedResourceUri.Host);
            // Leading slashes and backslashes are trimmed, so a path of /Folder/File.xml becomes
            // Folder/File.xml before the resource is read.
            var resourcesName = embeddedResourceUri.AbsolutePath.TrimStart(new[] { '\\', '/' });
            var xmlString = uriAssembly.LoadString(resourcesName, encoding);
            var returnObject = Serializer.DeserializeFromXmlString<T>(xmlString);
            return returnObject;
        }

        /// <summary>
        /// Returns the XML files packed in the first attachment of link. Any further attachments
        /// are ignored, and an empty list comes back when there are no attachments.
        /// </summary>
        protected static List<AttachmentData> GetAttachmentXmlDocuments(ConnectionSettings connectionSettings, int link)
        {
            var returnData = new List<AttachmentData>();
            var transport = new Smev3Transport(connectionSettings);
            var attachmentData = transport.GetAttachments(link);

            if (attachmentData.Count == 0)
                return returnData;

            // The archive library is initialized only once an attachment exists, and before the
            // extractor is created.
            SevenZipLib.Initialize();

            using (var ms = new MemoryStream(attachmentData[0].Data))
            using (var extractor = new SevenZipExtractor(ms))
            {
                foreach (var fileName in extractor.ArchiveFileNames)
                {
                    // The comparison with .xml is case-sensitive, so an entry named DATA.XML gives
                    // the extension .XML and is skipped.
                    if (Path.GetExtension(fileName) != ".xml")
                        continue;

                    using (var ms1 = new MemoryStream())
                    {
                        extractor.ExtractFile(fileName, ms1);
                        ms1.Position = 0;
                        // Each entry's bytes are copied out with ToArray, so they remain usable
                        // after the per-file stream is disposed.
                        var fileZipData = new AttachmentData
                        {
                            FileName = fileName,
                            Data = ms1.ToArray()
                        };

                        returnData.Add(fileZipData);
                    }
                }
            }

            return returnData;
        }

        /// <summary>
        /// Returns true when the element matches any given format. A null array or an empty array
        /// gives false. A null element throws ArgumentNullException from CheckElement as soon as
        /// one format is tested.
        /// </summary>
        protected static bool IsKnownXmlFormat(XmlElement element, params KnownXmlFormat[] formats)
        {
            if (formats == null)
                return false;
            return formats.Any(format => format.CheckElement(element));
        }

        #endregion

        #endregion

        #region Related classes

        /// <summary>
        /// Name and raw bytes of one XML file taken from an attachment archive.
        /// </summary>
        public class AttachmentData
        {
            public string FileName { get; set; }

            public byte[] Data { get; set; }

            /// <summary>
            /// Decodes Data again on every read. StreamReader detects a byte order mark and
            /// otherwise reads UTF-8. A null Data makes the MemoryStream constructor throw
            /// ArgumentNullException.
            /// </summary>
            public string DataString
            {
                get => GetDataString(Data);
            }

            private static string GetDataString(byte[] data)
            {
                using (var ms = new MemoryStream(data))
                using (var reader = new StreamReader(ms))
                {
                    var text = reader.ReadToEnd();
                    return text;
                }
            }
        }


        /// <summary>
        /// One local name and namespace pair that IsKnownXmlFormat tests elements against.
        /// </summary>
        protected class KnownXmlFormat
        {
            #region Properties

            public string LocalName { get; set; }

            public string NamespaceURI { get; set; }

            #endregion

            #region Constructors

            public KnownXmlFormat()
            {

            }

            public KnownXmlFormat(string localName, string namespaceURI)
            {
                LocalName = localName;
                NamespaceURI = namespaceURI;
            }

            #endregion

            #region Methods

            /// <summary>
            /// Both the local name and the namespace URI must match, ignoring case. For example,
            /// element Foo in urn:a matches a format of foo and URN:A. A null LocalName or
            /// NamespaceURI on the format makes Equals return false rather than throw.
            /// </summary>
            public bool CheckElement(XmlElement element)
            {
                if (element == null)
                    throw new ArgumentNullException(nameof(element));

                return element.LocalName.Equals(LocalName, StringComparison.OrdinalIgnoreCase) 
                    && element.NamespaceURI.Equals(NamespaceURI, StringComparison.OrdinalIgnoreCase);
            }

            #endregion
        }

        #endregion
    }
}
