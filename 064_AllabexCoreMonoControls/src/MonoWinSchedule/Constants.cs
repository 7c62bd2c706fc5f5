/*
 * Declares the event handler signatures and the enumerations the schedule and calendar controls
 * share. These cover flag sets that name appointment, owner and note properties, categories of
 * calendar data and look changes, event identifiers, and display, navigation and date-picking
 * options. Several enums are bit flags whose composite members are unions of single bits, so a
 * caller can test a category with a bitwise AND. None of the types hold state or run code.
 */
using System;

namespace Allabex.Core.MonoControls.MonoWinSchedule
{
	public delegate void BeforeDisplayDayToolTipEventHandler(object sender, DayToolTipEventArgs e);
	public delegate void BeforeMonthScrollEventHandler(object sender, BeforeMonthScrollEventArgs e);
	public delegate void CalendarInfoChangedEventHandler(object sender, CalendarInfoChangedEventArgs e);
	public delegate void CalendarLookChangedEventHandler(object sender, CalendarLookChangedEventArgs e);
	public delegate void CancelableUIElementEventHandler(object sender, CancelableUIElementEventArgs e);
	public delegate void AfterActiveDayChangedEventHandler(object sender, AfterActiveDayChangedEventArgs e);
	public delegate void AfterDisplayMonthPopupEventHandler(object sender, AfterDisplayMonthPopupEventArgs e);
	public delegate void AfterMonthViewMultiPerformActionEventHandler(object sender, AfterMonthViewMultiPerformActionEventArgs e);
	public delegate void BeforeActiveDayChangedEventHandler(object sender, BeforeActiveDayChangedEventArgs e);
	public delegate void BeforeDisplayMonthPopupEventHandler(object sender, BeforeDisplayMonthPopupEventArgs e);
	public delegate void BeforeMonthViewMultiPerformActionEventHandler(object sender, BeforeMonthViewMultiPerformActionEventArgs e);
	/// <summary>
	/// Each member is a single bit, doubling from 1 up to 16777216, so any set of appointment
	/// properties fits in one uint. All is 4294967295, with all 32 bits set, so it also covers bits
	/// that no member names.
	/// </summary>
	[Flags]
	internal enum AppointmentPropIds : uint
	{
		None = 0,
		AllDayEvent = 1,
		BarColor = 2,
		DataKey = 4,
		Description = 8,
		EndDateTime = 16,
		Location = 32,
		Locked = 64,
		StartDateTime = 128,
		Subject = 256,
		Visible = 512,
		Action_Command = 1024,
		Action_Enabled = 2048,
		Action_Parameters = 4096,
		Action_Type = 8192,
		Reminder_Enabled = 16384,
		Reminder_DisplayInterval = 32768,
		Reminder_DisplayIntervalUnits = 65536,
		Owner = 131072,
		OwnerKey = 262144,
		OriginalStartDateTime = 524288,
		Tag = 1048576,
		Recurrence = 2097152,
		RecurrenceId = 4194304,
		Appearance = 8388608,
		Reminder_SnoozeInfo = 16777216,
		All = 4294967295u
	}
	/// <summary>
	/// The named bits are spaced four apart: Key is bit 0 (1), Name is bit 4 (16), EmailAddress is
	/// bit 8 (256) and Visible is bit 12 (4096). All sets every bit of the uint.
	/// </summary>
	[Flags]
	internal enum OwnerBindablePropIds : uint
	{
		None = 0,
		Key = 1,
		Name = 16,
		EmailAddress = 256,
		Visible = 4096,
		All = 4294967295u
	}
	/// <summary>
	/// Four single bits, 1 to 8, while All sets all 32 bits of the uint and not just these four.
	/// </summary>
	[Flags]
	internal enum NotePropIds : uint
	{
		None = 0,
		Date = 1,
		Description = 2,
		OwnerKey = 4,
		DataKey = 8,
		All = 4294967295u
	}
	/// <summary>
	/// All is 7, the union of Appointments, Notes and Holidays (1 | 2 | 4). Reserved is -8, the
	/// bitwise complement of 7, so it holds every bit that All leaves clear, and its attributes
	/// hide it from property browsers and from editor completion.
	/// </summary>
	[Flags]
	public enum ActivityDisplayStyleEnum
	{
		None = 0,
		Appointments = 1,
		Notes = 2,
		Holidays = 4,
		All = 7,
		[System.ComponentModel.Browsable(false)]
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		Reserved = -8
	}
	/// <summary>
	/// The two attributes hide the type from property browsers and from editor completion, and its
	/// members number 0, 1 and 2.
	/// </summary>
	[System.ComponentModel.Browsable(false)]
	[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
	public enum ActivityTypeEnum
	{
		Appointment,
		Holiday,
		Note
	}
	public enum AppointmentActionType
	{
		ExecuteProgram,
		LinkToURL
	}
	public enum DateButtonAction
	{
		SelectDay,
		ActivateDay,
		AddToSelection
	}
	public enum DateButtonType
	{
		Today,
		ActiveDay,
		MinDate,
		MaxDate,
		NullDate,
		Custom
	}
	public enum DateHeaderCaptionStyle
	{
		Default,
		Primary,
		DateRange
	}
	public enum DateSelectionType
	{
		EarliestSelectedDay,
		LatestSelectedDay
	}
	public enum DateValidationError
	{
		UnableToParseValue,
		BeforeMinDate,
		AfterMaxDate,
		NullValueNotAllowed,
		DateDisabled
	}
	public enum DayDisplayStyle
	{
		DayNumber,
		Image,
		DayNumberAndImage
	}
	public enum DayDisplayStyleEnum
	{
		Auto,
		Full,
		Medium,
		Short
	}
	public enum DayOfWeekCaptionStyle
	{
		FirstLetter,
		FirstTwoLetters,
		ShortDescription,
		LongDescription
	}
	public enum DayOfWeekDisplayStyle
	{
		AllMonths,
		FirstRow,
		None
	}
	/// <summary>
	/// Sunday is 0 through Saturday 6, the same numbering as System.DayOfWeek, so a value can be
	/// cast between the two types.
	/// </summary>
	public enum DayOfWeekEnum
	{
		Sunday,
		Monday,
		Tuesday,
		Wednesday,
		Thursday,
		Friday,
		Saturday
	}
	public enum DaySizeAndPositionInfo
	{
		Normal,
		TopHalfOfRow,
		BottomHalfOfRow
	}
	public enum DayViewColumnScrolling
	{
		Default,
		None,
		ColumnsWithinGroupsOnly,
		ColumnsAcrossGroups,
		ColumnsAndGroupsSeparately,
		GroupScrollbarOnly,
		GroupScrollButtonsOnly
	}
	public enum DayViewGroupingStyle
	{
		NoGrouping,
		OwnerWithinDate,
		DateWithinOwner
	}
	public enum DayViewScrollType
	{
		TimeSlot,
		Column,
		Group
	}
	public enum DisplayIntervalUnits
	{
		Minutes,
		Hours,
		Days,
		Months
	}
	/// <summary>
	/// The first seven members match DayOfWeekEnum's values 0 to 6, and Default comes after them as
	/// 7.
	/// </summary>
	public enum FirstDayOfWeek
	{
		Sunday,
		Monday,
		Tuesday,
		Wednesday,
		Thursday,
		Friday,
		Saturday,
		Default
	}
	public enum MemoBreakMode
	{
		NoExtraBreaks,
		BreakAfterWholeItem,
		BreakAfterEachItem
	}
	public enum MonthHeaderCaptionStyle
	{
		ShortDescription,
		LongDescription
	}
	public enum MonthOrientation
	{
		AcrossThenDown,
		DownThenAcross
	}
	public enum MonthViewMultiEventIds
	{
		BeforeDisplayDayToolTip,
		BeforeMonthScroll,
		AfterMonthScroll,
		VisibleMonthsChanged,
		BeforeDisplayMonthPopup,
		AfterDisplayMonthPopup,
		BeforeDisplayContextMenu,
		AfterDisplayContextMenu,
		BeforePerformAction,
		AfterPerformAction,
		AfterAppointmentCancel,
		AfterAppointmentDataChange,
		AfterAppointmentDelete,
		AfterAppointmentPrint,
		BeforeAppointmentCancel,
		BeforeAppointmentDataChange,
		BeforeAppointmentDelete,
		BeforeAppointmentPrint,
		ValuesChanged,
		ViewChanged,
	}
	public enum MonthlyLayoutStyle
	{
		FiveWeeksPerPage,
		OneMonthPerPage,
		OneMonthPerPageExact
	}
	public enum OwnerDisplayStyle
	{
        Merged,
        Separate
	}
	public enum OwnerNavigationStyle
	{
        DropDown,
        Scrollbar,
        DropDownAndScrollbar,
        ScrollButtons,
        None
	}
	public enum OwnersDataBindingPropertyId
	{
        KeyMember,
        NameMember,
        EmailAddressMember,
        VisibleMember,
        AllPropertiesMember
	}
	/// <summary>
	/// Before and After are single bits, and CurrentDay is 4. The other members are unions:
	/// BeforeOrAfter 3 = 1 | 2, OnOrBefore 5 = 4 | 1, OnOrAfter 6 = 4 | 2, and BeforeOnOrAfter 7
	/// holds all three. A test such as (value &amp; After) != 0 is therefore true for After,
	/// BeforeOrAfter, OnOrAfter and BeforeOnOrAfter.
	/// </summary>
	[Flags]
	public enum ClosestDayToReturn
	{
		Before = 1,
		After = 2,
		BeforeOrAfter = 3,
		CurrentDay = 4,
		OnOrBefore = 5,
		OnOrAfter = 6,
		BeforeOnOrAfter = 7
	}
	[Flags]
	public enum CalendarInfoCategories
	{
		None = 0,
		General = 1,
		AppearancesCollection = 2,
		Appointments = 4,
		Holidays = 8,
		Notes = 16,
		DaysOfWeek = 32,
		DaysOfMonth = 64,
		DaysOfYear = 128,
		MonthsOfYear = 256,
		WeeksOfYear = 512,
		/// <summary>
		/// 992 is the union 32 + 64 + 128 + 256 + 512 of DaysOfWeek through WeeksOfYear, so this
		/// one value stands for those five date collections together.
		/// </summary>
		DateCollections = 992,
		Years = 1024,
		Owners = 2048,
		/// <summary>
		/// -4096 is the complement of 4095, so it sets every bit above Owners (2048), and All, -1,
		/// sets every bit, Reserved included.
		/// </summary>
		Reserved = -4096,
		All = -1
	}
	[Flags]
	public enum CalendarLookCategories
	{
        None = 0,
        General = 1,
        AppearancesCollection = 2,
        DaysOfWeekLook = 4,
        DaysOfMonthLook = 8,
        DaysOfYearLook = 16,
        MonthsOfYearLook = 32,
        WeeksOfYearLook = 64,
        /// <summary>
        /// 124 is the union 4 + 8 + 16 + 32 + 64 of DaysOfWeekLook through WeeksOfYearLook, and
        /// All, -1, sets every bit.
        /// </summary>
        DateCollections = 124,
        Years = 128,
        All = -1
	}
	public enum CalendarDetailsBreakMode
	{
		None,
		Day,
		Week,
		Month,
		Year
	}
	/// <summary>
	/// The members and values are the same as in MonthViewMultiEventGroups and
	/// CalendarInfoEventGroups, but C# treats the three as distinct types, so a value needs a cast
	/// to pass between them.
	/// </summary>
	public enum CalendarComboEventGroups
	{
		AllEvents,
		BeforeEvents,
		AfterEvents
	}
	public enum CalendarComboEventIds
	{
		BeforeDropDown,
		AfterDropDown,
		AfterCloseUp,
		ValidationError,
		BeforeMonthScroll,
		BeforeDisplayDayToolTip,
		AfterMonthScroll,
		VisibleMonthsChanged,
		BeforeDisplayMonthPopup,
		AfterDisplayMonthPopup,
		BeforeSpin,
		AfterSpin,
		ValueChanged,
		TextChanged,
		BeforePerformAction,
		AfterPerformAction,
		AfterCalendarCreated,
		AfterExitEditMode,
		BeforeExitEditMode,
		CalendarInfoChanged,
		DateSelected,
		DropDown,
		DropDownClosed,
		DroppingClosed,
		DroppingDown,
		ModeChanged,
	}
	public enum CalendarComboValueType
	{
		Owner,
		Display
	}

	public enum MonthViewMultiEventGroups
	{
		AllEvents,
		BeforeEvents,
		AfterEvents
	}
	public enum CalendarInfoEventGroups
	{
		AllEvents,
		BeforeEvents,
		AfterEvents
	}
	/// <summary>
	/// Members count up from 0 in declaration order, so TaskConstraintViolation is 51 and
	/// LastEventId falls at 52.
	/// </summary>
	public enum CalendarInfoEventIds
	{
		AfterActiveDayChanged,
		BeforeActiveDayChanged,
		CalendarInfoChanged,
		InitializeDay,
		InitializeWeek,
		InitializeMonth,
		InitializeYear,
		BeforeDisplayAppointmentDialog,
		AfterCloseAppointmentDialog,
		BeforeDisplayReminderDialog,
		AfterCloseReminderDialog,
		BeforeInvokeAppointmentAction,
		AfterInvokeAppointmentAction,
		BeforeSelectedNotesChange,
		AfterSelectedNotesChange,
		BeforeSelectedHolidaysChange,
		AfterSelectedHolidaysChange,
		BeforeSelectedAppointmentsChange,
		AfterSelectedAppointmentsChange,
		BeforeAppointmentAdded,
		AfterAppointmentAdded,
		BeforeAppointmentRemoved,
		AfterAppointmentRemoved,
		BeforeNoteAdded,
		AfterNoteAdded,
		BeforeNoteRemoved,
		AfterNoteRemoved,
		BeforeHolidayAdded,
		AfterHolidayAdded,
		BeforeHolidayRemoved,
		AfterHolidayRemoved,
		BeforeSelectedDateRangeChange,
		AfterSelectedDateRangeChange,
		ValidateAppointment,
		AppointmentDataInitialized,
		OwnerDataInitialized,
		BeforeDisplayAppointmentRecurrenceDialog,
		AfterCloseAppointmentRecurrenceDialog,
		AppointmentDataError,
		OwnerDataError,
		BeforeRecurringAppointmentDeleted,
		AfterRecurringAppointmentDeleted,
		NoteDataError,
		NoteDataInitialized,
		BeforeAlternateSelectedDateRangeChange,
		AfterAlternateSelectedDateRangeChange,
		ValidateAppointmentRecurrence,
		TaskDataInitialized,
		TaskDataError,
		ProjectDataInitialized,
		ProjectDataError,
		TaskConstraintViolation,
		LastEventId,
		/// <summary>
		/// This is set explicitly to 52, the value LastEventId already has, so the two names
		/// compare equal, and every member after it counts on from 53.
		/// </summary>
		TaskWorkingHourViolation = 52,
		ActiveDayChanged,
		AfterArrowPaint,
		AfterCalendarCreated,
		AfterCalendarInfoLayoutManager,
		AfterDateDatesScrolled,
		AfterDisplayMonthPopup,
		AfterDrawBackgroundImage,
		AfterDrawBackgroundTexture,
		AfterDrawMonthInUnfocus,
		AfterDrawMonthInUnfocusMulti,
		AfterMonthScroll,
		AfterMonthScrollEffect,
		AfterMonthViewLayoutManager,
		AfterPerformAction,
		AfterRenderEnd,
		AfterScrollClick,
		BeforeArrowPaint,
		BeforeCalendarCreated,
		BeforeCalendarInfoLayoutManager,
		BeforeDateDatesScrolled,
		BeforeDisplayMonthPopup,
		BeforeDrawBackgroundImage,
		BeforeDrawBackgroundTexture,
		BeforeDrawMonthInUnfocus,
		BeforeDrawMonthInUnfocusMulti,
		BeforeMonthScroll,
		BeforeMonthScrollEffect,
		BeforeMonthViewLayoutManager,
		BeforePerformAction,
		BeforeRenderEnd,
		BeforeScrollClick,
		DateMultiSelecting,
		ScrollAreaResized,
		ScrollAreaResizing,
	}
	/// <summary>
	/// Numbering starts at 1, so YearLooks is 1 through WeekLooks 4, and the default value 0 names
	/// no member.
	/// </summary>
	public enum LookObjects
	{
		YearLooks = 1,
		MonthLooks,
		DayLooks,
		WeekLooks
	}
	internal enum MonthViewMultiScrollButtonType
	{
		Month,
		Year
	}
	internal enum DayViewFocusableItem
	{
		None,
		SelectableTimeSlot,
		Appointment,
		Holiday,
		VisibleDay
	}
}
