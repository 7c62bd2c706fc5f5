// Stands in for Aspose.Words (commercial): writes into a document at a cursor (text, fields,
// links, images), moved to merge fields or nodes.
using System.Drawing;
using Aspose.Words.Fields;
using DocumentFormat.OpenXml;
using DocumentFormat.OpenXml.Packaging;
using W = DocumentFormat.OpenXml.Wordprocessing;

namespace Aspose.Words
{
    public class DocumentBuilder
    {
        private readonly Document m_document;
        // An empty run the inserted content goes before.
        private W.Run m_cursor;
        private OpenXmlElement m_currentNode;

        public DocumentBuilder(Document doc)
        {
            m_document = doc;
            var paragraph = doc.BodyElement.Descendants<W.Paragraph>().FirstOrDefault();
            if (paragraph == null)
            {
                paragraph = new W.Paragraph();
                doc.BodyElement.InsertAt(paragraph, 0);
            }
            MoveToParagraphStart(paragraph);
        }

        public Document Document => m_document;

        public Font Font { get; } = new Font();

        public Paragraph CurrentParagraph => new Paragraph(m_document, m_cursor.Ancestors<W.Paragraph>().First());

        public Node CurrentNode => Node.Create(m_document, m_currentNode ?? m_cursor.NextSibling() ?? m_cursor);

        /// <summary>
        /// Always the first section in this stub, while Aspose.Words gives the section that holds
        /// the cursor.
        /// </summary>
        public Section CurrentSection => m_document.Sections[0];

        public bool MoveToMergeField(string fieldName)
        {
            return MoveToMergeField(fieldName, true, true);
        }

        /// <summary>
        /// Moves the cursor before (or after) the first merge field of the name, and removes the field
        /// when asked.
        /// </summary>
        public bool MoveToMergeField(string fieldName, bool isAfter, bool deleteField)
        {
            var field = FieldRef.Find(m_document.BodyElement).FirstOrDefault(f => string.Equals(f.Name, fieldName, StringComparison.OrdinalIgnoreCase));
            if (field == null)
                return false;

            var cursor = new W.Run();
            if (isAfter)
                field.Elements[^1].InsertAfterSelf(cursor);
            else
                field.First.InsertBeforeSelf(cursor);
            SetCursor(cursor);
            m_currentNode = deleteField ? null : field.First;
            if (deleteField)
                field.Remove();
            return true;
        }

        /// <summary>
        /// Moves the cursor to the end of the last paragraph of the body.
        /// </summary>
        public void MoveToDocumentEnd()
        {
            m_currentNode = null;
            var paragraph = m_document.BodyElement.Elements<W.Paragraph>().LastOrDefault();
            if (paragraph == null)
            {
                paragraph = new W.Paragraph();
                m_document.BodyElement.InsertBefore(paragraph, m_document.BodyElement.GetFirstChild<W.SectionProperties>());
            }
            var cursor = new W.Run();
            paragraph.AppendChild(cursor);
            SetCursor(cursor);
        }

        public void MoveTo(Node node)
        {
            m_currentNode = null;
            switch (node.Element)
            {
                case W.Paragraph paragraph:
                    MoveToParagraphStart(paragraph);
                    break;
                case W.Table or W.TableRow or W.TableCell:
                    MoveToParagraphStart(node.Element.Descendants<W.Paragraph>().First());
                    break;
                default:
                    var cursor = new W.Run();
                    node.Element.InsertBeforeSelf(cursor);
                    SetCursor(cursor);
                    break;
            }
        }

        public void Write(string text)
        {
            Insert(FieldRef.CreateRun(text, Font.ToRunProperties()));
        }

        public void Writeln(string text)
        {
            Write(text);
            // A line break inside the same paragraph is inserted in this stub, while Aspose.Words'
            // Writeln ends the paragraph with a paragraph break.
            Insert(new W.Run(new W.Break()));
        }

        public Field InsertField(string fieldCode)
        {
            var field = new W.SimpleField { Instruction = " " + fieldCode.Trim() + " " };
            // The result is left empty and a simple field is written in this stub, while
            // Aspose.Words inserts field start, separator and end nodes and computes the result.
            field.AppendChild(new W.Run(new W.Text(string.Empty)));
            Insert(field);
            return new Field(FieldRef.Find(field)[0]);
        }

