using System.Data;
using Allabex.Core.Views.Events;
using Allabex.Core.Views.UI.Abstract;

namespace Allabex.Svod.Views.UI.Selection
{
    /// <summary>
    /// View of the sidewall selection screen: the events its presenter handles and what the presenter shows on it.
    /// </summary>
    public interface ISidewallSelectionView : IView
    {
        event ViewEventHandler<ISidewallSelectionView, LoadSidewallEventArgs> LoadSidewall;

        void AfterLoadSidewall(int dictionLink, DataSet sidewall);
    }
}
