using Allabex.Core.Views.UI.Abstract;

namespace Allabex.Budget.Views
{
    /// <summary>
    /// The tree of the operations of a document.
    /// </summary>
    public interface IOperationTreeView : IBaseView
    {
    }
}
