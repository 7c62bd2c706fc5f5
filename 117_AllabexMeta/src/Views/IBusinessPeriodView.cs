using System;
using Allabex.Core.Views.UI.Abstract;

namespace Allabex.Meta.Views
{
    /// <summary>
    /// The working business period on the main window's toolbar: the working date and the period's
    /// begin and end dates; a changed period is to be saved.
    /// </summary>
    public interface IBusinessPeriodView : IView
    {
        event EventHandler<EventArgs> BusinessPeriodSave;

        /// <summary>A date box asks for its calendar.</summary>
        event EventHandler<ShowCalendarEventArgs> ShowCalendar;

        /// <summary>Shows the period the outcome holds now.</summary>
        void UpdateBusinessPeriod(bool setPeriod);

        /// <summary>Puts the date picked in the calendar into the date box it was opened from.</summary>
        void SetDate(object source, DateTime date);
    }
}
