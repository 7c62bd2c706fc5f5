using Allabex.Core.Views.Events;
using Allabex.Core.Views.UI.Abstract;
using Allabex.Svod.Views.UI.Dictionary;

namespace Allabex.Svod.Views.UI.Dictionary.RRO
{
    /// <summary>
    /// View of the dictionary RRO npa type screen: the events its presenter handles and what the presenter shows on it.
    /// </summary>
    public interface IDictionaryRRONpaTypeView : IBaseDictionaryView2
    {
        event ViewEventHandler<IDictionaryRRONpaTypeView, ViewEventArgs> Export;
    }
}
