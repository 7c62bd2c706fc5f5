/*
 * Defines the numeric vocabulary the schedule controls share: property identifiers, recurrence
 * pattern settings, print layouts, tooltip and selection choices, time slot sizes and display
 * modes. Every type here is an enum, so there is no state and no call order. The meaning of each
 * choice is carried by its underlying integer. Many members are given explicit numbers, so
 * changing an existing number changes what every stored or combined value means. Three of the
 * enums are [Flags] sets, and their named combinations are built from the single-bit members.
 */
using System;
using System.ComponentModel;
using System.Drawing.Design;
using System.Runtime.CompilerServices;
using System.Security.Permissions;
using System.Security;
using Allabex.Core.MonoControls.Mdi;
using Allabex.Core.MonoControls;


namespace Allabex.Core.MonoControls.MonoWinSchedule
{
    /// <summary>
    /// Numbers every settable property across the schedule controls, with None = 0 naming no
    /// property. Values are assigned by hand rather than by position, and the sequence skips some
    /// numbers (242 to 245, 285 and 316). A new member must therefore take a number that no
    /// existing member uses, instead of assuming the next number after the last line is free.
    /// </summary>
    public enum PropertyIds
    {
        None = 0,
        MinDate = 1,
        MaxDate = 2,
        Appearance = 3,
        Appointments = 4,
        AllDayEvent = 5,
        BarColor = 6,
        StartDateTime = 7,
        EndDateTime = 8,
        Subject = 9,
        Location = 10,
        Reminder = 11,
        DialogCaption = 12,
        DialogText = 13,
        DisplayInterval = 14,
        DisplayIntervalUnits = 15,
        Enabled = 16,
        MonthAppearance = 17,
        AlternateMonthAppearance = 18,
        Tag = 19,
        LongDescription = 20,
        ShortDescription = 21,
        Visible = 22,
        Day = 23,
        Description = 24,
        Locked = 25,
        DayOfWeek = 26,
        Note = 27,
        IsRecurring = 28,
        StartDate = 29,
        NumberOfDays = 30,
        Name = 31,
        Holidays = 32,
        YearsList = 33,
        Appearances = 34,
        Notes = 35,
        DaysOfWeek = 36,
        FirstDayOfWeek = 37,
        MaxSelectedDays = 38,
        SelectedDays = 39,
        WeekRule = 40,
        MonthOfYear = 41,
        DayOfYear = 42,
        DayOfMonth = 43,
        WeekOfYear = 44,
        DateRange = 45,
        Command = 46,
        Parameters = 47,
        Type = 48,
        Action = 49,
        DaysOfMonth = 50,
        DaysOfYear = 51,
        MonthsOfYear = 52,
        WeeksOfYear = 53,
        SelectTypeActivity = 54,
        SelectTypeDay = 55,
        SnoozeInterval = 56,
        SnoozeIntervalUnits = 57,
        Snoozed = 58,
        SnoozeTime = 59,
        Appointment = 60,
        Holiday = 61,
        ActiveDayAppearance = 62,
        AllDayEventAppearance = 63,
        AlternateMonthDayAppearance = 64,
        SelectedNoteAppearance = 65,
        AlternateMonthHeaderAppearance = 66,
        AppointmentAppearance = 67,
        DayAppearance = 68,
        DayOfWeekHeaderAppearance = 69,
        DayWithActivityAppearance = 70,
        HolidayAppearance = 71,
        MonthHeaderAppearance = 72,
        NoteAppearance = 73,
        SelectedDayAppearance = 74,
        TrailingDayAppearance = 75,
        HeaderAppearance = 76,
        DayLook = 77,
        DayOfWeekLook = 78,
        WeekLook = 79,
        MonthLook = 80,
        YearLook = 81,
        DaysOfMonthLook = 82,
        DaysOfYearLook = 83,
        DaysOfWeekLook = 84,
        WeeksOfYearLook = 85,
        MonthsOfYearLook = 86,
        SelectedAppointmentAppearance = 87,
        SelectedHolidayAppearance = 88,
        IsWorkDay = 89,
        WorkDayStartTime = 90,
        WorkDayEndTime = 91,
        DefaultReminderImage = 92,
        Date = 93,
        SelectedAppointments = 94,
        SelectedHolidays = 95,
        SelectedNotes = 96,
        AllDayEventAreaAppearance = 97,
        EditAppearance = 98,
        IdleTimeBarColor = 99,
        NonWorkingHourTimeSlotAppearance = 100,
        SelectedAllDayEventAreaAppearance = 101,
        SelectedTimeSlotAppearance = 102,
        SelectedTimeSlots = 103,
        TimeSlotDescriptorAppearance = 104,
        TimeSlotInterval = 105,
        VisibleDays = 106,
        WorkingHourTimeSlotAppearance = 107,
        TimeSlots = 108,
        WorkingHourAppearance = 109,
        NonWorkingHourAppearance = 110,
        ActiveScrollButtons = 111,
        AllowMonthPopup = 112,
        AllowMonthSelection = 113,
        AllowWeekSelection = 114,
        BorderStyle = 115,
        BorderStyleCalendar = 116,
        BorderStyleDay = 117,
        BorderStyleScrollButton = 118,
        DayOfWeekDisplayStyle = 119,
        ScrollButtonsVisible = 120,
        TrailingDaysVisible = 121,
        WeekNumbersVisible = 122,
        MonthColumns = 123,
        MonthRows = 124,
        MonthOrientation = 125,
        MonthPopupAppearance = 126,
        MonthSelectionMode = 127,
        ResizeMode = 128,
        ScrollButtonAppearance = 129,
        ScrollRate = 130,
        TipStyle = 131,
        Month = 132,
        MonthDayAppearance = 133,
        TodayAppearance = 134,
        ActiveDay = 135,
        CalendarLookStreamer = 136,
        CalendarInfoStreamer = 137,
        Week = 138,
        WeekAppearance = 139,
        WeekHeaderAppearance = 140,
        DateButtonAction = 141,
        DateButtonCaption = 142,
        ToolTip = 143,
        DateButton = 144,
        SelectedAppearance = 145,
        DateButtonType = 146,
        DayHeaderAppearance = 147,
        AlternateMonthDayHeaderAppearance = 148,
        AllowDragScroll = 149,
        BorderStyleMonthHeader = 150,
        BorderStyleMonthPopup = 151,
        DayOfWeekCaptionStyle = 152,
        DayDisplayStyle = 153,
        MonthHeaderVisible = 154,
        PlaceHoldersVisible = 155,
        MinimumDaySize = 156,
        MonthDimensions = 157,
        MonthHeaderCaptionStyle = 158,
        MonthHeaderPadding = 159,
        MonthPadding = 160,
        OverrideFontSettings = 161,
        UseAlternateMonthAppearances = 162,
        FirstMonth = 163,
        ButtonStyle = 164,
        AllowNull = 165,
        AutoCloseUp = 166,
        AutoSelect = 167,
        AutoSelectionUpdate = 168,
        AutoSize = 169,
        BorderStyleDropDown = 170,
        DateButtonAppearance = 171,
        DateButtonAreaAppearance = 172,
        DateButtonAreaVisible = 173,
        DateSelectionType = 174,
        DropDownAppearance = 175,
        DropDownAlignRight = 176,
        DroppedDown = 177,
        Format = 178,
        ReadOnly = 179,
        NullDateLabel = 180,
        UseEditContextMenu = 181,
        Value = 182,
        SpinButtonsVisible = 183,
        SpinButtonIncrement = 184,
        SpinButtonIncrementValue = 185,
        Text = 186,
        TextPadding = 187,
        DateTimeFormatInfo = 188,
        NonAutoSizeHeight = 189,
        AllowFocus = 190,
        CalendarAlign = 191,
        ScrollChange = 192,
        DateButtons = 193,
        AutoAppointmentDialog = 194,
        FirstVisibleTimeSlot = 195,
        SelectedVisibleDayAppearance = 196,
        ScrollBarLook = 197,
        HideTimeSlotDescriptorArea = 198,
        ScrollbarVisible = 199,
        TipStyleActivity = 200,
        MinimumVisibleTimeSlots = 201,
        CalendarInfo = 202,
        AppointmentEditor = 203,
        NoteEditor = 204,
        AppointmentEditorControl = 205,
        NoteEditorControl = 206,
        ShowEditorButtons = 207,
        ViewStyle = 208,
        TodayHeaderAppearance = 209,
        AdditionalTimeZoneLabel = 210,
        AdditionalTimeZoneUtcOffset = 211,
        CurrentTimeZoneLabel = 212,
        AdditionalTimeZoneVisible = 213,
        AppointmentShadowVisible = 214,
        CurrentTimeIndicatorVisible = 215,
        DayTextFormat = 216,
        Id = 217,
        OccurrenceDuration = 218,
        OccurrenceStartTime = 219,
        PatternDayOfMonth = 220,
        PatternDaysOfWeek = 221,
        PatternFrequency = 222,
        PatternInterval = 223,
        PatternMonthOfYear = 224,
        PatternOccurrenceOfDayInMonth = 225,
        PatternType = 226,
        RangeEndDate = 227,
        RangeLimit = 228,
        RangeMaxOccurrences = 229,
        RangeStartDate = 230,
        AllowAllDayEvents = 231,
        TimeSlotDescriptorLabelStyle = 232,
        DataBindingsForAppointments = 233,
        DataBindingsForOwners = 234,
        AllowRecurringAppointments = 235,
        RecurrenceId = 236,
        AppointmentActionsEnabled = 237,
        EmailAddress = 238,
        Index = 239,
        Owner = 240,
        Owners = 241,
        VisibleOwners = 246,
        Recurrence = 247,
        CalendarLook = 248,
        DrawFilter = 249,
        CreationFilter = 250,
        CompressWeekends = 251,
        PrintRange = 252,
        EndDate = 253,
        StartTime = 254,
        EndTime = 255,
        TemplateDayView = 256,
        TemplateWeekView = 257,
        TemplateMonthViewMulti = 258,
        TemplateMonthViewSingle = 259,
        TriFoldStyleLeft = 260,
        TriFoldStyleCenter = 261,
        TriFoldStyleRight = 262,
        WeeklyLayoutStyle = 263,
        MonthlyLayoutStyle = 264,
        PrintStyle = 265,
        TriFoldLayoutStyle = 266,
        ExcludeNonWorkingDays = 267,
        IncludeBlankNotesArea = 268,
        IncludeLinedNotesArea = 269,
        IncludeCalendarInfoNotesArea = 270,
        IncludeDateHeaderArea = 271,
        DateHeaderCaptionStyle = 272,
        MaximumPagesPerDay = 273,
        MaximumPagesPerWeek = 274,
        MaximumPagesPerMonth = 275,
        CalendarDetailsBreakMode = 276,
        DateHeaderAreaAppearance = 277,
        DateHeaderDayAppearance = 278,
        MemoFieldLabelAppearance = 279,
        MemoTitleAppearance = 280,
        ActiveOwner = 281,
        AllowColumnResizing = 282,
        ColumnScrolling = 283,
        GroupingStyle = 284,
        InViewColumns = 286,
        InViewColumnCount = 287,
        MinimumColumnWidth = 288,
        PreferredColumnWidth = 289,
        PreferredInViewColumnCount = 290,
        PreferredInViewGroupCount = 291,
        ShowOwnerHeader = 292,
        DataSource = 293,
        DataMember = 294,
        BindingContextControl = 295,
        BindingContext = 296,
        StartDateTimeMember = 297,
        EndDateTimeMember = 298,
        SubjectMember = 299,
        DescriptionMember = 300,
        AllDayEventMember = 301,
        ReminderEnabledMember = 302,
        ReminderIntervalMember = 303,
        ReminderUnitsMember = 304,
        OwnerKeyMember = 305,
        DataKeyMember = 306,
        RecurrenceMember = 307,
        RecurrenceIdMember = 308,
        OriginalStartDateTimeMember = 309,
        AllPropertiesMember = 310,
        DateTimeFormatString = 311,
        KeyMember = 312,
        NameMember = 313,
        EmailAddressMember = 314,
        VisibleMember = 315,
        OwnerHeaderAppearance = 317,
        IsRemoved = 318,
        MaximumVisibleDays = 319,
        OwnerDisplayStyle = 320,
        OwnerNavigationStyle = 321,
        MemoFieldValueAppearance = 322,
        TemplateDateHeaderMonthViewMulti = 323,
        MemoBreakMode = 324,
        MaximumOwnersInView = 325,
        AutoAppointmentCreate = 326,
        CalendarDetailsDescriptionAppearance = 327,
        CalendarDetailsHeaderAppearance = 328,
        NotesAreaAppearance = 329,
        NotesAreaHeaderAppearance = 330,
        DateMembersSerializationMode = 331,
        DateMember = 332,
        DataKey = 333,
        UseAlternateSelectedDateRanges = 334,
        AlternateSelectedDateRanges = 335,
        AlternateSelectTypeDay = 336,
        MaxAlternateSelectedDays = 337,
        AlternateSelectedDays = 338,
        SpinWrap = 339,
        LogicalDayOffset = 340,
        LogicalDayDuration = 341,
        DayOfWeekSettings = 342,
        SelectedText = 343,
        SelectionStart = 344,
        SelectionLength = 345,
        StyleSetName = 346,
        UseAppStyling = 347,
        WeekHeaderDisplayStyle = 348,
        Outlook2007ColorScheme = 349,
        DayHeaderHotTrackingAppearance = 350,
        WeekHeaderHotTrackingAppearance = 351,
        Outlook2007ColorSchemes = 352,
        ShowClickToAddIndicator = 353,
        StyleLibraryName = 354,
        MonthScrollButtonAppearance = 355,
        MonthScrollButtonsVisible = 356,
        MonthScrollChange = 357,
        YearScrollButtonAppearance = 358,
        YearScrollButtonsVisible = 359,
        YearScrollChange = 360,
        AllPropertiesMemberSerializationMode = 361,
        DateMembersDeserializationMode = 362,
        TimeRangesCollection = 363,
        OwnerDateSettingsCollection = 364,
        OwnerRecurringDateSettingsCollection = 365,
        TimeRangeAppearancesCollection = 366,
        DateSettings = 367,
        RecurringDateSettings = 368,
        WorkingHours = 368,
        TimeRangeAppearances = 369,
        AppointmentEditorComponent = 370,
        NoteEditorComponent = 371,
        TemplateTimelineView = 372,
        TabNavigation = 373,
    }

