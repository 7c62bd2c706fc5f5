using Allabex.Core.Views.UI.Abstract;

namespace Allabex.Svod.Views.UI.Report.SavedForm
{
    /// <summary>
    /// View of the saved forms copy screen: the events its presenter handles and what the presenter shows on it.
    /// </summary>
    public interface ISavedFormsCopyView : IView
    {
    }
}
