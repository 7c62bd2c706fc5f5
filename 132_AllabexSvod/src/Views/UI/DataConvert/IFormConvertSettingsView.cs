using System.Text;
using Allabex.Core.Views.Events;
using Allabex.Core.Views.UI.Abstract;

namespace Allabex.Svod.Views.UI.DataConvert
{
    /// <summary>
    /// View of the form convert settings screen: the events its presenter handles and what the presenter shows on it.
    /// </summary>
    public interface IFormConvertSettingsView : IView
    {
        event ViewEventHandler<IFormConvertSettingsView, LoadFormConvertDetailsEventArgs> LoadFormConvertDetails;
        event ViewEventHandler<IFormConvertSettingsView, LoadFormConvertDetailsEventArgs> LoadFormConvertScript;

        void AfterAddForm(int formLink);
        void AfterLoadFormConvertDetails(int formLink);
        void AfterLoadFormConvertScript(LoadFormConvertDetailsEventArgs args, StringBuilder script);
    }
}
