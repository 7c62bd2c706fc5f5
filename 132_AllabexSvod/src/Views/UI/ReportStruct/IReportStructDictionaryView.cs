using Allabex.Core.Views.UI.Abstract;
using Allabex.Svod.Views.UI.Abstract;
using Allabex.Svod.Views.UI.Dictionary.Abstract;

namespace Allabex.Svod.Views.UI.ReportStruct
{
    /// <summary>
    /// View of the report struct dictionary screen: the events its presenter handles and what the presenter shows on it.
    /// </summary>
    public interface IReportStructDictionaryView : IBaseDictionaryView, ISelectedView
    {
    }
}
