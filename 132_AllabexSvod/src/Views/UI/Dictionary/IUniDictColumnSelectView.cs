using Allabex.Core.Views.Events;
using Allabex.Core.Views.UI.Abstract;

namespace Allabex.Svod.Views.UI.Dictionary
{
    /// <summary>
    /// View of the uni dict column select screen: the events its presenter handles and what the presenter shows on it.
    /// </summary>
    public interface IUniDictColumnSelectView : IView
    {
        event ViewEventHandler<IUniDictColumnSelectView, LoadDictionaryColumnsEventArgs> LoadDictionaryColumns;

        void AfterLoadDictionaryColumns(int dictionLink);
    }
}
