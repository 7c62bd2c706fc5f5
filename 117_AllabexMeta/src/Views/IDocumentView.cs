using Allabex.Core.Views.UI.Abstract;

namespace Allabex.Meta.Views
{
    /// <summary>
    /// A view that shows a document through the controls of its form.
    /// </summary>
    public interface IDocumentView : IBaseView, Allabex.Core.Views.UI.IToolbarHostView
    {
        /// <summary>Index of the active row of the form's main grid.</summary>
        int GetActiveRowIndex();

        /// <summary>The control with the object code (null when the form has none).</summary>
        object GetControlByCode(string objectCode);
    }
}
