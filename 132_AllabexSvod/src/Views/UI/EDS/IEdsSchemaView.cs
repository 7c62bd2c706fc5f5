using Allabex.Core.Views.Events;
using Allabex.Core.Views.UI.Abstract;
using Allabex.Svod.Views.UI;

namespace Allabex.Svod.Views.UI.EDS
{
    /// <summary>
    /// View of the eds schema screen: the events its presenter handles and what the presenter shows on it.
    /// </summary>
    public interface IEdsSchemaView : IView
    {
        event ViewEventHandler<IEdsSchemaView, LoadEdsSchemaItemEventArgs> LoadItem;
    }
}
