using Allabex.Core.Views.UI.Abstract;

namespace Allabex.Budget.Views
{
    /// <summary>
    /// The document check view.
    /// </summary>
    public interface ICheckDocILView : IBaseView
    {
    }
}
