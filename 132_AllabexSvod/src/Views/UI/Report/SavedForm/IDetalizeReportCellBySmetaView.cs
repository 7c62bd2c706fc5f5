using Allabex.Svod.Views.UI.Dictionary.Abstract;

namespace Allabex.Svod.Views.UI.Report.SavedForm
{
    /// <summary>
    /// View of the detalize report cell by smeta screen: the events its presenter handles and what the presenter shows on it.
    /// </summary>
    public interface IDetalizeReportCellBySmetaView : IBaseDictionaryView
    {
    }
}
