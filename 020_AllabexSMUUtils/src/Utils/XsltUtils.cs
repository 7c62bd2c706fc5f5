/*
 * Applies XSLT stylesheets to XML files and writes the result to a file, choosing the stylesheet
 * either from an explicit URI or from the input's xml-stylesheet processing instruction. The
 * public entry points all end in ApplyXslt, which checks the arguments, builds an
 * XslCompiledTransform with document() and script enabled, loads the stylesheet and then runs the
 * transform, always in that order. The three nested resolvers decide where referenced resources
 * come from: embedded assembly resources, content fetched through a GetContent delegate via
 * WebResourcesCache, or files in the input's directory. ToStream turns fetched text into the
 * stream a resolver must return.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Reflection;
using System.Text;
using System.Text.RegularExpressions;
using System.Xml;
using System.Xml.Xsl;

namespace Allabex.SMU.Utils.Utils
{
    /// <summary>
    /// Вспомогательные функции для работы с XSLT преобразованиями
    /// </summary>
    public static class XsltUtils
    {
        /// <summary>
        /// Resolves a URI whose host is an assembly name and whose path names a resource in it,
        /// returning the manifest resource stream. For example, a path of "/Styles/a.xsl" is
        /// trimmed to "Styles/a.xsl" before ResourceUtils builds the full resource name. A missing
        /// resource throws instead of returning null, so the XSLT load fails at once.
        /// </summary>
        public class EmbeddedResourceResolver : XmlUrlResolver
        {
            #region Public methods

            /// <summary>
            /// Сопоставляет заданный URI внедренному ресурсу <paramref name="absoluteUri"/>
            /// </summary>
            /// <returns>
            /// Объект, соответствующий ресурсу, идентифицируемому uri. Возвращаемый объект должен иметь тип <paramref name="ofObjectToReturn"/>. Инфраструктура .NET Framework поддерживает объекты <see cref="T:System.IO.Stream"/> следующих типов: <see cref="T:System.Object"/>, <see cref="T:System.IO.Stream"/> В случае с .NET Framework 1.0 и .NET Framework 1.1 единственным поддерживаемым типом является <see cref="T:System.IO.Stream"/>.
            /// </returns>
            /// <param name="absoluteUri">URI внедренного ресурса XSL файла при преобразовании</param>
            /// <param name="role">Не используется</param>
            /// <param name="ofObjectToReturn">Не используется</param>
            public override object GetEntity(Uri absoluteUri, string role, Type ofObjectToReturn)
            {
                Assembly requestedAssembly = Assembly.Load(absoluteUri.Host);
                string name = absoluteUri.AbsolutePath.TrimStart('\\', '/');
                string fullResourceName = ResourceUtils.MakeFullResourceName(requestedAssembly, name);
                Stream stream = requestedAssembly.GetManifestResourceStream(fullResourceName);
                if (stream == null)
                {
                    string msg = string.Format(@"Stream of resource ""{0}"" is null.", fullResourceName);
                    throw new Exception(msg);
                }
                return stream;
            }

            #endregion
        }

        /// <summary>
        /// Fetches each resource by its absolute URI through WebResourcesCache with the given
        /// delegate, and encodes the returned text with Encoding into a stream. Encoding has no
        /// default here, so callers set it, as ApplyXmlStylesheetProcessingInstruction does with
        /// code page 1251.
        /// </summary>
        public class WebResolver : XmlResolver
        {
            #region Ctors

            /// <summary>
            /// Инициализирует экземпляр класса <see cref="WebResolver"/> таким образом, что при преобразовании распознаются внешние ссылки на документы в сети.
            /// </summary>
            public WebResolver(GetContent getContent)
            {
                GetContent = getContent;
            }

            #endregion

            #region Properties (public)

            public GetContent GetContent { get; private set; }

            public Encoding Encoding { get; set; }

            #endregion

            #region Public methods

            public override object GetEntity(Uri absoluteUri, string role, Type ofObjectToReturn)
            {
                string content = WebResourcesCache.GetResource(GetContent, absoluteUri.AbsoluteUri);
                return ToStream(Encoding, content);
            }

            /// <summary>
            /// Supplied credentials are ignored; only the setter exists.
            /// </summary>
            public override ICredentials Credentials
            {
                set { }
            }

            #endregion
        }


        public class XsltDocumentResolver : XmlResolver
        {
            #region Fields

            private Encoding _encoding;
            private string _pathName;

            #endregion

            #region Properties (public)

            public Encoding Encoding
            {
                get
                {
                    // When no encoding is set, UTF-8 without a byte order mark is used both to
                    // read the file and to re-encode it in ToStream.
                    return _encoding ?? new UTF8Encoding(false);
                }
                set { _encoding = value; }
            }

            public string PathName
            {
                get { return _pathName ?? ""; }
                set { _pathName = value; }
            }

            #endregion

            #region Public methods

            public override object GetEntity(Uri absoluteUri, string role, Type ofObjectToReturn)
            {
                string file = Path.GetFileName(absoluteUri.AbsolutePath);
                string fileName = Path.Combine(PathName, file);
                string content = File.ReadAllText(fileName, Encoding);
                return ToStream(Encoding, content);
            }

            public override ICredentials Credentials
            {
                set { }
            }

            #endregion
        }

        #region Private methods

        /// <summary>
        /// Null or empty text yields an empty stream rather than throwing, so an empty resource
        /// reaches the XSLT engine as an empty document.
        /// </summary>
        private static Stream ToStream(Encoding encoding, string str)
        {
            if (string.IsNullOrEmpty(str))
            {
                return new MemoryStream();
            }

            byte[] bytes = encoding.GetBytes(str);
            return new MemoryStream(bytes, 0, bytes.Length);
        }

        #endregion

        /// <summary>
        /// Checks the override map before the normal path: if the stylesheet URI found in the input
        /// is a key, the mapped embedded resource URI is applied instead, and true is returned.
        /// Otherwise it falls back to the web overload, which returns false when the input has no
        /// stylesheet reference.
        /// </summary>
        public static bool ApplyXmlStylesheetProcessingInstruction(
            string inputUri,
            string resultsFile,
            Dictionary<string, string> overrideWebUriToEmbeddedUri,
            GetContent getContent)
        {
            string stylesheetUri = GetProcessingInstructionXmlStylesheetUri(inputUri);

            // A null map or missing stylesheet URI skips the lookup, since ContainsKey would throw
            // on a null key.
            if (overrideWebUriToEmbeddedUri != null && stylesheetUri != null && overrideWebUriToEmbeddedUri.ContainsKey(stylesheetUri))
            {
                string embeddedUri = overrideWebUriToEmbeddedUri[stylesheetUri];

                ApplyEmbeddedXsl(inputUri, resultsFile, embeddedUri);

                return true;
            }
            else
            {
                return ApplyXmlStylesheetProcessingInstruction(inputUri, resultsFile, getContent);
            }
        }

        public static bool ApplyXmlStylesheetProcessingInstruction(
            string inputUri,
            string resultsFile,
            GetContent getContent)
        {
            string stylesheetUri = GetProcessingInstructionXmlStylesheetUri(inputUri);
            // Covers both a missing instruction (null) and an instruction without a double-quoted
            // href (empty string), so nothing is transformed in either case.
            if (string.IsNullOrEmpty(stylesheetUri))
            {
                return false;
            }

            WebResolver webResolver = new WebResolver(getContent) {Encoding = Encoding.GetEncoding(1251)};
            ApplyXslt(inputUri, resultsFile, stylesheetUri, webResolver);
            return true;
        }

        public static string GetProcessingInstructionXmlStylesheetUri(string xmlFile)
        {
            if (string.IsNullOrEmpty(xmlFile))
            {
                throw new ArgumentNullException("xmlFile");
            }

            // The document is loaded with no resolver so that external DTDs or entities in the
            // input are not fetched just to read the processing instruction.
            XmlDocument sourceXml = new XmlDocument();
            sourceXml.XmlResolver = null;
            sourceXml.Load(xmlFile);
            // The XPath is evaluated against the document node, so only an instruction at the top
            // level of the document is found, and only the first one.
            XmlProcessingInstruction processingInstruction =
                sourceXml.SelectSingleNode("processing-instruction('xml-stylesheet')") as XmlProcessingInstruction;

            if (processingInstruction == null || string.IsNullOrEmpty(processingInstruction.Data))
            {
                return null;
            }

            // Takes the first double-quoted href value, e.g. data 'type="text/xsl" href="s.xsl"'
            // yields "s.xsl". A single-quoted or absent href makes the match fail and Value is the
            // empty string.
            string xslUrl = Regex.Match(processingInstruction.Data, "href=\"(?<url>.*?)\"").Groups["url"].Value;
            return xslUrl;
        }

        public static void ApplyEmbeddedXsl(string inputUri, string resultsFile, string stylesheetUri)
        {
            EmbeddedResourceResolver resolver = new EmbeddedResourceResolver();
            ApplyXslt(inputUri, resultsFile, stylesheetUri, resolver);
        }

        public static void ApplyXslt(
            string inputUri,
            string resultsFile,
            string stylesheetUri,
            XmlResolver resolver)
        {
            if (string.IsNullOrEmpty(inputUri))
            {
                throw new ArgumentNullException("inputUri");
            }
            if (string.IsNullOrEmpty(resultsFile))
            {
                throw new ArgumentNullException("resultsFile");
            }
            if (string.IsNullOrEmpty(stylesheetUri))
            {
                throw new ArgumentNullException("stylesheetUri");
            }

            // The stylesheet is loaded with the caller's resolver, while the transform is given a
            // null document resolver, so Transform substitutes an XsltDocumentResolver rooted at
            // the input's directory.
            ApplyXslt((xslt, xsltSettings) => LoadStylesheet(stylesheetUri, xslt, xsltSettings, resolver),
                xslt => Transform(inputUri, resultsFile, xslt, null));
        }

        #region Private methods

        /// <summary>
        /// The output writer takes the stylesheet's OutputSettings, so xsl:output controls encoding
        /// and indentation of resultsFile. No XSLT arguments are passed.
        /// </summary>
        private static void Transform(string inputUri, string resultsFile, XslCompiledTransform xslt, XmlResolver documentResolver)
        {
            if (documentResolver == null)
            {
                // NOTE Все ссылки на xslt-файлы внутри исходного файла должны быть относительными
                documentResolver = new XsltDocumentResolver { PathName = Path.GetDirectoryName(inputUri) };
            }
            using (XmlReader xmlReader = XmlReader.Create(inputUri))
            {
                using (XmlWriter xmlWriter = XmlWriter.Create(resultsFile, xslt.OutputSettings))
                {
                    xslt.Transform(xmlReader, null, xmlWriter, documentResolver);
                }
            }
        }

        private static void LoadStylesheet(string stylesheetUri, XslCompiledTransform xslt, XsltSettings xsltSettings,
            XmlResolver resolver)
        {
            // DTD parsing is enabled so stylesheets that declare a DTD can load, and the same
            // resolver serves both the reader and xslt.Load so includes and imports come from the
            // same source as the stylesheet itself.
            XmlReaderSettings readerSettings = new XmlReaderSettings {DtdProcessing = DtdProcessing.Parse, XmlResolver = resolver};
            using (XmlReader reader = XmlReader.Create(stylesheetUri, readerSettings))
            {
                xslt.Load(reader, xsltSettings, resolver);
            }
        }

        private static void ApplyXslt(
            Action<XslCompiledTransform, XsltSettings> loadStylesheet,
            Action<XslCompiledTransform> transform)
        {
            if (loadStylesheet == null)
            {
                throw new ArgumentNullException("loadStylesheet");
            }
            if (transform == null)
            {
                throw new ArgumentNullException("transform");
            }

            XslCompiledTransform xslt = new XslCompiledTransform();
            // Enables the document() function and embedded script blocks, which the stylesheets
            // loaded here may use.
            XsltSettings xsltSettings = new XsltSettings(true, true);

            // Loading must finish before transform runs, because the transform reads the compiled
            // stylesheet and its OutputSettings.
            loadStylesheet(xslt, xsltSettings);
            transform(xslt);
        }

        #endregion
    }
}
