// Stands in for ICSharpCode.TextEditor.Document.IDocument, UndoStack, IndentStyle and the highlighting strategy
// (SharpDevelop's text editor, not served by the package registry): the document of a text area; its
// highlighting strategy colours the words, comments and strings its syntax mode names.
using System.Drawing;
using System.Text.RegularExpressions;

namespace ICSharpCode.TextEditor.Document
{
    public enum IndentStyle { None, Auto, Smart }

    public interface IDocument
    {
        IHighlightingStrategy HighlightingStrategy { get; set; }

        UndoStack UndoStack { get; }

        string TextContent { get; set; }

        int TextLength { get; }
    }

    /// <summary>Groups edits: while a group is open, the edits are one step for undo.</summary>
    public class UndoStack
    {
        private readonly TextArea m_textArea;
        private int m_depth;

        internal UndoStack(TextArea textArea)
        {
            m_textArea = textArea;
        }

        public bool InGroup { get { return m_depth > 0; } }

        public bool CanUndo { get { return m_textArea != null && m_textArea.CanUndo; } }

        /// <summary>
        /// The depth is only counted and edits inside a group are not merged. Undo below takes back
        /// the RichTextBox's own last step, unlike the real UndoStack, which undoes a whole group
        /// at once.
        /// </summary>
        public void StartUndoGroup()
        {
            m_depth++;
        }

        /// <summary>
        /// Closing a group when none is open is ignored here, whereas the real UndoStack throws
        /// InvalidOperationException.
        /// </summary>
        public void EndUndoGroup()
        {
            if (m_depth > 0)
                m_depth--;
        }

        public void Undo()
        {
            if (m_textArea != null)
                m_textArea.Undo();
        }
    }

    internal class DefaultDocument : IDocument
    {
        private TextArea m_textArea;
        private UndoStack m_undoStack;
        private IHighlightingStrategy m_strategy;
        private bool m_highlighting;

        internal void Attach(TextArea textArea)
        {
            m_textArea = textArea;
            m_undoStack = new UndoStack(textArea);
        }

        public IHighlightingStrategy HighlightingStrategy
        {
            get { return m_strategy; }
            set
            {
                m_strategy = value;
                Highlight();
            }
        }

        public UndoStack UndoStack { get { return m_undoStack; } }

        public string TextContent
        {
            get { return m_textArea.Text; }
            set { m_textArea.Text = value; }
        }

        public int TextLength { get { return m_textArea.TextLength; } }

        /// <summary>Colours the whole text by the strategy, keeping the caret and selection.</summary>
        internal void Highlight()
        {
            var strategy = m_strategy as DefaultHighlightingStrategy;
            if (strategy == null || m_highlighting || m_textArea == null)
                return;
            m_highlighting = true;
            var start = m_textArea.SelectionStart;
            var length = m_textArea.SelectionLength;
            try
            {
                var text = m_textArea.Text;
                m_textArea.SelectAll();
                m_textArea.SelectionColor = m_textArea.ForeColor;
                foreach (var rule in strategy.Rules)
                {
                    foreach (Match match in rule.Pattern.Matches(text))
                    {
                        m_textArea.Select(match.Index, match.Length);
                        m_textArea.SelectionColor = rule.Color;
                    }
                }
            }
            finally
            {
                m_textArea.Select(start, length);
                m_highlighting = false;
            }
        }
    }

    public interface IHighlightingStrategy
    {
        string Name { get; }

        string[] Extensions { get; }
    }

    internal class HighlightingRule
    {
        public HighlightingRule(Regex pattern, Color color)
        {
            Pattern = pattern;
            Color = color;
        }

        public Regex Pattern { get; private set; }

        public Color Color { get; private set; }
    }

    internal class DefaultHighlightingStrategy : IHighlightingStrategy
    {
        public DefaultHighlightingStrategy(string name, string[] extensions)
        {
            Name = name;
            Extensions = extensions;
            Rules = new System.Collections.Generic.List<HighlightingRule>();
        }

        public string Name { get; private set; }

        public string[] Extensions { get; private set; }

        /// <summary>In order: later rules win (comments and strings are added after the keywords).</summary>
        public System.Collections.Generic.List<HighlightingRule> Rules { get; private set; }
    }
}