    /// <summary>
    /// Calendar unit that one spin step moves a date by, ordered 0 to 3 from the smallest unit to
    /// the largest; Days = 0 is also the default value of the type.
    /// </summary>
    public enum SpinIncrementUnit
    {
        Days = 0,
        Weeks = 1,
        Months = 2,
        Years = 3
    }

    /// <summary>
    /// Which dates a print job covers. No values are given, so Selection is 0 and therefore the
    /// default, SpecifiedDateRange is 1 and AlternateSelection is 2.
    /// </summary>
    public enum SchedulePrintRange
    {
        Selection,
        SpecifiedDateRange,
        AlternateSelection
    }

    /// <summary>
    /// Never is declared last (2) rather than first, so the default value of this type is
    /// FirstDayOfYear, not Never.
    /// </summary>
    public enum YearDisplayStyleEnum
    {
        FirstDayOfYear,
        FirstDayOfMonth,
        Never
    }

    /// <summary>
    /// Set of weekdays for a recurrence pattern, with one bit per day from Sunday = 1 up to
    /// Saturday = 64. Any subset is the bitwise OR of its days, and a day is in the set when AND
    /// with its bit is nonzero.
    /// </summary>
    [Flags]
    public enum RecurrencePatternDaysOfWeek
    {
        None = 0,
        Sunday = 1,
        Monday = 2,
        Tuesday = 4,
        Wednesday = 8,
        Thursday = 16,
        Friday = 32,
        Saturday = 64,
        /// <summary>
        /// Sunday | Saturday: 1 + 64 = 65.
        /// </summary>
        AllWeekendDays = 65,
        /// <summary>
        /// Monday through Friday: 2 + 4 + 8 + 16 + 32 = 62, which is exactly the bits left when the
        /// weekend is removed from All.
        /// </summary>
        AllWeekdays = 62,
        /// <summary>
        /// All seven day bits, 65 + 62 = 127. No higher bit is defined, so any value above 127
        /// holds bits that name no day.
        /// </summary>
        All = 127
    }

