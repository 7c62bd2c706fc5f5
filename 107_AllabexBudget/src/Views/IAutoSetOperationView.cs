using Allabex.Core.Views.UI.Abstract;

namespace Allabex.Budget.Views
{
    /// <summary>
    /// The form that sets the operations of documents automatically.
    /// </summary>
    public interface IAutoSetOperationView : IBaseView
    {
    }
}