        /// <summary>
        /// Inserts a link shown as the text: to a bookmark of the document or to the address.
        /// </summary>
        public Field InsertHyperlink(string urlDisplayText, string urlOrBookmark, bool isBookmark)
        {
            var code = isBookmark ? $"HYPERLINK \\l \"{urlOrBookmark}\"" : $"HYPERLINK \"{urlOrBookmark}\"";
            var field = new W.SimpleField { Instruction = " " + code + " " };
            var properties = Font.ToRunProperties() ?? new W.RunProperties();
            // The Hyperlink style is added in this stub when the font gives no style, while
            // Aspose.Words formats the display text only with the builder's font.
            if (properties.RunStyle == null)
                properties.RunStyle = new W.RunStyle { Val = "Hyperlink" };
            field.AppendChild(FieldRef.CreateRun(urlDisplayText, properties));
            Insert(field);
            return new Field(FieldRef.Find(field)[0]);
        }

        /// <summary>
        /// Inserts the image (as PNG) inline, at the size given in points.
        /// </summary>
        public Node InsertImage(Image image, double width, double height)
        {
            var part = m_document.Package.MainDocumentPart!;
            var imagePart = part.AddImagePart(ImagePartType.Png);
            using (var stream = new MemoryStream())
            {
                image.Save(stream, System.Drawing.Imaging.ImageFormat.Png);
                stream.Position = 0;
                imagePart.FeedData(stream);
            }
            var id = part.GetIdOfPart(imagePart);
            long cx = (long)(width * 12700), cy = (long)(height * 12700);
            var number = (uint)(part.Document.Descendants<DocumentFormat.OpenXml.Drawing.Wordprocessing.DocProperties>().Count() + 1);
            var drawing = new W.Drawing(
                new DocumentFormat.OpenXml.Drawing.Wordprocessing.Inline(
                    new DocumentFormat.OpenXml.Drawing.Wordprocessing.Extent { Cx = cx, Cy = cy },
                    new DocumentFormat.OpenXml.Drawing.Wordprocessing.DocProperties { Id = number, Name = "Picture " + number },
                    new DocumentFormat.OpenXml.Drawing.Graphic(
                        new DocumentFormat.OpenXml.Drawing.GraphicData(
                            new DocumentFormat.OpenXml.Drawing.Pictures.Picture(
                                new DocumentFormat.OpenXml.Drawing.Pictures.NonVisualPictureProperties(
                                    new DocumentFormat.OpenXml.Drawing.Pictures.NonVisualDrawingProperties { Id = number, Name = "image" + number + ".png" },
                                    new DocumentFormat.OpenXml.Drawing.Pictures.NonVisualPictureDrawingProperties()),
                                new DocumentFormat.OpenXml.Drawing.Pictures.BlipFill(
                                    new DocumentFormat.OpenXml.Drawing.Blip { Embed = id },
                                    new DocumentFormat.OpenXml.Drawing.Stretch(new DocumentFormat.OpenXml.Drawing.FillRectangle())),
                                new DocumentFormat.OpenXml.Drawing.Pictures.ShapeProperties(
                                    new DocumentFormat.OpenXml.Drawing.Transform2D(
                                        new DocumentFormat.OpenXml.Drawing.Offset { X = 0, Y = 0 },
                                        new DocumentFormat.OpenXml.Drawing.Extents { Cx = cx, Cy = cy }),
                                    new DocumentFormat.OpenXml.Drawing.PresetGeometry { Preset = DocumentFormat.OpenXml.Drawing.ShapeTypeValues.Rectangle })))
                        { Uri = "http://schemas.openxmlformats.org/drawingml/2006/picture" })));
            var run = new W.Run(drawing);
            Insert(run);
            return Node.Create(m_document, run);
        }

        private void Insert(OpenXmlElement element)
        {
            m_cursor.InsertBeforeSelf(element);
        }

        private void MoveToParagraphStart(W.Paragraph paragraph)
        {
            var cursor = new W.Run();
            paragraph.InsertAt(cursor, paragraph.ParagraphProperties != null ? 1 : 0);
            SetCursor(cursor);
        }

        private void SetCursor(W.Run cursor)
        {
            // An earlier cursor that nothing was written into leaves no trace.
            if (m_cursor != null && !m_cursor.HasChildren && m_cursor.Parent != null)
                m_cursor.Remove();
            m_cursor = cursor;
        }
    }

    public class Font
    {
        public Color Color { get; set; } = Color.Empty;

        public StyleIdentifier StyleIdentifier { get; set; }

        internal W.RunProperties ToRunProperties()
        {
            if (Color.IsEmpty && StyleIdentifier == StyleIdentifier.Normal)
                return null;
            var properties = new W.RunProperties();
            if (StyleIdentifier == StyleIdentifier.Hyperlink)
                properties.RunStyle = new W.RunStyle { Val = "Hyperlink" };
            if (!Color.IsEmpty)
                properties.Color = new W.Color { Val = $"{Color.R:X2}{Color.G:X2}{Color.B:X2}" };
            return properties;
        }
    }
}
