using Allabex.Core.Views.UI.Abstract;

namespace Allabex.Budget.Views
{
    /// <summary>
    /// Asks for the new name of a document template (DocumentTemplateRenameViewState).
    /// </summary>
    public interface IDocumentTemplateRenameView : IBaseView
    {
    }
}
