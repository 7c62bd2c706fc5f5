// Stands in for ICSharpCode.TextEditor.TextArea, Caret and TextLocation (SharpDevelop's text editor, not served
// by the package registry): the editing surface, a real RichTextBox. Tab with nothing selected inserts a tab
// character (the editor's own Tab action); with a selection it reaches KeyDown, where callers re-indent it.
using System;
using System.Windows.Forms;
using ICSharpCode.TextEditor.Document;

namespace ICSharpCode.TextEditor
{
    public class TextArea : RichTextBox
    {
        private readonly IDocument m_document;
        private readonly Caret m_caret;
        private readonly SelectionManager m_selectionManager;

        internal TextArea(IDocument document)
        {
            m_document = document;
            m_caret = new Caret(this);
            m_selectionManager = new SelectionManager(this);
            AcceptsTab = true;
            WordWrap = false;
            DetectUrls = false;
            ScrollBars = RichTextBoxScrollBars.Both;
        }

        public IDocument Document { get { return m_document; } }

        public Caret Caret { get { return m_caret; } }

        public SelectionManager SelectionManager { get { return m_selectionManager; } }

        /// <summary>Inserts the text at the caret and puts the caret after it.</summary>
        public void InsertString(string text)
        {
            // This collapses the selection to its start before inserting, so any selected text is
            // kept after the new text. The real InsertString removes the selection first.
            SelectionLength = 0;
            SelectedText = text ?? string.Empty;
        }

        internal int OffsetOf(TextLocation location)
        {
            var lineStart = GetFirstCharIndexFromLine(Math.Max(0, location.Line));
            if (lineStart < 0)
                return TextLength;
            return Math.Min(TextLength, lineStart + Math.Max(0, location.Column));
        }

        internal TextLocation LocationOf(int offset)
        {
            var line = GetLineFromCharIndex(offset);
            var lineStart = GetFirstCharIndexFromLine(line);
            return new TextLocation(offset - Math.Max(0, lineStart), line);
        }

        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {
            if (keyData == Keys.Tab && SelectionLength == 0)
            {
                InsertString("\t");
                return true;
            }
            return base.ProcessCmdKey(ref msg, keyData);
        }

        protected override void OnTextChanged(EventArgs e)
        {
            base.OnTextChanged(e);
            var document = m_document as DefaultDocument;
            if (document != null)
                document.Highlight();
        }
    }

    public class Caret
    {
        private readonly TextArea m_textArea;

        internal Caret(TextArea textArea)
        {
            m_textArea = textArea;
        }

        /// <summary>Zero-based line of the caret.</summary>
        public int Line { get { return Position.Line; } }

        /// <summary>Zero-based column of the caret.</summary>
        public int Column { get { return Position.Column; } }

        public TextLocation Position
        {
            get { return m_textArea.LocationOf(m_textArea.SelectionStart); }
            set
            {
                m_textArea.SelectionStart = m_textArea.OffsetOf(value);
                m_textArea.SelectionLength = 0;
            }
        }

        public int Offset { get { return m_textArea.SelectionStart; } }
    }

    public struct TextLocation
    {
        public TextLocation(int column, int line)
            : this()
        {
            Column = column;
            Line = line;
        }

        public int Column { get; set; }

        public int Line { get; set; }

        public override string ToString()
        {
            return string.Format("(Line {0}, Col {1})", Line, Column);
        }
    }
}
