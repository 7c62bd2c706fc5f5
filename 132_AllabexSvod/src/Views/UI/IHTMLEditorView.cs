using Allabex.Core.Views.UI.Abstract;

namespace Allabex.Svod.Views.UI
{
    /// <summary>
    /// The HTML editor; it sends "SYNCHRONIZE" with its <see cref="Allabex.Svod.Views.ViewStates.HTMLMessageViewState"/> through CallHandler.
    /// </summary>
    public interface IHTMLEditorView : IView
    {
    }
}
