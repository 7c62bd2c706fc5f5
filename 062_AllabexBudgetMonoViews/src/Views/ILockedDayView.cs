using Allabex.Budget.Views.Events;
using Allabex.Core.DomainObjects;
using Allabex.Core.Views;
using Allabex.Core.Views.Events;
using Allabex.Core.Views.UI.Abstract;

namespace Allabex.Budget.Views
{
    /// <summary>
    /// Closing and opening the days of the budgets' accounts (OutcomeInfo with a LockedDayOutcome).
    /// </summary>
    public interface ILockedDayView : IBaseView
    {
        event ViewEventHandler<ILockedDayView, LockedDayAccountChangedEventArgs> AccountChanged;

        event ViewEventHandler<ILockedDayView, LockedDaySaveChangesEventArgs> SaveChanges;

        event ViewEventHandler<ILockedDayView, LockedDayDictionaryCallEventArgs> DictionaryCall;

        event ViewEventHandler<ILockedDayView, ToolbarEventArgs> ToolClick;

        /// <summary>Shows the closed days of the outcome's CurrentLockedDays.</summary>
        void SetLockedDays();

        /// <summary>Puts the level chosen into every day's level.</summary>
        void SetCloseLevels(string level);

        /// <summary>Shows the protocol of the save.</summary>
        void ShowProtocol(HtmlResult htmlResult);

        void CheckGrid(CheckingMode mode);
    }
}
