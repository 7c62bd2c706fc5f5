using Allabex.Core.Views.UI.Abstract;

namespace Allabex.Budget.Views
{
    /// <summary>
    /// The tree of a document's relations.
    /// </summary>
    public interface IDocumentRelationView : IBaseView
    {
    }
}
