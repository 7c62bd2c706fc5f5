using Allabex.Svod.Views.UI.Dictionary.Abstract;

namespace Allabex.Svod.Views.UI.EDS
{
    /// <summary>
    /// View of the report eds file info screen: the events its presenter handles and what the presenter shows on it.
    /// </summary>
    public interface IReportEdsFileInfoView : IBaseDictionaryView
    {
    }
}
