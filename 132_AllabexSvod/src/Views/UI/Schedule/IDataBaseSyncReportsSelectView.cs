using Allabex.Svod.Views.UI.Dictionary.Abstract;

namespace Allabex.Svod.Views.UI.Schedule
{
    /// <summary>
    /// View of the data base sync reports select screen: the events its presenter handles and what the presenter shows on it.
    /// </summary>
    public interface IDataBaseSyncReportsSelectView : IBaseDictionaryView
    {
    }
}
