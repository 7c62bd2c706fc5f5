using Allabex.Budget.Views.Events;
using Allabex.Core.Views;
using Allabex.Core.Views.Events;
using Allabex.Core.Views.UI.Abstract;

namespace Allabex.Budget.Views
{
    /// <summary>
    /// Opening and closing an account's day for single users (OutcomeInfo with a LockedDayOutcome).
    /// </summary>
    public interface ILockedDayForUserView : IBaseView
    {
        event ViewEventHandler<ILockedDayForUserView, LockedDayAccountChangedEventArgs> AccountChanged;

        event ViewEventHandler<ILockedDayForUserView, LockedDayForUserDayChangedEventArgs> DayChanged;

        event ViewEventHandler<ILockedDayForUserView, LockedDayForUserSaveChangesEventArgs> SaveChanges;

        event ViewEventHandler<ILockedDayForUserView, ToolbarEventArgs> ToolClick;

        /// <summary>Shows the closed days of the outcome's CurrentLockedDays.</summary>
        void SetLockedDaysForUser();

        /// <summary>Shows the users of the outcome's CurrentOpenedUsers.</summary>
        void SetOpenedUsers();

        void CheckGrid(CheckingMode mode);
    }
}
