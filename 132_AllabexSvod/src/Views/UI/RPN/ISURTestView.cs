using Allabex.Core.Views.Events;
using Allabex.Core.Views.UI.Abstract;

namespace Allabex.Svod.Views.UI.RPN
{
    /// <summary>
    /// View of the SUR test screen: the events its presenter handles and what the presenter shows on it.
    /// </summary>
    public interface ISURTestView : IView
    {
        event ViewEventHandler<ISURTestView, StartTestEventArgs> StartTest;

        void ShowChart();
    }
}
