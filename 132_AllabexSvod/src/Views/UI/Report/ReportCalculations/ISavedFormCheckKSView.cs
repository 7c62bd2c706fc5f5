using Allabex.Core.Views.Events;
using Allabex.Svod.Views.UI.Abstract;
using Allabex.Svod.Views.UI.Dictionary.Abstract;

namespace Allabex.Svod.Views.UI.Report.ReportCalculations
{
    /// <summary>
    /// View of the saved form check KS screen: the events its presenter handles and what the presenter shows on it.
    /// </summary>
    public interface ISavedFormCheckKSView : IBaseDictionaryView
    {
        event ViewEventHandler<ISavedFormCheckKSView, OpenEntityEventArgs> OpenReference;

        void OpenURL(string fileUrl);
    }
}
