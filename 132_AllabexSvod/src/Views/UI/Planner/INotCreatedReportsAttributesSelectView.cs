using Allabex.Svod.Views.UI.Abstract;
using Allabex.Svod.Views.UI.Dictionary.Abstract;

namespace Allabex.Svod.Views.UI.Planner
{
    /// <summary>
    /// View of the not created reports attributes select screen: the events its presenter handles and what the presenter shows on it.
    /// </summary>
    public interface INotCreatedReportsAttributesSelectView : IBaseDictionaryView, ISelectedView
    {
    }
}
