using Allabex.Core.Views.Events;
using Allabex.Core.Views.UI.Abstract;

namespace Allabex.Svod.Views.UI.Report.SavedForm
{
    /// <summary>
    /// View of the report svod calc screen: the events its presenter handles and what the presenter shows on it.
    /// </summary>
    public interface IReportSvodCalcView : IView
    {
        event ViewEventHandler<IReportSvodCalcView, ParametrizedEventArgs> RunCalculateEvent;

        void OnCalculateCompleted(int resultCode);
    }
}
