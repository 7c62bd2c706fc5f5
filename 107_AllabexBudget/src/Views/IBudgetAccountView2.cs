using Allabex.Core.Views.UI.Abstract;

namespace Allabex.Budget.Views
{
    /// <summary>
    /// The document form of a budget account opened as a plain document editor.
    /// </summary>
    public interface IBudgetAccountView2 : IBaseView
    {
    }
}
