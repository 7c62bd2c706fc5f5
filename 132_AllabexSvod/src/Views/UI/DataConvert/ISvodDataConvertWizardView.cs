using Allabex.Core.Views.Events;

namespace Allabex.Svod.Views.UI.DataConvert
{
    /// <summary>
    /// View of the svod data convert wizard screen: the events its presenter handles and what the presenter shows on it.
    /// </summary>
    public interface ISvodDataConvertWizardView : ISvodDataConvertBaseView
    {
        event ViewEventHandler<ISvodDataConvertWizardView, OpenConvertExpertModeEventArgs> GoToExpertMode;
    }
}
