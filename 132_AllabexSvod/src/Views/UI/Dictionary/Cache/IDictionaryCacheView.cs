using Allabex.Core.Views.Events;
using Allabex.Core.Views.UI.Abstract;

namespace Allabex.Svod.Views.UI.Dictionary.Cache
{
    /// <summary>
    /// View of the dictionary cache screen: the events its presenter handles and what the presenter shows on it.
    /// </summary>
    public interface IDictionaryCacheView : IView
    {
        event ViewEventHandler<IDictionaryCacheView, LoadCacheDataEventArgs> LoadCacheData;

        void Reload();
        void SetFilter(bool value);
    }
}
