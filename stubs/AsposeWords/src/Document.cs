// Stands in for Aspose.Words (commercial): a Word document loaded from and saved to a real DOCX
// file (Open XML SDK); saving with the .pdf extension or SaveFormat.Pdf writes a real PDF of its text.
using System.Globalization;
using System.Text.RegularExpressions;
using Aspose.Words.Fields;
using Aspose.Words.MailMerging;
using DocumentFormat.OpenXml;
using DocumentFormat.OpenXml.Packaging;
using W = DocumentFormat.OpenXml.Wordprocessing;

namespace Aspose.Words
{
    public class Document : CompositeNode, IDisposable
    {
        private readonly MemoryStream m_stream;

        public Document(string fileName) : base(null, null)
        {
            // Aspose.Words itself opens binary .doc and .dot files, which the check below rejects
            // in this stub.
            var bytes = File.ReadAllBytes(fileName);
            // The binary Word format (an OLE compound file) is not read by the stand-in.
            if (bytes.Length >= 4 && bytes[0] == 0xD0 && bytes[1] == 0xCF && bytes[2] == 0x11 && bytes[3] == 0xE0)
                throw new NotSupportedException($"The binary Word format of '{fileName}' is not supported.");

            m_stream = new MemoryStream();
            m_stream.Write(bytes, 0, bytes.Length);
            m_stream.Position = 0;
            Package = WordprocessingDocument.Open(m_stream, true);
            Document = this;
            Element = Package.MainDocumentPart!.Document;
            MailMerge = new MailMerge(this);
            OriginalLoadFormat = Package.DocumentType switch
            {
                WordprocessingDocumentType.Template => LoadFormat.Dotx,
                WordprocessingDocumentType.MacroEnabledDocument => LoadFormat.Docm,
                WordprocessingDocumentType.MacroEnabledTemplate => LoadFormat.Dotm,
                _ => LoadFormat.Docx
            };
        }

        internal WordprocessingDocument Package { get; }

        internal W.Body BodyElement => ((W.Document)Element).Body;

        public override NodeType NodeType => NodeType.Document;

        public MailMerge MailMerge { get; }

        public LoadFormat OriginalLoadFormat { get; }

        public bool HasMacros => Package.MainDocumentPart!.VbaProjectPart != null;

        public SectionCollection Sections => new SectionCollection(this);

        public Section FirstSection => Sections[0];

        public Range Range => new Range(this);

        public void Save(string fileName)
        {
            // Every extension but .pdf is saved as DOCX in this stub, while Aspose.Words chooses
            // among its many formats, such as .doc, .rtf or .html, by the extension.
            Save(fileName, string.Equals(Path.GetExtension(fileName), ".pdf", StringComparison.OrdinalIgnoreCase) ? SaveFormat.Pdf : SaveFormat.Docx);
        }

        public void Save(string fileName, SaveFormat saveFormat)
        {
            if (saveFormat == SaveFormat.Pdf)
            {
                Saving.PdfWriter.Write(this, fileName);
                return;
            }

            Package.MainDocumentPart!.Document.Save();
            using var file = File.Create(fileName);
            using var copy = Package.Clone(file, true);
            // A template or macro document saved as .docx becomes a plain document.
            if (string.Equals(Path.GetExtension(fileName), ".docx", StringComparison.OrdinalIgnoreCase) && copy.DocumentType != WordprocessingDocumentType.Document)
                copy.ChangeDocumentType(WordprocessingDocumentType.Document);
        }

        /// <summary>
        /// Updates the results of the IF fields: IF left operator right "then" "else", the operands
        /// compared as numbers when both are numbers, else as text.
        /// </summary>
        public void UpdateFields()
        {
            // Only IF fields are recomputed in this stub, while Aspose.Words updates every field
            // type it supports.
            foreach (var field in FieldRef.Find(BodyElement).Where(field => field.Type == FieldType.FieldIf))
            {
                var tokens = Regex.Matches(field.Code, "\"([^\"]*)\"|(\\S+)").Select(match => match.Groups[1].Success ? match.Groups[1].Value : match.Groups[2].Value).ToList();
                if (tokens.Count < 5)
                    continue;
                field.SetResult(Compare(tokens[1], tokens[2], tokens[3]) ? tokens[4] : tokens.Count > 5 ? tokens[5] : string.Empty);
            }
        }

        private static bool Compare(string left, string op, string right)
        {
            var comparison = double.TryParse(left, NumberStyles.Float, CultureInfo.InvariantCulture, out var l) && double.TryParse(right, NumberStyles.Float, CultureInfo.InvariantCulture, out var r)
                ? l.CompareTo(r)
                : string.Compare(left, right, StringComparison.CurrentCulture);
            return op switch
            {
                "=" => comparison == 0,
                "<>" => comparison != 0,
                "<" => comparison < 0,
                "<=" => comparison <= 0,
                ">" => comparison > 0,
                ">=" => comparison >= 0,
                _ => false
            };
        }

        /// <summary>
        /// Gives the copied element the images and links it names in the source document.
        /// </summary>
        internal void ImportRelationships(Document source, OpenXmlElement element)
        {
            if (source == this)
                return;
            var sourcePart = source.Package.MainDocumentPart!;
            var part = Package.MainDocumentPart!;
            foreach (var node in new[] { element }.Concat(element.Descendants()))
            foreach (var attribute in node.GetAttributes().Where(attribute => attribute.NamespaceUri == "http://schemas.openxmlformats.org/officeDocument/2006/relationships"))
            {
                var id = attribute.Value;
                string newId = null;
                var link = sourcePart.HyperlinkRelationships.FirstOrDefault(relationship => relationship.Id == id);
                if (link != null)
                    newId = part.AddHyperlinkRelationship(link.Uri, link.IsExternal).Id;
                else if (sourcePart.Parts.FirstOrDefault(pair => pair.RelationshipId == id).OpenXmlPart is ImagePart image)
                {
                    var copy = part.AddImagePart(image.ContentType);
                    using (var stream = image.GetStream())
                        copy.FeedData(stream);
                    newId = part.GetIdOfPart(copy);
                }
                if (newId != null)
                    node.SetAttribute(new OpenXmlAttribute(attribute.Prefix, attribute.LocalName, attribute.NamespaceUri, newId));
            }
        }

        public void Dispose()
        {
            Package.Dispose();
            m_stream.Dispose();
        }
    }
}
