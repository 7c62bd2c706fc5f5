using Allabex.Core.Views.UI.Abstract;

namespace Allabex.Budget.Views
{
    /// <summary>
    /// The view of the working budget's choice.
    /// </summary>
    public interface IBudgetsView : IBaseView
    {
    }
}