    /// <summary>
    /// Period at which a recurrence repeats, numbered 0 to 3 from Daily to Yearly. These are the
    /// same names in the same order as the first four members of SchedulePrintStyle and
    /// TriFoldSectionStyle.
    /// </summary>
    public enum RecurrencePatternFrequency
    {
        Daily,
        Weekly,
        Monthly,
        Yearly
    }

    /// <summary>
    /// Which occurrence of a weekday within a month a pattern targets. First to Fourth have the
    /// values 1 to 4, matching their ordinal, and None is 0. Last is 5 and stands for the final
    /// occurrence, not a fifth one.
    /// </summary>
    public enum RecurrencePatternOccurrenceOfDayInMonth
    {
        None,
        First,
        Second,
        Third,
        Fourth,
        Last
    }

    public enum RecurrencePatternType
    {
        Explicit,
        Calculated
    }

    /// <summary>
    /// How a recurrence ends: NoLimit is 0 and the default, and the range can instead be capped by
    /// a count of occurrences (1) or by an end date (2).
    /// </summary>
    public enum RecurrenceRangeLimit
    {
        NoLimit,
        LimitByNumberOfOccurrences,
        LimitByDate
    }

    public enum SchedulePrintStyle
    {
        Daily,
        Weekly,
        Monthly,
        Yearly,
        TriFold,
        CalendarDetails,
        Memo,
        Timeline
    }

