using Allabex.Core.Views.UI.Abstract;

namespace Allabex.Svod.Views.UI.Dictionary.SystemDictions
{
    /// <summary>
    /// View of the E budget organization screen: the events its presenter handles and what the presenter shows on it.
    /// </summary>
    public interface IEBudgetOrganizationView : IView
    {
    }
}
