using Allabex.Core.Views.Events;
using Allabex.Core.Views.UI.Abstract;

namespace Allabex.Core.Views.UI
{
    /// <summary>
    /// A view whose grid shows summaries (group totals) the user can set up.
    /// </summary>
    public interface IGridSummary
    {
        event ViewEventHandler<IBaseView, SummarySettingsEventArgs> SummarySettingsChanged;
    }
}
