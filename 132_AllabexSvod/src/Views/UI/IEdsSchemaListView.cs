using Allabex.Core.Views.Events;
using Allabex.Core.Views.UI.Abstract;

namespace Allabex.Svod.Views.UI
{
    /// <summary>
    /// View of the eds schema list screen: the events its presenter handles and what the presenter shows on it.
    /// </summary>
    public interface IEdsSchemaListView : IView
    {
        event ViewEventHandler<IEdsSchemaListView, CopySchemaEventArgs> CopySchema;
        event ViewEventHandler<IEdsSchemaListView, ViewEventArgs> CreateSchema;
        event ViewEventHandler<IEdsSchemaListView, DeleteSchemaEventArgs> DeleteSchema;
        event ViewEventHandler<IEdsSchemaListView, EditSchemaEventArgs> EditSchema;
        event ViewEventHandler<IEdsSchemaListView, ViewEventArgs> RefreshList;

        void ReloadData();
    }
}