    /// <summary>
    /// Tab key behaviour choices, numbered 0 to 3. This enum shares its name with
    /// PropertyIds.TabNavigation (373), but that member is a property id, not one of these values.
    /// </summary>
    public enum TabNavigation
    {
        Default,
        NextControl,
        NextActivity,
        NextControlOnLastActivity,
    }

    /// <summary>
    /// Format for showing times. Time12Hour is 0 and so the default, while UseSystemSetting comes
    /// last at 4.
    /// </summary>
    public enum TimeDisplayStyleEnum
    {
        Time12Hour,
        Time24Hour,
        Clock,
        None,
        UseSystemSetting,
    }

    /// <summary>
    /// Units for a snooze interval, in two runs of four. Minutes to Months are 0 to 3, and each
    /// Before member equals its plain unit plus 4; for example, HoursBefore = 1 + 4 = 5.
    /// </summary>
    public enum SnoozeIntervalUnits
    {
        Minutes,
        Hours,
        Days,
        Months,
        MinutesBefore,
        HoursBefore,
        DaysBefore,
        MonthsBefore
    }

    public enum TimeSlotDescriptorLabelStyle
    {
        Default,
        HourOnly,
        EveryTimeSlot,
        Alternating
    }

    /// <summary>
    /// Length of one time slot, where each member's value is its length in minutes, so
    /// (int)TimeSlotInterval.FifteenMinutes is 15. Every value divides 60 exactly, so an hour holds
    /// a whole number of slots: 60 / 15 = 4 and 60 / 12 = 5. Members are not declared in ascending
    /// order, so any ordering must use the numeric value rather than the declaration position.
    /// </summary>
    public enum TimeSlotInterval
    {
        FiveMinutes = 5,
        SixMinutes = 6,
        TenMinutes = 10,
        FifteenMinutes = 15,
        ThirtyMinutes = 30,
        SixtyMinutes = 60,
        OneMinute = 1,
        TwoMinutes = 2,
        ThreeMinutes = 3,
        FourMinutes = 4,
        TwelveMinutes = 12,
        TwentyMinutes = 20
    }

