using System;
using Allabex.Core.Views.Events;
using Allabex.Svod.Views.UI.Dictionary;

namespace Allabex.Svod.Views.UI.Dictionary.UniDict
{
    /// <summary>
    /// View of the uni dict item select screen: the events its presenter handles and what the presenter shows on it.
    /// </summary>
    public interface IUniDictItemSelectView : IBaseDictionaryView2
    {
        event ViewEventHandler<IUniDictItemSelectView, EventArgs> FullRefresh;
    }
}
