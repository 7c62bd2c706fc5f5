// Stands in for ICSharpCode.TextEditor.Actions.SelectWholeDocument (SharpDevelop's text editor, not served by the
// package registry): the editor's Ctrl+A action: selects the whole text.
namespace ICSharpCode.TextEditor.Actions
{
    public class SelectWholeDocument
    {
        public void Execute(TextArea textArea)
        {
            textArea.SelectAll();
        }
    }
}
