using Allabex.Svod.Views.UI.Abstract;
using Allabex.Svod.Views.UI.Dictionary.Abstract;

namespace Allabex.Svod.Views.UI.Report.TaskList
{
    /// <summary>
    /// View of the not created reports show screen: the events its presenter handles and what the presenter shows on it.
    /// </summary>
    public interface INotCreatedReportsShowView : IBaseDictionaryView, ISelectedView
    {
    }
}