    /// <summary>
    /// Kinds of activity that get tooltips, one bit each: Appointments 1, Notes 2, Holidays 4.
    /// </summary>
    [Flags]
    public enum TipStyleActivity
    {
        None = 0,
        Appointments = 1,
        Notes = 2,
        Holidays = 4,
        /// <summary>
        /// -1 has every bit set, so All includes each named kind and also any higher bit.
        /// </summary>
        All = -1,
        /// <summary>
        /// -4 is every bit except 1 and 2, that is All without Appointments and Notes. The
        /// attributes hide this member from the property grid and from code completion.
        /// </summary>
        [Browsable(false), EditorBrowsable(EditorBrowsableState.Never)]
        Reserved = -4,
    }

    /// <summary>
    /// Tooltip content for a day. Here Holidays = 2 and Notes = 4, the reverse of their bits in
    /// TipStyleActivity, so a value cast between the two enums changes meaning. The combined
    /// members are ORs of these bits: 3 = 1 | 2, 5 = 4 | 1, 6 = 4 | 2 and 7 = 1 | 2 | 4.
    /// </summary>
    [Flags]
    public enum TipStyleDay
    {
        None = 0,
        Appointments = 1,
        Holidays = 2,
        AppointmentsAndHolidays = 3,
        Notes = 4,
        NotesAndAppointments = 5,
        NotesAndHolidays = 6,
        AllActivity = 7,
        /// <summary>
        /// Custom takes the next bit, 8, which lies outside AllActivity, so a value of 7 does not
        /// include it.
        /// </summary>
        Custom = 8,
        All = -1,
        /// <summary>
        /// -16 clears the four low bits 1, 2, 4 and 8 and leaves every higher bit of All set.
        /// </summary>
        [Browsable(false), EditorBrowsable(EditorBrowsableState.Never)]
        Reserved = -16,
    }

