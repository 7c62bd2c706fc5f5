using Allabex.Core.Views.UI.Abstract;

namespace Allabex.Budget.Views
{
    /// <summary>
    /// The form of a budget classification code.
    /// </summary>
    public interface IBudgetClassView : IBaseView
    {
    }
}
