// Stands in for Aspose.Words (commercial): the document tree 049's print services walk, over the
// elements of a real DOCX file (Open XML SDK).
using DocumentFormat.OpenXml;
using W = DocumentFormat.OpenXml.Wordprocessing;

namespace Aspose.Words
{
    public class Node
    {
        internal Node(Document document, OpenXmlElement element)
        {
            Document = document;
            Element = element;
        }

        internal OpenXmlElement Element { get; set; }

        public Document Document { get; internal set; }

        /// <summary>
        /// Runs that hold a separate or end field char give Run here, whereas Aspose.Words has
        /// FieldSeparator and FieldEnd node types for them.
        /// </summary>
        public virtual NodeType NodeType => Element switch
        {
            W.Paragraph => NodeType.Paragraph,
            W.Table => NodeType.Table,
            W.TableRow => NodeType.Row,
            W.TableCell => NodeType.Cell,
            W.Body => NodeType.Body,
            W.Run run when run.GetFirstChild<W.FieldChar>()?.FieldCharType?.Value == W.FieldCharValues.Begin => NodeType.FieldStart,
            W.SimpleField => NodeType.FieldStart,
            W.Run => NodeType.Run,
            _ => NodeType.Other
        };

        public CompositeNode ParentNode => Element.Parent == null ? null : Create(Document, Element.Parent) as CompositeNode;

        public Node NextSibling => Element.NextSibling() is { } next && next is not W.SectionProperties ? Create(Document, next) : null;

        public void Remove()
        {
            Element.Remove();
        }

        /// <summary>
        /// Only the w:t text, with no paragraph marks, whereas Aspose.Words's GetText ends each
        /// paragraph with a carriage return.
        /// </summary>
        public string GetText()
        {
            return string.Concat(Element.Descendants<W.Text>().Select(text => text.Text));
        }

        internal static Node Create(Document document, OpenXmlElement element)
        {
            return element switch
            {
                W.Document => document,
                W.Paragraph => new Paragraph(document, element),
                W.Body => new Body(document, element),
                W.Table or W.TableRow or W.TableCell or W.Hyperlink or W.SimpleField => new CompositeNode(document, element),
                _ => new Node(document, element)
            };
        }
    }

    public class CompositeNode : Node
    {
        internal CompositeNode(Document document, OpenXmlElement element) : base(document, element)
        {
        }

        public virtual bool HasChildNodes => Element.HasChildren;

        public NodeCollection GetChildNodes(NodeType nodeType, bool isDeep)
        {
            var elements = isDeep ? Element.Descendants() : Element.ChildElements;
            return new NodeCollection(elements.Where(element => element is not W.SectionProperties && element is not W.ParagraphProperties)
                .Select(element => Create(Document, element))
                .Where(node => nodeType == NodeType.Any || node.NodeType == nodeType)
                .ToList());
        }

        public Node AppendChild(Node newChild)
        {
            // The section properties stay the last child of the body.
            if (Element.LastChild is W.SectionProperties properties)
                properties.InsertBeforeSelf(newChild.Element);
            else
                Element.AppendChild(newChild.Element);
            // A node from another document is accepted and relabelled here, whereas Aspose.Words
            // throws unless the node was brought over with NodeImporter.
            newChild.Document = Document;
            return newChild;
        }

        public Node InsertBefore(Node newChild, Node refChild)
        {
            if (refChild == null)
                return AppendChild(newChild);
            refChild.Element.InsertBeforeSelf(newChild.Element);
            newChild.Document = Document;
            return newChild;
        }

        public Node InsertAfter(Node newChild, Node refChild)
        {
            if (refChild == null)
            {
                Element.InsertAt(newChild.Element, Element.FirstChild is W.ParagraphProperties ? 1 : 0);
                newChild.Document = Document;
                return newChild;
            }
            refChild.Element.InsertAfterSelf(newChild.Element);
            newChild.Document = Document;
            return newChild;
        }
    }

    public class Paragraph : CompositeNode
    {
        internal Paragraph(Document document, OpenXmlElement element) : base(document, element)
        {
        }

        public override bool HasChildNodes => Element.ChildElements.Any(child => child is not W.ParagraphProperties);

        /// <summary>
        /// The last paragraph of the body (before the section properties).
        /// </summary>
        public bool IsEndOfSection => Element.Parent is W.Body && (Element.NextSibling() == null || Element.NextSibling() is W.SectionProperties);
    }

    public class Body : CompositeNode
    {
        internal Body(Document document, OpenXmlElement element) : base(document, element)
        {
        }
    }

    public class NodeCollection
    {
        private readonly List<Node> m_nodes;

        internal NodeCollection(List<Node> nodes)
        {
            m_nodes = nodes;
        }

        public int Count => m_nodes.Count;

        public Node this[int index] => m_nodes[index];
    }

    /// <summary>
    /// The body of a document and its page settings; the stand-in keeps a document's body as one section.
    /// </summary>
    public class Section : Node
    {
        internal Section(Document document) : base(document, document.Element.Descendants<W.Body>().First())
        {
        }

        public Body Body => new Body(Document, Element);

        /// <summary>
        /// Each read builds a new PageSetup, and its setters never write back to the file, unlike
        /// Aspose.Words, where setting page setup changes the section.
        /// </summary>
        public PageSetup PageSetup => new PageSetup(Element.Elements<W.SectionProperties>().LastOrDefault());
    }

    public class SectionCollection
    {
        private readonly Document m_document;

        internal SectionCollection(Document document)
        {
            m_document = document;
        }

        /// <summary>
        /// Always one section here, whereas in Aspose.Words a document has a section for each
        /// section break.
        /// </summary>
        public int Count => 1;

        public Section this[int index] => index == 0 ? new Section(m_document) : throw new ArgumentOutOfRangeException(nameof(index));
    }

    /// <summary>
    /// Page size and margins of a section, in points (twentieths of a point in the file).
    /// </summary>
    public class PageSetup
    {
        internal PageSetup(W.SectionProperties properties)
        {
            var size = properties?.GetFirstChild<W.PageSize>();
            var margin = properties?.GetFirstChild<W.PageMargin>();
            PageHeight = size?.Height?.Value is { } height ? height / 20.0 : 841.9;
            PageWidth = size?.Width?.Value is { } width ? width / 20.0 : 595.3;
            HeaderDistance = margin?.Header?.Value is { } header ? header / 20.0 : 35.4;
            FooterDistance = margin?.Footer?.Value is { } footer ? footer / 20.0 : 35.4;
            TopMargin = margin?.Top?.Value is { } top ? top / 20.0 : 56.7;
        }

        public double PageHeight { get; set; }

        public double PageWidth { get; set; }

        public double HeaderDistance { get; set; }

        public double FooterDistance { get; set; }

        public double TopMargin { get; set; }
    }

    /// <summary>
    /// Copies nodes of one document into another, with the images and links they name.
    /// </summary>
    public class NodeImporter
    {
        private readonly Document m_source;
        private readonly Document m_destination;

        /// <summary>
        /// importFormatMode is ignored here, whereas Aspose.Words uses it to decide which styles
        /// the imported nodes keep.
        /// </summary>
        public NodeImporter(Document srcDoc, Document dstDoc, ImportFormatMode importFormatMode)
        {
            m_source = srcDoc;
            m_destination = dstDoc;
        }

        public Node ImportNode(Node srcNode, bool isImportChildren)
        {
            var copy = srcNode.Element.CloneNode(isImportChildren);
            m_destination.ImportRelationships(m_source, copy);
            return Node.Create(m_destination, copy);
        }
    }
}
