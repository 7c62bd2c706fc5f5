// Stands in for ICSharpCode.TextEditor.TextEditorControl (SharpDevelop's text editor, not served by the package
// registry): a control holding one text area (a RichTextBox) with its document.
using System.Drawing;
using System.Windows.Forms;
using ICSharpCode.TextEditor.Document;

namespace ICSharpCode.TextEditor
{
    public class TextEditorControl : UserControl
    {
        private readonly TextAreaControl m_textAreaControl;

        public TextEditorControl()
        {
            var document = new DefaultDocument();
            m_textAreaControl = new TextAreaControl(document) { Dock = DockStyle.Fill };
            document.Attach(m_textAreaControl.TextArea);
            Controls.Add(m_textAreaControl);
            Font = new Font(FontFamily.GenericMonospace, 10f);
        }

        public TextAreaControl ActiveTextAreaControl { get { return m_textAreaControl; } }

        public IDocument Document { get { return m_textAreaControl.TextArea.Document; } }

        /// <summary>
        /// This is only stored: the stub's text area does no automatic indenting, unlike the real
        /// editor, which indents a new line by this style.
        /// </summary>
        public IndentStyle IndentStyle { get; set; }

        public override string Text
        {
            get { return m_textAreaControl.TextArea.Text; }
            set { m_textAreaControl.TextArea.Text = value; }
        }

        public override Font Font
        {
            get { return base.Font; }
            set
            {
                base.Font = value;
                if (m_textAreaControl != null)
                    m_textAreaControl.TextArea.Font = value;
            }
        }
    }

    public class TextAreaControl : Panel
    {
        private readonly TextArea m_textArea;

        internal TextAreaControl(IDocument document)
        {
            m_textArea = new TextArea(document) { Dock = DockStyle.Fill };
            Controls.Add(m_textArea);
        }

        public TextArea TextArea { get { return m_textArea; } }

        public Caret Caret { get { return m_textArea.Caret; } }

        public SelectionManager SelectionManager { get { return m_textArea.SelectionManager; } }
    }
}
