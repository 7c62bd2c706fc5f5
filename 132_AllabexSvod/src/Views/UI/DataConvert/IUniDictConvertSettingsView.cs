using Allabex.Core.Views.UI.Abstract;

namespace Allabex.Svod.Views.UI.DataConvert
{
    /// <summary>
    /// View of the uni dict convert settings screen: the events its presenter handles and what the presenter shows on it.
    /// </summary>
    public interface IUniDictConvertSettingsView : IView
    {
    }
}
