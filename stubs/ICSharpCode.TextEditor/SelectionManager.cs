// Stands in for ICSharpCode.TextEditor.Document.SelectionManager and ISelection (SharpDevelop's text editor, not
// served by the package registry): the selection of the text area (the RichTextBox selection). The collection
// is empty when nothing is selected, as in the original.
using System.Collections.Generic;

namespace ICSharpCode.TextEditor
{
    public class SelectionManager
    {
        private readonly TextArea m_textArea;

        internal SelectionManager(TextArea textArea)
        {
            m_textArea = textArea;
        }

        public bool HasSomethingSelected { get { return m_textArea.SelectionLength > 0; } }

        public string SelectedText { get { return m_textArea.SelectedText; } }

        public List<ISelection> SelectionCollection
        {
            get
            {
                var selections = new List<ISelection>();
                if (HasSomethingSelected)
                    selections.Add(new DefaultSelection(m_textArea, m_textArea.SelectionStart, m_textArea.SelectionLength));
                return selections;
            }
        }

        public void SetSelection(TextLocation startPosition, TextLocation endPosition)
        {
            var start = m_textArea.OffsetOf(startPosition);
            var end = m_textArea.OffsetOf(endPosition);
            if (end < start)
            {
                var swap = start;
                start = end;
                end = swap;
            }
            m_textArea.Select(start, end - start);
        }

        public void ClearSelection()
        {
            m_textArea.SelectionLength = 0;
        }

        public void RemoveSelectedText()
        {
            if (HasSomethingSelected)
                m_textArea.SelectedText = string.Empty;
        }
    }

    public interface ISelection
    {
        TextLocation StartPosition { get; set; }

        TextLocation EndPosition { get; }

        int Offset { get; }

        int Length { get; }

        string SelectedText { get; }
    }

    /// <summary>
    /// Offset, Length and the text are fixed when SelectionCollection is read, and setting
    /// StartPosition later moves none of them. The real DefaultSelection derives its offset from
    /// StartPosition and reads its text from the document each time.
    /// </summary>
    internal class DefaultSelection : ISelection
    {
        private readonly TextArea m_textArea;
        private readonly string m_text;

        public DefaultSelection(TextArea textArea, int offset, int length)
        {
            m_textArea = textArea;
            Offset = offset;
            Length = length;
            m_text = textArea.Text.Substring(offset, length);
            StartPosition = textArea.LocationOf(offset);
        }

        public TextLocation StartPosition { get; set; }

        public TextLocation EndPosition { get { return m_textArea.LocationOf(Offset + Length); } }

        public int Offset { get; private set; }

        public int Length { get; private set; }

        public string SelectedText { get { return m_text; } }
    }
}
