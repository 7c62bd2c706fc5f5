using Allabex.Core.Views.UI.Abstract;
using Allabex.Svod.Views.UI.Dictionary.Abstract;

namespace Allabex.Svod.Views.UI.EDS.Templateview
{
    /// <summary>
    /// View of the report eds info screen: the events its presenter handles and what the presenter shows on it.
    /// </summary>
    public interface IReportEdsInfoView : IBaseDictionaryView
    {
    }
}
