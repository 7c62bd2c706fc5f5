using System.Collections.Generic;
using Allabex.Core.Views.Events;
using Allabex.Core.Views.UI.Abstract;

namespace Allabex.Svod.Views.UI.Abstract
{
    /// <summary>
    /// View of the dictionary RRO tree screen: the events its presenter handles and what the presenter shows on it.
    /// </summary>
    public interface IDictionaryRROTreeView : IBaseSvodView
    {
        event ViewEventHandler<IDictionaryRROTreeView, ViewEventArgs<List<int>, DateTime>> Export;
        event ViewEventHandler<IDictionaryRROTreeView, ViewEventArgs> GetTree;

        void AfterGetTree();
    }
}
