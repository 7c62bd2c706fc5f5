// Stands in for Aspose.Words (commercial): the page layout of a document. The stand-in has no
// layout engine: it places each paragraph of the body on one line of the page's height
// (LineHeight points) from the top margin, and counts pages by the usable height.
using W = DocumentFormat.OpenXml.Wordprocessing;

namespace Aspose.Words.Layout
{
    public class LayoutCollector
    {
        internal const float LineHeight = 14.4f;
        private readonly Document m_document;

        public LayoutCollector(Document doc)
        {
            m_document = doc;
        }

        public Document Document => m_document;

        public int GetStartPageIndex(Node node)
        {
            var setup = m_document.Sections[0].PageSetup;
            var perPage = Math.Max(1, (int)((setup.PageHeight - 2 * setup.TopMargin) / LineHeight));
            return LineOf(node) / perPage + 1;
        }

        public object GetEntity(Node node)
        {
            return node;
        }

        internal int LineOf(Node node)
        {
            var paragraph = node.Element as W.Paragraph ?? node.Element.Ancestors<W.Paragraph>().FirstOrDefault();
            var paragraphs = m_document.BodyElement.Descendants<W.Paragraph>().ToList();
            return Math.Max(0, paragraphs.IndexOf(paragraph));
        }
    }

    public class LayoutEnumerator
    {
        private readonly Document m_document;
        private object m_current;

        public LayoutEnumerator(Document doc)
        {
            m_document = doc;
        }

        public object Current
        {
            get => m_current;
            set => m_current = value;
        }

        /// <summary>
        /// Where the current entity lies on its page, in points.
        /// </summary>
        public System.Drawing.RectangleF Rectangle
        {
            get
            {
                var setup = m_document.Sections[0].PageSetup;
                var collector = new LayoutCollector(m_document);
                var node = (Node)m_current;
                var perPage = Math.Max(1, (int)((setup.PageHeight - 2 * setup.TopMargin) / LayoutCollector.LineHeight));
                var line = collector.LineOf(node) % perPage;
                return new System.Drawing.RectangleF((float)setup.TopMargin, (float)setup.TopMargin + line * LayoutCollector.LineHeight,
                    (float)(setup.PageWidth - 2 * setup.TopMargin), LayoutCollector.LineHeight);
            }
        }
    }
}
