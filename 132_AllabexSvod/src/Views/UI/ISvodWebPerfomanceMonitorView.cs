using Allabex.Core.Views.Events;
using Allabex.Core.Views.UI.Abstract;

namespace Allabex.Svod.Views.UI
{
    /// <summary>
    /// View of the svod web perfomance monitor screen: the events its presenter handles and what the presenter shows on it.
    /// </summary>
    public interface ISvodWebPerfomanceMonitorView : IView
    {
        event ViewEventHandler<ISvodWebPerfomanceMonitorView, ViewEventArgs> UpdateStatistics;

        object Options { get; }

        void ShowData();
    }
}
