/*
 * Callback contract through which an embedded text box passes its key, text-change, leave, click
 * and mouse notifications to a listener. Key and mouse callbacks carry event args and the others
 * carry none.
 */
namespace Allabex.Core.MonoControls
{
    public interface IEmbeddableTextBoxListener
    {
        void OnKeyDown(MonoKeyEventArgs e);
        void OnKeyPress(MonoKeyPressEventArgs e);
        void OnKeyUp(MonoKeyEventArgs e);
        void OnTextChanged();
        void OnLeave();
        void OnMouseWheel(MonoMouseEventArgs e);
        void OnClick();
        void OnDoubleClick();
        void OnMouseMove(MonoMouseEventArgs e);
        void OnMouseHover();
        void OnMouseDown(MonoMouseEventArgs e);
        void OnMouseUp(MonoMouseEventArgs e);
    }
}
