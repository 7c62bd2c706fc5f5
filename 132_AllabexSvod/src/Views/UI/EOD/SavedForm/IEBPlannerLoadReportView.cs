using Allabex.Core.Views.UI.Abstract;
using Allabex.Svod.Utils.Structures.Dictionary;

namespace Allabex.Svod.Views.UI.EOD.SavedForm
{
    /// <summary>
    /// Settings view of the scheduled load of reports: a grid of periods to pick from.
    /// </summary>
    public interface IEBPlannerLoadReportView : IView
    {
        /// <summary>
        /// Sets the grid up with the visual schema of the entity.
        /// </summary>
        void Init(SvodEntity entity);
    }
}