    /// <summary>
    /// Series = 1 and Occurrence = 2 match the same members of RecurrenceEditType, but 0 means
    /// Cancel here and UserSelect there.
    /// </summary>
    public enum RecurrenceEditTypeDialogResult
    {
        Cancel = 0,
        Series = 1,
        Occurrence = 2
    }

    public enum RecurrenceEditTypeDialogType
    {
        Open = 0,
        Delete = 1
    }

    /// <summary>
    /// Here Ok is 0 and therefore the default, whereas in RecurrenceEditTypeDialogResult the value
    /// 0 is Cancel.
    /// </summary>
    public enum RecurrenceDialogResult
    {
        Ok = 0,
        Cancel = 1,
        RemoveRecurrence = 2
    }

    public enum RecurrenceEditType
    {
        UserSelect = 0,
        Series = 1,
        Occurrence = 2
    }
    public enum TriFoldLayoutStyle
    {
        PagePerDate = 0,
        PagePerOwner = 1
    }

    /// <summary>
    /// Members 0 to 3 choose a calendar period for a tri-fold section, and members 4 to 6 choose a
    /// notes area instead.
    /// </summary>
    public enum TriFoldSectionStyle
    {
        Daily,
        Weekly,
        Monthly,
        Yearly,
        BlankNotesArea,
        LinedNotesArea,
        CalendarInfoNotesArea
    }

    public enum ShowEditorButtons
    {
        EditModeOnly,
        Always
    }
    public enum ViewStyle
    {
        Default,
        Office2003,
        VisualStudio2005,
        Standard,
        Office2007
    }

    public enum WeeklyLayoutStyle
    {
        DayView,
        WeekView,
        MonthView
    }

    /// <summary>
    /// Months numbered 1 to 12 like System.DateTime.Month, so a cast between the two needs no
    /// offset.
    /// </summary>
    public enum YearMonthEnum
    {
        January = 1,
        February = 2,
        March = 3,
        April = 4,
        May = 5,
        June = 6,
        July = 7,
        August = 8,
        September = 9,
        October = 10,
        November = 11,
        December = 12
    }

    /// <summary>
    /// Numeric order does not group related modes: Single is 1 but SingleAutoDrag is 4, after
    /// ExtendedAutoDrag.
    /// </summary>
    public enum SelectType
    {
        None,
        Single,
        Extended,
        ExtendedAutoDrag,
        SingleAutoDrag
    }

    public enum ScrollButtonStyle
    {
        NoBorders,
        ButtonSoft,
        Button,
        Flat
    }

    /// <summary>
    /// Visible only inside this assembly; the values are 0 for all visible days, and 1 and 2 for
    /// the first and second half.
    /// </summary>
    internal enum WeekDisplayMode
    {
        AllVisibleDays,
        FirstHalf,
        SecondHalf
    }

    public enum ResizeMode
    {
        SizeToCalendar,
        BaseOnControlSize,
        UseMonthDimensions
    }

    /// <summary>
    /// Default is 0 and None is 1, so an unset value means Default, not None.
    /// </summary>
    public enum WeekHeaderDisplayStyle
    {
        Default,
        None,
        WeekNumber,
        DateRange
    }

    public enum WeekendDisplayStyleEnum
    {
        Default,
        Full,
        Compressed
    }
}
