// Stands in for ICSharpCode.TextEditor.Actions.Delete (SharpDevelop's text editor, not served by the package
// registry): the editor's Delete key action: removes the selection, or the character after the caret.
namespace ICSharpCode.TextEditor.Actions
{
    public class Delete
    {
        public void Execute(TextArea textArea)
        {
            if (textArea.SelectionManager.HasSomethingSelected)
            {
                textArea.SelectionManager.RemoveSelectedText();
                return;
            }
            var offset = textArea.SelectionStart;
            if (offset < textArea.TextLength)
            {
                textArea.Select(offset, 1);
                textArea.SelectedText = string.Empty;
            }
        }
    }
}
