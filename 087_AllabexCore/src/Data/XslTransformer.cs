using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using System.Xml;
using System.Xml.Linq;
using System.Xml.Xsl;

namespace Allabex.Core.Data
{
    /// <summary>
    /// Transforms an XML file to HTML with an XSLT stylesheet. Stylesheets and the files they import
    /// are read from the local copies of the resource map (URI -> path under the program folder),
    /// from embedded resources (res://assembly/path), from files, or else through the content loader
    /// (for example a web client).
    /// </summary>
    public class XslTransformer
    {
        private readonly Func<string, Task<string>> m_getContent;
        private readonly IDictionary<string, string> m_resources;

        public XslTransformer(Func<string, Task<string>> getContent, IDictionary<string, string> resources)
        {
            m_getContent = getContent;
            m_resources = resources ?? new Dictionary<string, string>();
        }

        /// <summary>
        /// Writes the HTML of the XML file; false when no stylesheet is given or named by the file.
        /// </summary>
        public bool ApplyXslt(ApplyXsltArgs args)
        {
            var xsl = args.Xsl ?? GetStylesheetHref(args.XmlFile);
            if (string.IsNullOrWhiteSpace(xsl))
                return false;

            var resolver = new ContentResolver(this);
            var transform = new XslCompiledTransform();
            using (var reader = XmlReader.Create(new StringReader(GetContent(xsl)), new XmlReaderSettings { DtdProcessing = DtdProcessing.Ignore, XmlResolver = resolver }, xsl))
            {
                transform.Load(reader, new XsltSettings(true, false), resolver);
            }

            args.HtmlFile ??= Path.ChangeExtension(args.XmlFile, ".html");
            using (var writer = XmlWriter.Create(args.HtmlFile, transform.OutputSettings))
            {
                transform.Transform(args.XmlFile, writer);
            }

            return true;
        }

        private static string GetStylesheetHref(string xmlFile)
        {
            var instruction = XDocument.Load(xmlFile).Nodes().OfType<XProcessingInstruction>().FirstOrDefault(pi => pi.Target == "xml-stylesheet");
            if (instruction == null)
                return null;

            const string href = "href=";
            var start = instruction.Data.IndexOf(href, StringComparison.Ordinal);
            if (start < 0)
                return null;

            start += href.Length;
            var quote = instruction.Data[start];
            var end = instruction.Data.IndexOf(quote, start + 1);
            return instruction.Data.Substring(start + 1, end - start - 1);
        }

        private string GetContent(string uri)
        {
            if (m_resources.TryGetValue(uri, out var localPath))
            {
                var path = Path.Combine(AppContext.BaseDirectory, localPath);
                if (File.Exists(path))
                    return File.ReadAllText(path);
            }

            if (Uri.TryCreate(uri, UriKind.Absolute, out var absoluteUri))
            {
                if (absoluteUri.Scheme == "res")
                    return ReadResource(absoluteUri);
                if (absoluteUri.IsFile)
                    return File.ReadAllText(absoluteUri.LocalPath);
            }
            else if (File.Exists(uri))
            {
                return File.ReadAllText(uri);
            }

            return m_getContent(uri).GetAwaiter().GetResult();
        }

        private static string ReadResource(Uri uri)
        {
            var assembly = Assembly.Load(uri.Host);
            var path = Uri.UnescapeDataString(uri.AbsolutePath).TrimStart('/', '\\');
            var resourceName = assembly.GetName().Name + "." + path.Replace(" ", "_").Replace('\\', '.').Replace('/', '.');
            using (var stream = assembly.GetManifestResourceStream(resourceName)
                                ?? throw new FileNotFoundException($"Resource \"{resourceName}\" is not embedded in {assembly.FullName}.", uri.ToString()))
            using (var reader = new StreamReader(stream))
            {
                return reader.ReadToEnd();
            }
        }

        /// <summary>
        /// Reads the files a stylesheet imports or includes the same way as the stylesheet.
        /// </summary>
        private class ContentResolver : XmlUrlResolver
        {
            private readonly XslTransformer m_transformer;

            public ContentResolver(XslTransformer transformer)
            {
                m_transformer = transformer;
            }

            public override object GetEntity(Uri absoluteUri, string role, Type ofObjectToReturn)
            {
                // The text is already decoded: its XML declaration (with its encoding) is dropped and
                // the rest read as UTF-8.
                var text = Regex.Replace(m_transformer.GetContent(absoluteUri.OriginalString), @"^\s*<\?xml[^>]*\?>", string.Empty);
                return new MemoryStream(Encoding.UTF8.GetBytes(text));
            }
        }
    }
}
