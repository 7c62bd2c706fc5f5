/*
 * Plain editor button: both constructors pass a key, empty by default, to the base and clear Text.
 */
namespace Allabex.Core.MonoControls.MonoGtkEditors
{
    public class MonoEditorButton : MonoEditorButtonBase
    {
        public MonoEditorButton(string key) : base(key)
        {
            Text = string.Empty;
        }

        public MonoEditorButton() : base(string.Empty)
        {
            Text = string.Empty;
        }
    }
}
