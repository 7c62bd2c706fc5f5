using Allabex.Svod.Views.UI.Abstract;
using Allabex.Svod.Views.UI.Dictionary.Abstract;

namespace Allabex.Svod.Views.UI.Report.ReportCalculations
{
    /// <summary>
    /// View of the show MDKS protocol screen: the events its presenter handles and what the presenter shows on it.
    /// </summary>
    public interface IShowMDKSProtocolView : IBaseDictionaryView, IBaseSvodView
    {
    }
}
