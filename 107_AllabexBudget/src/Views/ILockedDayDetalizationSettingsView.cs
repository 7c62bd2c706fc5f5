using Allabex.Budget.Views.Events;
using Allabex.Core.DomainObjects;
using Allabex.Core.Views.Events;
using Allabex.Core.Views.UI.Abstract;

namespace Allabex.Budget.Views
{
    /// <summary>
    /// The detail setting of closed days: whether closing is detailed by budget account, with the list of
    /// closed days it changes.
    /// </summary>
    public interface ILockedDayDetalizationSettingsView : IBaseView
    {
        /// <summary>The user saved the setting: whether detail is on and the days to close again.</summary>
        event ViewEventHandler<ILockedDayDetalizationSettingsView, LockedDaySaveDetalizationSettingsEventArgs> SaveChanges;

        /// <summary>Shows the protocol of the change.</summary>
        void ShowProtocol(HtmlResult htmlResult);
    }
}
