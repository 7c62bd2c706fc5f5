/*
 * Enums for the multi-month view: a bit set describing its current state and the list of actions
 * it can perform.
 */
using System;
using System.Security;
using Allabex.Core.MonoControls.Mdi;

namespace Allabex.Core.MonoControls.MonoWinSchedule.MonthViewMulti
{
    /// <summary>
    /// Each state has its own bit (1, 2, 4), so states combine with OR; for example, 3 means
    /// ActiveDay together with VisibleMonths.
    /// </summary>
    [Flags]
    public enum MonthViewMultiState
    {
        ActiveDay = 1,
        VisibleMonths = 2,
        MonthPopupDisplayed = 4
    }

    /// <summary>
    /// Values run from 0 in declaration order, and most moves come in a plain form and a
    /// KeepSelection form.
    /// </summary>
    public enum MonthViewMultiAction
    {
        FirstVisibleDayOfWeek,
        LastVisibleDayOfWeek,
        FirstVisibleDayOfWeekKeepSelection,
        LastVisibleDayOfWeekKeepSelection,
        SameDayInPreviousWeek,
        SameDayInNextWeek,
        SameDayInPreviousWeekKeepSelection,
        SameDayInNextWeekKeepSelection,
        FirstDayOfMonth,
        LastDayOfMonth,
        FirstDayOfMonthKeepSelection,
        LastDayOfMonthKeepSelection,
        PreviousDay,
        NextDay,
        PreviousDayKeepSelection,
        NextDayKeepSelection,
        ScrollPrevious,
        ScrollNext,
        FirstVisibleDay,
        LastVisibleDay,
        FirstVisibleDayKeepSelection,
        LastVisibleDayKeepSelection,
        PreviousControl,
        NextControl,
        SameDayInPreviousMonth,
        SameDayInNextMonth,
        SameDayInPreviousMonthKeepSelection,
        SameDayInNextMonthKeepSelection,
        ToggleDaySelection,
        CloseMonthPopup,
    }
}
