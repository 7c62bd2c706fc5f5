/*
 * Closes the generic task settings presenter over extended server job settings and the
 * send-protocol settings view, inheriting all its behaviour unchanged.
 */
using Allabex.Core.DomainControllers.Presenters.TaskScheduler;
using Allabex.Svod.Utils.Settings.EOD;
using Allabex.Svod.Views.UI.EOD;

namespace Allabex.Svod.DomainPresenters.Presenters.EOD
{
    public class ExtendedServerJobSettingsWithPeriodPresenter  : TaskSettingsPresenter<ExtendedServerJobSettings, ISendProtocolSettingsView>
    {
       
    }
}
