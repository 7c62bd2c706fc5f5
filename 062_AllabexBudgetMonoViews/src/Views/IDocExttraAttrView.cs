using Allabex.Meta.Views;

namespace Allabex.Budget.Views
{
    /// <summary>
    /// The extra attributes of a document's rows (DocExttraAttrOutcomeInfo): a grid of the attributes,
    /// with the remainder of the document's sum not yet spread over them.
    /// </summary>
    public interface IDocExttraAttrView : IBaseDocumentEditView
    {
    }
}
