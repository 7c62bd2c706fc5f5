using System.Data;
using Allabex.Core.Collections;
using Allabex.Core.Views.Events;
using Allabex.Core.Views.UI.Abstract;
using Allabex.Svod.Views.UI.Abstract;

namespace Allabex.Svod.Views.UI.EOD
{
    /// <summary>
    /// View of the show list screen: the events its presenter handles and what the presenter shows on it.
    /// </summary>
    public interface IShowListView : IView, ISelectedView
    {
        event ViewEventHandler<IShowListView, FileSelectEventArgs> FileSelect;
        event ViewEventHandler<IShowListView, ImportEventArgs> Import;

        SerializableDictionary<int, DataSet> ExtData { get; }

        void StoreExtData(SerializableDictionary<int, DataSet> value);
    }
}
