using Allabex.Core.Views.Objects;
using Allabex.Core.Views.UI.Abstract;

namespace Allabex.Svod.Views.UI.Dictionary.Abstract
{
    /// <summary>
    /// View of the list with local db screen: the events its presenter handles and what the presenter shows on it.
    /// </summary>
    public interface IListWithLocalDbView : IView
    {
        event EventHandler<BatchCheckedEventArgs> GridChecked;

        /// <summary>The user filtered the grid (or cleared its filter).</summary>
        event EventHandler<SortFilterChangedEventArgs> FilterChanged;

        /// <summary>The user sorted the grid.</summary>
        event EventHandler<SortFilterChangedEventArgs> SortChanged;

        object GridHelper { get; }

        string GetExportingDataTable();

        /// <summary>Whether the grid is set up (progress before it is, is dropped).</summary>
        bool IsInitialized { get; }

        /// <summary>Redraws the grid over the local database.</summary>
        void RefreshGrid(RefreshGridState refreshGridState);
    }
}
