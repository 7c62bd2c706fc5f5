using Allabex.Core.MonoControls.Shared;
using System;
using System.ComponentModel;
using System.Drawing;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace Allabex.Core.MonoControls
{
    namespace MonoWinSchedule
    {
        #region SyreTrathViewMulti Class

        /// <summary>
        /// A type of MonoCalendarBase control that displays contents of multiple months.
        /// </summary>
        /// <remarks>
        /// <p class="body">The <b>SyreTrathViewMulti</b> displays contents of multiple months.</p>
        /// </remarks>
        [DefaultEvent("BeforeMonthScroll")]
        [DefaultProperty("MonthDimensions")]
        public class SyreTrathViewMulti : SyreTrathViewMultiBase
        {
            #region Private Members

            // Events
            private static readonly object EVENT_BEFOREDISPLAYDAYTOOLTIP = new object();

            /// <summary>
            /// Each event gets its own object key into Events; keys are compared by reference, so
            /// every key must be a separate instance.
            /// </summary>
            private static readonly object EVENT_BEFOREMONTHSCROLL = new object();
            private static readonly object EVENT_AFTERMONTHSCROLL = new object();

            private static readonly object EVENT_VISIBLEMONTHSCHANGED = new object();

            /// <summary>
            /// The popup events use the Events list, while the obsolete context-menu events below
            /// keep their own delegate fields.
            /// </summary>
            private static readonly object EVENT_BEFOREDISPLAYMONTHPOPUP = new object();
            private static readonly object EVENT_AFTERDISPLAYMONTHPOPUP = new object();

            private static readonly object EVENT_AFTERPERFORMACTION = new object();

            private static readonly object EVENT_BEFOREPERFORMACTION = new object();

            /// <summary>
            /// Defaults to true, matching ResetAllowFocus and ShouldSerializeAllowFocus, which
            /// saves only when false.
            /// </summary>
            private bool allowFocus = true;

            // color properties
            private ResizeMode resizeModeValue;
            /// <summary>
            /// Created on first use by the Appearance getter or setter, so it stays null until the
            /// appearance is first touched.
            /// </summary>
            private MonoAppearanceHolder appearance;

            private MonoUIElementBorderStyle borderStyle;
            /// <summary>
            /// MiddleCenter is the default that ShouldSerializeCalendarAlign and ResetCalendarAlign
            /// compare against.
            /// </summary>
            private System.Drawing.ContentAlignment calendarAlign = ContentAlignment.MiddleCenter;

            /// <summary>
            /// Created on first read of EventManager, so use the property and not this field.
            /// </summary>
            private MonthViewMultiEventManager eventManager = null;

            /// <summary>
            /// Created on first read of KeyActionMappings.
            /// </summary>
            private MonthViewMulti.KeyActionMappings keyActionMappings;

            private bool autoAppointmentDialog = false;

            // Fields to hold the delegates for the UIElement events
            private CancelableUIElementEventHandler beforeDisplayContextMenu;
            /// <summary>
            /// Only the obsolete add and remove accessors and OnAfterDisplayContextMenu touch this
            /// field.
            /// </summary>
            private MonoUIElementEventHandler afterDisplayContextMenu;
            #endregion

            #region Props

            #region CalendarMonthView

            /// <summary>
            /// The control part of the calendar month view. This may be null if the calendar is not a part of a control.
            /// </summary>
            protected override object ControlUIElement
            {
                // This control has no calendar part of its own, so there is no element to return.
                get
                {
                    // there is no "control" ui element for the month view multi since it doesnt have the
                    // calendar portion of the ui on it - it just displays other calendar controls
                    return null;
                }
            }

            protected internal MonoUIRole ControlAreaRole
            {
                get
                {
                    // there is no "control" ui element for the month view multi since it doesnt have the
                    // calendar portion of the ui on it - it just displays other calendar controls
                    return null;
                }
            }

            #endregion CalendarMonthView

            #region EventManager
            /// <summary>
            /// Returns an object used to control the firing of events on the control.
            /// </summary>
            [Browsable(false)]
            [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
            public MonthViewMultiEventManager EventManager
            {
                get
                {
                    // Creates the manager once, on first access, and reuses it after that.
                    return eventManager ?? (eventManager = new MonthViewMultiEventManager(this));
                }
            }

            #endregion EventManager

            #region AllowFocus

            /// <summary>
            /// Determines whether the SyreTrathViewMulti can receive focus.
            /// </summary>
            public bool AllowFocus
            {
                get
                {
                    return this.allowFocus;
                }
                set
                {
                    // An unchanged value returns early, so no style update or change notification
                    // is raised.
                    if (value == this.allowFocus)
                        return;

                    this.allowFocus = value;

                    // Keeps the Selectable style in step with the flag so that focusability
                    // actually changes.
                    this.SetStyle(MonoControlStyles.Selectable, value);

                    this.NotifyPropChange(PropertyIds.AllowFocus);
                }
            }

            #endregion // AllowFocus

            #region Appearance and related

            /// <summary>
            /// Gets or sets a value which determines the <see cref="MonoAppearanceBase"/> used to specify the attributes
            /// that affect the display of the control and its elements. 
            /// </summary>
            /// <remarks>
            /// <p class="body">
            /// An appearance establishes the visual attributes such as foreground color, for multiple
            /// objects simultaneously. The appearance property is the starting point for setting the look 
            /// of the various elements involved in the display of the control. The properties of the appearance
            /// object can be examined later to determine the appearance attributes that should be applied to a specific
            /// element.  The properties are set using an object in which all the appearance attributes are set to unset.
            /// For more information <seealso cref="MonoAppearance">Appearances</seealso>.
            /// </p>
            /// </remarks>
            [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
            public MonoAppearanceBase Appearance
            {
                get
                {
                    // Both the getter and the setter create the holder and subscribe to its
                    // changes the same way, so the handler is attached once per holder.
                    if (this.appearance == null)
                    {
                        appearance = new MonoAppearanceHolder();
                        this.appearance.SubObjectPropChanged += new SubObjectPropChangeEventHandler(this.SubObjectPropChangeHandler);
                    }
                    // The collection is reassigned on every read, so the holder always uses the
                    // current Appearances.
                    appearance.Collection = this.Appearances;
                    return this.appearance.Appearance;
                }
                set
                {
                    // Returns early only when the same appearance object is already assigned,
                    // compared by reference.
                    if ((null != this.appearance && this.appearance.HasAppearance && (object)value == (object)this.appearance.Appearance))
                        return;

                    if (this.appearance == null)
                    {
                        appearance = new MonoAppearanceHolder();
                        this.appearance.SubObjectPropChanged += new SubObjectPropChangeEventHandler(this.SubObjectPropChangeHandler);
                    }
                    // The collection is set before the appearance so the new value is resolved
                    // against the current Appearances.
                    this.appearance.Collection = this.Appearances;
                    this.appearance.Appearance = value;

                    this.NotifyPropChange(PropertyIds.Appearance);
                }
            }

            /// <summary>
            /// Returns true if there appearance has been created (ie. it is needed). 
            /// (read-only)
            /// </summary>
            [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
            public bool HasAppearance
            {
                // False both when the holder was never created and when it holds no appearance.
                get { return this.appearance != null && this.appearance.HasAppearance; }
            }

            #endregion // Appearance

            #region BorderStyle and related

            /// <summary>
            /// Determines the border style used by the control.
            /// </summary>
            public MonoUIElementBorderStyle BorderStyle
            {
                get { return this.borderStyle; }
                set
                {
                    // An unchanged value returns early so nothing is remeasured.
                    if (value == this.borderStyle)
                        return;

                    // Any value outside the enum's named values throws ArgumentException.
                    if (!Enum.IsDefined(typeof(MonoUIElementBorderStyle), value))
                        throw new ArgumentException();

                    this.borderStyle = value;

                    // Metrics are updated before the size is adjusted, so the resize works from
                    // the new measurements.
                    this.MetricsChanged();
                    this.AdjustSizeIfPossible();

                    this.NotifyPropChange(PropertyIds.BorderStyle);
                }
            }

            /// <summary>
            /// Returns the border style currently in effect (Read-Only).
            /// </summary>
            [Browsable(false), EditorBrowsable(EditorBrowsableState.Advanced), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
            public MonoUIElementBorderStyle BorderStyleResolved
            {
                get
                {
                    // Always Solid, whatever BorderStyle is set to.
                    return MonoUIElementBorderStyle.Solid;
                }
            }

            #endregion // BorderStyle and related

            #region AutoAppointmentDialog

            /// <summary>
            /// Indicates whether the control automatically displays the appointment dialog allowing the user to edit the note text.
            /// </summary>
            [DefaultValue(false)]
            public bool AutoAppointmentDialog
            {
                get
                {
                    return this.autoAppointmentDialog;
                }
                set
                {
                    // Setting the same value again does not raise a change notification.
                    if (this.autoAppointmentDialog == value)
                        return;

                    this.autoAppointmentDialog = value;

                    this.NotifyPropChange(PropertyIds.AutoAppointmentDialog);
                }
            }

            #endregion //AutoAppointmentDialog

            #region CalendarAlign

            /// <summary>
            /// Gets or sets the alignment of the child calendar(s) contained within the 
            /// control when the ResizeMode is not ResizeMode.None.
            /// This setting is related to ResizeMode only and has no effect if for ResizeMode.None.
            /// </summary>
            public ContentAlignment CalendarAlign
            {
                get { return this.calendarAlign; }
                set
                {
                    if (value == this.calendarAlign)
                        return;

                    // Values outside the enum's named members, such as combined flags, throw
                    // ArgumentException.
                    if (!Enum.IsDefined(typeof(ContentAlignment), value))
                        throw new ArgumentException();

                    this.calendarAlign = value;

                    // The children are repositioned only in these two modes; in any other mode the
                    // new alignment is stored without any effect.
                    if (this.ResizeMode == ResizeMode.BaseOnControlSize ||
                        this.ResizeMode == ResizeMode.UseMonthDimensions)
                        this.AdjustCalendarPosition();

                    this.NotifyPropChange(PropertyIds.CalendarAlign);
                }
            }

            #endregion //CalendarAlign

            #region ResizeMode

            /// <summary>
            /// Gets or sets how the calendar is resized.
            /// The default is SizeToCalendar.
            /// </summary>
            public ResizeMode ResizeMode
            {
                get { return this.resizeModeValue; }
                set
                {
                    if (value == this.resizeModeValue)
                        return;

                    // Any value outside the enum's named members throws before the stored mode
                    // changes.
                    if (!Enum.IsDefined(typeof(ResizeMode), value))
                        throw new ArgumentException();

                    this.resizeModeValue = value;

                    // A new mode alters the metrics, so they are recalculated before the size is
                    // adjusted.
                    this.MetricsChanged();
                    this.AdjustSizeIfPossible();

                    this.NotifyPropChange(PropertyIds.ResizeMode);
                }
            }
            #endregion // ResizeMode

            #region UIElement (read-only)

            /// <summary>
            /// Returns the UIElement for the control (read-only) - the month view multi doesnt have a uielement to return
            /// </summary>
            public object UIElement
            {
                get { return null; }
            }

            #endregion // UIElement

            #region CurrentState

            /// <summary>
            /// Returns the current state of the month view multi (read-only).
            /// </summary>
            public MonthViewMulti.MonthViewMultiState CurrentState
            {
                // Always reports ActiveDay, whatever the control is doing.
                get { return MonthViewMulti.MonthViewMultiState.ActiveDay; }
            }

            #endregion // CurrentState

            #region KeyActionMappings

            /// <summary>
            /// Returns the collection of KeyActionMapping objects.
            /// </summary>
            public MonthViewMulti.KeyActionMappings KeyActionMappings
            {
                get
                {
                    if (null == this.keyActionMappings)
                        this.keyActionMappings = new MonthViewMulti.KeyActionMappings();

                    return this.keyActionMappings;
                }
            }

            #endregion // KeyActionMappings

            #region Text override

            /// <summary>
            /// Gets or sets the text specific to the month view.
            /// </summary>
            public override string Text
            {
                get
                {
                    return base.Text;
                }
                set
                {
                    base.Text = value;
                }
            }

            #endregion //Text override

            #endregion // Props

            #region Events

            /// <summary>
            /// Event fired before a day's tooltip is displayed allowing for the cancelling
            /// of the tooltip as well as modifying tooltip options.
            /// </summary>
            public event BeforeDisplayDayToolTipEventHandler BeforeDisplayDayToolTip
            {
                add
                {
                    // Every handler is stored in the shared Events list under its key; the raising
                    // methods read it from there.
                    this.Events.AddHandler(EVENT_BEFOREDISPLAYDAYTOOLTIP, value);
                }
                remove
                {
                    this.Events.RemoveHandler(EVENT_BEFOREDISPLAYDAYTOOLTIP, value);
                }
            }

            /// <summary>
            /// returns the event that is fired when a scroll operation is about to occur
            /// </summary>
            public event BeforeMonthScrollEventHandler BeforeMonthScroll
            {
                add
                {
                    this.Events.AddHandler(EVENT_BEFOREMONTHSCROLL, value);
                }
                remove
                {
                    this.Events.RemoveHandler(EVENT_BEFOREMONTHSCROLL, value);
                }
            }

            /// <summary>
            /// returns the event that is fired after a scroll operation has occured
            /// </summary>
            public event EventHandler AfterMonthScroll
            {
                add
                {
                    this.Events.AddHandler(EVENT_AFTERMONTHSCROLL, value);
                }
                remove
                {
                    this.Events.RemoveHandler(EVENT_AFTERMONTHSCROLL, value);
                }
            }

            /// <summary>
            /// Occurs when month view's VisibleMonths collection changes.
            /// </summary>
            public event EventHandler VisibleMonthsChanged
            {
                add
                {
                    this.Events.AddHandler(EVENT_VISIBLEMONTHSCHANGED, value);
                }
                remove
                {
                    this.Events.RemoveHandler(EVENT_VISIBLEMONTHSCHANGED, value);
                }
            }

            #region BeforeDisplayMonthPopup & AfterDisplayMonthPopup Events

            /// <summary>
            /// Occurs before a popup menu is shown when the user 
            /// clicks and holds the mouse button down over an appointment or a day.
            /// </summary>
            public event BeforeDisplayMonthPopupEventHandler BeforeDisplayMonthPopup
            {
                add
                {
                    this.Events.AddHandler(EVENT_BEFOREDISPLAYMONTHPOPUP, value);
                }
                remove
                {
                    this.Events.RemoveHandler(EVENT_BEFOREDISPLAYMONTHPOPUP, value);
                }
            }

            /// <summary>
            /// Occurs after the popup menu's visible state changes.
            /// </summary>
            public event AfterDisplayMonthPopupEventHandler AfterDisplayMonthPopup
            {
                add
                {
                    this.Events.AddHandler(EVENT_AFTERDISPLAYMONTHPOPUP, value);
                }
                remove
                {
                    this.Events.RemoveHandler(EVENT_AFTERDISPLAYMONTHPOPUP, value);
                }
            }

            #endregion // BeforeDisplayMonthPopup & AfterDisplayMonthPopup Events

            #region OBSOLETE
            /// <summary>
            /// Occurs before a context menu is shown when the user clicks and holds the mouse button down over an appointment or a day.
            /// </summary>
            [Obsolete("This event is no longer being invoked and will be removed in a future version of control.")]
            public event CancelableUIElementEventHandler BeforeDisplayContextMenu
            {
                // Synchronized locks on this instance while a handler is added or removed from the
                // obsolete field.
                [MethodImpl(MethodImplOptions.Synchronized)]
                add
                {
                    // The obsolete events use their own field instead of Events, so they are
                    // raised separately below.
                    this.beforeDisplayContextMenu += value;
                }
                [MethodImpl(MethodImplOptions.Synchronized)]
                remove
                {
                    this.beforeDisplayContextMenu -= value;
                }
            }

            /// <summary>
            /// Occurs after the context menu's visible state changes.
            /// </summary>
            [Obsolete("This event is no longer being invoked and will be removed in a future version of control.")]
            public event MonoUIElementEventHandler AfterDisplayContextMenu
            {
                [MethodImpl(MethodImplOptions.Synchronized)]
                add
                {
                    this.afterDisplayContextMenu += value;
                }
                [MethodImpl(MethodImplOptions.Synchronized)]
                remove
                {
                    this.afterDisplayContextMenu -= value;
                }
            }
            #endregion OBSOLETE

            #region AfterPerformAction Event

            /// <summary>
            /// Occurs after an action has been performed by the control.
            /// </summary>
            public event AfterMonthViewMultiPerformActionEventHandler AfterPerformAction
            {
                add
                {
                    this.Events.AddHandler(EVENT_AFTERPERFORMACTION, value);
                }
                remove
                {
                    this.Events.RemoveHandler(EVENT_AFTERPERFORMACTION, value);
                }
            }

            #endregion // AfterPerformAction Event

            #region MonthViewMultiBeforePerformAction Event

            /// <summary>
            /// Occurs before an action is performed by an element or the control.
            /// </summary>
            public event BeforeMonthViewMultiPerformActionEventHandler BeforePerformAction
            {
                add
                {
                    this.Events.AddHandler(EVENT_BEFOREPERFORMACTION, value);
                }
                remove
                {
                    this.Events.RemoveHandler(EVENT_BEFOREPERFORMACTION, value);
                }
            }

            #endregion //MonthViewMultiBeforePerformAction Event

            #endregion // Events

            #region Constructor

            /// <summary>
            /// Creates an instance of the SyreTrathViewMulti class
            /// </summary>
            public SyreTrathViewMulti()
            {
                // set up some defaults
                this.BackColor = SystemColors.Window;

                // Turns on the standard double-click style for the control from the start.
                this.SetStyle(MonoControlStyles.StandardDoubleClick, true);
            }

            #endregion // Constructor

            #region Methods

            #region Private methods

            protected void CalendarInfoChanged(CalendarInfoChangedEventArgs e)
            {
            }

            protected void CalendarLookChanged(CalendarLookChangedEventArgs e)
            {
            }

            /// <summary>
            /// Handle property change notifications from sub-objects.
            /// </summary>
            /// <param name="propChangeInfo"></param>
            protected void OnSubObjectPropChanged(PropChangeInfo propChangeInfo)
            {
            }

            /// <summary>
            /// Allows derived classes to override the calendar info set before
            /// this obj asks for the resolution
            /// </summary>
            /// <param name="newInfo"></param>
            /// <param name="oldInfo"></param>
            protected void OnCalendarInfoAttach(MonoCalendarInfo newInfo, MonoCalendarInfo oldInfo)
            {
            }

            protected void OnCalendarLookAttach(MonoCalendarLook newLook, MonoCalendarLook oldLook)
            {
            }

            /// <summary>
            /// Returns whether the calendar should receive focus.
            /// </summary>
            /// <returns></returns>
            protected override bool ShouldCalendarReceiveFocus()
            {
                // Always false, so focus is never moved to an inner calendar.
                return false;
            }

            /// <summary>
            /// This verifies that the calendar can adjust its size if conditions
            /// are met
            /// </summary>
            protected void MetricsChanged()
            {
            }

            /// <summary>
            /// adjusts the size of the control so that the calendar
            /// occupies the entire inner area 
            /// </summary>
            protected void AdjustSizeIfPossible()
            {
            }
            #endregion // Private methods

            #region override methods

            /// <summary>
            /// Invalidates the calendar control ui element.
            /// </summary>
            protected override void InvalidateCalendarControlUIElement()
            {
                // there is no control ui element since we dont display calendars on it
                return;
            }

            protected void DirtyCalendarElements()
            {
            }

            private void AdjustCalendarPosition()
            {
            }

            protected override MonoUIElementBorderStyle CalendarControlBorderStyleResolved()
            {
                // Because BorderStyleResolved is always Solid, the calendar border resolves to
                // Solid too.
                return this.BorderStyleResolved;
            }

            /// <summary>
            /// Overrideable method to resolve the calendar control UIElement
            /// </summary>
            /// <returns></returns>
            protected internal override MonoUIElement CalendarControlUIElement()
            {
                // month view multi doesnt have a ui element
                return null;
            }

            /// <summary>
            /// Overrideable method to determine if the scrolling elements should be enabled or disabled
            /// </summary>
            protected override void VerifyScrollButtonsEnabled()
            {
            }

            /// <summary>
            /// Overrideable method to resolve the appearance of the calendar element
            /// </summary>
            /// <param name="appearance"></param>
            /// <param name="requestedProps"></param>
            protected internal override void ResolveCalendarAppearance(
                ref MonoAppearanceData appearance,
                ref MonoAppearancePropFlags requestedProps)
            {
                // The base override always resolves fonts in full.
                ResolveCalendarAppearance(ref appearance, ref requestedProps, true);
            }

            internal void ResolveCalendarAppearance
                (ref MonoAppearanceData appearance, ref MonoAppearancePropFlags requestedProps, bool fullyResolveFonts)
            {
            }

            /// <summary>
            /// Overrideable method to initialize the resolved font.
            /// The appearance passed in is not modified.
            /// </summary>
            /// <param name="appearance"></param>
            protected internal override void InitializeFontOverride(ref MonoAppearanceData appearance)
            {
            }

            #endregion // override methods

            #region Serialization

            protected bool ShouldSerializeAllowFocus()
            {
                // The value is saved only when it differs from the default of true.
                return !this.allowFocus;
            }

            /// <summary>
            /// Resets the AllowFocus property to its default value.
            /// </summary>
            [EditorBrowsable(EditorBrowsableState.Advanced)]
            public void ResetAllowFocus()
            {
                this.AllowFocus = true;
            }

            protected bool ShouldSerializeAppearance()
            {
                // Never saved, whatever appearance is assigned.
                return false;
            }

            /// <summary>
            /// Resets the Appearance property to its default value.
            /// </summary>
            public void ResetAppearance()
            {
                // Nothing is done when no appearance exists, so BackColor is left alone.
                if (!this.HasAppearance)
                    return;

                this.appearance.Reset();
                // Copies the reset appearance's back color onto the control so the two stay
                // matched.
                this.BackColor = this.Appearance.BackColor;

                this.MetricsChanged();
                this.AdjustSizeIfPossible();
            }

            protected bool ShouldSerializeBorderStyle()
            {
                // Default is the base value; any other style is saved.
                return this.borderStyle != MonoUIElementBorderStyle.Default;
            }

            /// <summary>
            /// Resets the BorderStyle property to its default value.
            /// </summary>
            [EditorBrowsable(EditorBrowsableState.Advanced)]
            public void ResetBorderStyle()
            {
                // Assigning through the property runs its checks, remeasures and raises the change
                // notification.
                this.BorderStyle = MonoUIElementBorderStyle.Default;
            }

            protected bool ShouldSerializeCalendarAlign()
            {
                return this.calendarAlign != ContentAlignment.MiddleCenter;
            }

            /// <summary>
            /// Resets the CalendarAlign property to its default value.
            /// </summary>
            [EditorBrowsable(EditorBrowsableState.Advanced)]
            public void ResetCalendarAlign()
            {
                this.CalendarAlign = ContentAlignment.MiddleCenter;
            }

            protected bool ShouldSerializeResizeMode()
            {
                // Always saved, even when it equals SizeToCalendar.
                return true;
            }

            /// <summary>
            /// Resets the ResizeMode property to its default value.
            /// </summary>
            [EditorBrowsable(EditorBrowsableState.Advanced)]
            public void ResetResizeMode()
            {
                // SizeToCalendar is the default that OnEndInit checks before adjusting the size.
                this.ResizeMode = ResizeMode.SizeToCalendar;
            }

            #endregion // Serialization

            #endregion //Methods

            #region Public methods

            #region GetControlSize

            /// <summary>
            /// Returns the size of the control based on the Day size and week/month capacity properties. 
            /// </summary>
            /// <param name="columns">The intended number of columns.</param>
            /// <param name="rows">The intended number of rows.</param>
            /// <returns>A System.Drawing.Size object.</returns>
            public Size GetControlSize(int columns, int rows)
            {
                // Always returns an empty size, whatever the column and row counts.
                return new Size();
            }

            #endregion // GetControlSize

            #region GetControlSize(columns,rows,DayOfWeekDisplayStyle,ResizeMode,MonoUIElementBorderStyle,MonoUIElementBorderStyle)

            /// <summary>
            /// Returns the size of the control based on the specified dimensions, size and border style properties. 
            /// </summary>
            /// <returns></returns>
            public Size GetControlSize(
                int columns,
                int rows,
                DayOfWeekDisplayStyle dayOfWeekDisplayStyle,
                ResizeMode resizeMode, MonoUIElementBorderStyle borderStyleControl,
                MonoUIElementBorderStyle borderStyleCalendar)
            {
                return new Size();
            }

            #endregion // GetControlSize

            #region GetDayFromPoint

            /// <summary>
            /// Returns the Day corresponding to the specified coordinates or null if not found.
            /// </summary>
            /// <param name="x"></param>
            /// <param name="y"></param>
            /// <returns></returns>
            public Day GetDayFromPoint(int x, int y)
            {
                return null;
            }

            /// <summary>
            /// Returns the Day corresponding to the specified point or null if not found.
            /// </summary>
            /// <param name="point"></param>
            /// <returns></returns>
            public Day GetDayFromPoint(Point point)
            {
                return null;
            }

            #endregion // GetDayFromPoint

            #region Scroll

            /// <summary>
            /// Used to scroll the control forward or backward by the given number of months.
            /// </summary>
            /// <param name="numberOfMonths">The number of months to scroll
            /// forward or backward.  A positive number indicates a scroll toward the next month,
            /// and a negative number a scroll to previous months.</param>
            public void Scroll(int numberOfMonths)
            {
            }
            #endregion // Scroll

            #region PerformAction

            /// <summary>
            /// Performs an action.
            /// </summary>
            /// <param name="actionCode">Action to perform.</param>
            /// <remarks>
            /// <p class="body">Call this to perform a particular <b>MonthViewMultiAction</b>.</p>
            /// </remarks>
            public virtual bool PerformAction(MonthViewMulti.MonthViewMultiAction actionCode)
            {
                // A plain action is run as a key action with neither Shift nor Control held.
                return this.PerformKeyAction(actionCode, false, false);
            }

            /// <summary>
            /// Performs an action.
            /// </summary>
            /// <param name="actionCode">Action to perform.</param>
            /// <param name="shift">True if the shift key is being pressed.</param>
            /// <param name="control">True if the control key is being pressed.</param>
            /// <remarks>
            /// <p class="body">Call this to perform a particular <b>MonthViewMultiAction</b>.</p>
            /// </remarks>
            public virtual bool PerformKeyAction(MonthViewMulti.MonthViewMultiAction actionCode, bool shift, bool control)
            {
                // Always reports true, whatever action is given.
                return true;
            }

            private bool PerformKeyActionHelper(MonthViewMulti.MonthViewMultiAction actionCode, bool shift, bool control)
            {
                return false;
            }

            #endregion PerformAction

            #region EnsureVisible

            /// <summary>
            /// Ensures that the given month is visible.
            /// </summary>
            /// <param name="month">The month to ensure is visible.</param>
            public virtual void EnsureVisible(Month month)
            {
            }

            #endregion // EnsureVisible

            #region GetMonthFromPoint

            /// <summary>
            /// Returns the VisibleMonth corresponding to the specified coordinates or null if not found.
            /// </summary>
            /// <param name="x"></param>
            /// <param name="y"></param>
            /// <returns></returns>
            public MonthViewMulti.VisibleMonth GetMonthFromPoint(int x, int y)
            {
                // Turns the coordinates into a Point so both overloads share the same lookup.
                return this.GetMonthFromPoint(new Point(x, y));
            }

            /// <summary>
            /// Returns the Month corresponding to the specified point or null if not found.
            /// </summary>
            /// <param name="point"></param>
            public MonthViewMulti.VisibleMonth GetMonthFromPoint(Point point)
            {
                MonthViewMulti.VisibleMonth monthInfo = null;

                return monthInfo;
            }
            #endregion // GetMonthFromPoint
            #endregion //Public methods

            #region Event raising

            protected void OnEndInit()
            {
                // Only the SizeToCalendar mode sizes the control once initialization ends.
                if (this.ResizeMode == ResizeMode.SizeToCalendar)
                    this.AdjustSizeIfPossible();

                // Without a created appearance BackColor keeps the value set in the constructor.
                if (!this.HasAppearance)
                    return;

                this.BackColor = this.Appearance.BackColor;
            }

            protected override void OnBeforeDisplayDayToolTip(DayToolTipEventArgs e)
            {
                // The handler is null when no one has subscribed, and the method then returns
                // without raising.
                BeforeDisplayDayToolTipEventHandler handler = (BeforeDisplayDayToolTipEventHandler)this.Events[EVENT_BEFOREDISPLAYDAYTOOLTIP];

                // The event manager can block the event, for example while the same event is
                // already running.
                if (handler == null || !this.EventManager.CanFireEvent(MonthViewMultiEventIds.BeforeDisplayDayToolTip))
                    return;

                // The count is raised before the handlers run and lowered in finally, so a handler
                // that throws cannot leave the event marked as running.
                this.EventManager.IncrementInProgress(MonthViewMultiEventIds.BeforeDisplayDayToolTip);
                try
                {
                    handler(this, e);
                }
                finally
                {
                    this.EventManager.DecrementInProgress(MonthViewMultiEventIds.BeforeDisplayDayToolTip);
                }
            }

            protected override void OnBeforeMonthScroll(BeforeMonthScrollEventArgs e)
            {
                BeforeMonthScrollEventHandler handler = (BeforeMonthScrollEventHandler)this.Events[EVENT_BEFOREMONTHSCROLL];

                if (handler == null || !this.EventManager.CanFireEvent(MonthViewMultiEventIds.BeforeMonthScroll))
                    return;

                this.EventManager.IncrementInProgress(MonthViewMultiEventIds.BeforeMonthScroll);
                try
                {
                    handler(this, e);
                }
                finally
                {
                    this.EventManager.DecrementInProgress(MonthViewMultiEventIds.BeforeMonthScroll);
                }
            }

            protected override void OnAfterMonthScroll(EventArgs e)
            {
                EventHandler handler = (EventHandler)this.Events[EVENT_AFTERMONTHSCROLL];

                if (handler == null || !this.EventManager.CanFireEvent(MonthViewMultiEventIds.AfterMonthScroll))
                    return;

                this.EventManager.IncrementInProgress(MonthViewMultiEventIds.AfterMonthScroll);
                try
                {
                    handler(this, e);
                }
                finally
                {
                    this.EventManager.DecrementInProgress(MonthViewMultiEventIds.AfterMonthScroll);
                }
            }

            /// <summary>
            /// Nothing is raised here, so VisibleMonthsChanged subscribers are never called.
            /// </summary>
            protected override void OnVisibleMonthsChanged(EventArgs e)
            {
            }

            protected override void OnBeforeDisplayMonthPopup(BeforeDisplayMonthPopupEventArgs e)
            {
                BeforeDisplayMonthPopupEventHandler handler = (BeforeDisplayMonthPopupEventHandler)this.Events[EVENT_BEFOREDISPLAYMONTHPOPUP];

                if (handler == null || !this.EventManager.CanFireEvent(MonthViewMultiEventIds.BeforeDisplayMonthPopup))
                    return;

                this.EventManager.IncrementInProgress(MonthViewMultiEventIds.BeforeDisplayMonthPopup);
                try
                {
                    handler(this, e);
                }
                finally
                {
                    this.EventManager.DecrementInProgress(MonthViewMultiEventIds.BeforeDisplayMonthPopup);
                }
            }

            protected override void OnAfterDisplayMonthPopup(AfterDisplayMonthPopupEventArgs e)
            {
                AfterDisplayMonthPopupEventHandler handler = (AfterDisplayMonthPopupEventHandler)this.Events[EVENT_AFTERDISPLAYMONTHPOPUP];

                if (handler == null || !this.EventManager.CanFireEvent(MonthViewMultiEventIds.AfterDisplayMonthPopup))
                    return;

                this.EventManager.IncrementInProgress(MonthViewMultiEventIds.AfterDisplayMonthPopup);
                try
                {
                    handler(this, e);
                }
                finally
                {
                    this.EventManager.DecrementInProgress(MonthViewMultiEventIds.AfterDisplayMonthPopup);
                }
            }

            [Obsolete("The Before and AfterDisplayContextMenu events are no longer being invoked and will be removed in a future version of control.")]
            protected virtual void OnBeforeDisplayContextMenu(CancelableUIElementEventArgs e)
            {
                // The obsolete context-menu events still check the event manager the same way as
                // the others.
                if (this.beforeDisplayContextMenu == null || !this.EventManager.CanFireEvent(MonthViewMultiEventIds.BeforeDisplayContextMenu))
                    return;

                this.EventManager.IncrementInProgress(MonthViewMultiEventIds.BeforeDisplayContextMenu);
                try
                {
                    this.beforeDisplayContextMenu(this, e);
                }
                finally
                {
                    this.EventManager.DecrementInProgress(MonthViewMultiEventIds.BeforeDisplayContextMenu);
                }
            }

            [Obsolete("The Before and AfterDisplayContextMenu events are no longer being invoked and will be removed in a future version of control.")]
            protected virtual void OnAfterDisplayContextMenu(MonoUIElementEventArgs e)
            {
                if (this.afterDisplayContextMenu == null || !this.EventManager.CanFireEvent(MonthViewMultiEventIds.AfterDisplayContextMenu))
                    return;

                this.EventManager.IncrementInProgress(MonthViewMultiEventIds.AfterDisplayContextMenu);
                try
                {
                    this.afterDisplayContextMenu(this, e);
                }
                finally
                {
                    this.EventManager.DecrementInProgress(MonthViewMultiEventIds.AfterDisplayContextMenu);
                }
            }

            protected virtual void OnAfterPerformAction(AfterMonthViewMultiPerformActionEventArgs e)
            {
                // A null argument throws before any handler lookup.
                if (e == null)
                    throw new ArgumentNullException("LE_ArgumentNullException_59");

                AfterMonthViewMultiPerformActionEventHandler handler = (AfterMonthViewMultiPerformActionEventHandler)this.Events[EVENT_AFTERPERFORMACTION];

                if (handler == null || !this.EventManager.CanFireEvent(MonthViewMultiEventIds.AfterPerformAction))
                    return;

                this.EventManager.IncrementInProgress(MonthViewMultiEventIds.AfterPerformAction);
                try
                {
                    handler(this, e);
                }
                finally
                {
                    this.EventManager.DecrementInProgress(MonthViewMultiEventIds.AfterPerformAction);
                }
            }

            protected virtual void OnBeforePerformAction(BeforeMonthViewMultiPerformActionEventArgs e)
            {
                // Same null rule as OnAfterPerformAction.
                if (e == null)
                    throw new ArgumentNullException("LE_ArgumentNullException_59");

                BeforeMonthViewMultiPerformActionEventHandler handler = (BeforeMonthViewMultiPerformActionEventHandler)this.Events[EVENT_BEFOREPERFORMACTION];

                if (handler == null || !this.EventManager.CanFireEvent(MonthViewMultiEventIds.BeforePerformAction))
                    return;

                this.EventManager.IncrementInProgress(MonthViewMultiEventIds.BeforePerformAction);
                try
                {
                    handler(this, e);
                }
                finally
                {
                    this.EventManager.DecrementInProgress(MonthViewMultiEventIds.BeforePerformAction);
                }
            }

            #endregion // Event raising

            #region Control overrides

            protected bool IsInputKey(MonoKeys keyData)
            {
                // Compared by key code, modifiers aside, so only the arrow, Escape and Tab keys
                // count as input keys.
                MonoKeys keyCode = keyData & MonoKeys.KeyCode;
                return keyCode == MonoKeys.Right
                    || keyCode == MonoKeys.Left
                    || keyCode == MonoKeys.Up
                    || keyCode == MonoKeys.Down
                    || keyCode == MonoKeys.Escape
                    || keyCode == MonoKeys.Tab;
            }

            protected override void SetBoundsCore(int x, int y, int width, int height, MonoBoundsSpecified specified)
            {
                base.SetBoundsCore(x, y, width, height, specified);
            }

            protected override void OnFontChanged(EventArgs e)
            {
                // The base handler runs first, then the metrics are updated for the new font.
                base.OnFontChanged(e);

                this.MetricsChanged();
                this.AdjustSizeIfPossible();
            }

            protected override void OnPaint(PaintEventArgs pe)
            {
                base.OnPaint(pe);
            }

            protected override void OnResize(EventArgs e)
            {
                base.OnResize(e);

                // Only the metrics are updated here; the size is not adjusted, so resizing does
                // not trigger further sizing.
                this.MetricsChanged();
            }

            protected override void OnRightToLeftChanged(EventArgs e)
            {
                base.OnRightToLeftChanged(e);
            }

            protected void OnMouseWheel(MonoMouseEventArgs e)
            {
            }

            protected override void OnGotFocus(EventArgs e)
            {
                base.OnGotFocus(e);
            }

            protected object CreateAccessibilityInstance()
            {
                return null;
            }

            protected override AppStyling.MonoComponentRole CreateComponentRole()
            {
                return null;
            }

            protected internal void OnApplicationStyleChanged()
            {
                // A style change is handled like a font or border change: metrics first, then
                // size.
                this.MetricsChanged();
                this.AdjustSizeIfPossible();
            }

            #endregion // Control overrides
        }
        #endregion // SyreTrathViewMulti Class
    }
}
namespace Allabex.Core.MonoControls
{
    namespace MonoWinSchedule
    {
        #region MonoScheduleArrayConverter Class

        /// <summary>
        /// A <see cref="System.ComponentModel.TypeConverter"/> implementation that supports sub-properties for <see cref="SubObjectsArrayBase"/>s.
        /// </summary>
        public class MonoScheduleArrayConverter : TypeConverter
        {
            #region Constructor

            /// <summary>
            /// Initializes a new instance of the <see cref="MonoScheduleArrayConverter"/> class.
            /// </summary>
            public MonoScheduleArrayConverter() : base()
            {
            }

            #endregion // Constructor

            #region GetPropertiesSupported

            /// <summary>
            /// Returns true if GetProperties is supported.
            /// </summary>
            /// <param name="context"></param>
            /// <returns></returns>
            public override bool GetPropertiesSupported(ITypeDescriptorContext context)
            {
                return true;
            }

            #endregion // GetPropertiesSupported

            #region GetProperties

            /// <summary>
            /// Returns a properties collection of valid properties for the supplied value.
            /// </summary>
            /// <param name="context"></param>
            /// <param name="value"></param>
            /// <param name="attributes"></param>
            /// <returns></returns>
            public override PropertyDescriptorCollection GetProperties(ITypeDescriptorContext context, object value, Attribute[] attributes)
            {
                // Stays null when the value is not a SubObjectsArrayBase or has no items, which
                // leaves nothing to expand in the grid.
                PropertyDescriptorCollection p = null;
                SubObjectsArrayBase subObjects = value as SubObjectsArrayBase;

                // If the count is zero then just return a null property descriptor collection.
                if (null != subObjects && subObjects.Count > 0)
                {
                    // One descriptor per item, named after that item's ToString.
                    PropertyDescriptor[] descriptors = new PropertyDescriptor[subObjects.Count];

                    for (int i = 0; i < subObjects.Count; ++i)
                    {
                        SubObjectBase subObject = (SubObjectBase)subObjects.GetItem(i);
                        // Names come from ToString, so two items with the same text give two
                        // properties with the same name.
                        string name = subObject.ToString();

                        descriptors[i] = new MonoScheduleArrayPropertyDescriptor(subObject, name, subObjects);
                    }
                    p = new PropertyDescriptorCollection(descriptors);
                }
                return p;
            }

            #endregion // GetProperties
        }

        #endregion //MonoScheduleArrayConverter Class

        #region MonoScheduleArrayPropertyDescriptor Class

        /// <summary>
        /// Implementation of PropertyDescriptor class used for supporting sub-properties of the SubObjectsArrayBase objects
        /// in the property grid. This class basically will expose the item in the array at the
        /// position represented by the property. So, if the property name is "Header", then this class
        /// will simply determine the array element that corresponds to Header.
        /// </summary>
        public class MonoScheduleArrayPropertyDescriptor : PropertyDescriptor
        {
            #region Member Variables

            /// <summary>
            /// Each descriptor is tied to one item instance and its owning array, not to the
            /// component passed in.
            /// </summary>
            private SubObjectBase subObject;
            private string name;
            private Type objType;
            private SubObjectsArrayBase subObjects;

            #endregion // Member Variables

            #region Constructor

            /// <summary>
            /// Initializes a new instance of the <see cref="MonoScheduleArrayPropertyDescriptor"/> class.
            /// </summary>
            /// <param name="subObject">SubObjectBase objet for this property descriptor.</param>
            /// <param name="name">Name of the property.</param>
            /// <param name="subObjects">SubObjects collection.</param>
            internal MonoScheduleArrayPropertyDescriptor(SubObjectBase subObject, string name, SubObjectsArrayBase subObjects)
                : base(name, null)
            {
                this.subObject = subObject;
                this.name = name;
                // The item's runtime type serves as component type, property type and category.
                this.objType = subObject.GetType();
                this.subObjects = subObjects;
            }

            #endregion // Constructor

            #region Abstract Properties Overrides

            /// <summary>
            /// Returns the category to which the member belongs.
            /// </summary>
            public override string Category
            {
                get
                {
                    return objType.Name;
                }
            }

            /// <summary>
            /// Returns the type of the component this property is bound to.
            /// </summary>
            public override Type ComponentType
            {
                get
                {
                    return this.objType;
                }
            }

            /// <summary>
            /// Returns whether this property is read-only.
            /// </summary>
            public override bool IsReadOnly
            {
                get
                {
                    // Always read-only, and SetValue does nothing.
                    return true;
                }
            }

            /// <summary>
            /// Returns the type of the property.
            /// </summary>
            public override Type PropertyType
            {
                get
                {
                    return this.objType;
                }
            }

            #endregion // Abstract Properties Overrides

            #region Abstract Method Overrides

            /// <summary>
            /// Indicates whether resetting the <see cref="PropertyDescriptor.ComponentType"/> will change the value of the <paramref name="component"/>. This method is 
            /// necessary in order to support the <b>ShouldSerialize[PropertyName]</b>
            /// and <b>Reset[PropertyName]</b> methods for sub-properties.
            /// </summary>
            /// <param name="component"></param>
            /// <returns></returns>
            public override bool CanResetValue(object component)
            {
                // always return true so sub-properties will be serialized
                return true;
            }

            /// <summary>
            /// Returns the current value of the property on a component.
            /// </summary>
            /// <param name="component"></param>
            /// <returns></returns>
            public override object GetValue(object component)
            {
                // Returns the stored item whatever component is passed in.
                return this.subObject;
            }

            /// <summary>
            /// Resets the value for this property of the component to the default value. This method is
            /// a part of the support for sub-properties.
            /// </summary>
            /// <param name="component"></param>
            public override void ResetValue(object component)
            {
                // The reset goes through the owning array so that array decides the item's
                // default.
                this.subObjects.ResetItem(subObject);
            }

            /// <summary>
            /// Sets the value of the component to a different value.
            /// </summary>
            /// <param name="component"></param>
            /// <param name="value"></param>
            public override void SetValue(object component, object value)
            {
            }
            #endregion Abstract Method Overrides

            #region Override Methods

            /// <summary>
            /// Returns whether the value of the "property" should be persisted. This method 
            /// is a part of the support for sub-properties.
            /// </summary>
            /// <param name="component"></param>
            /// <returns></returns>
            public override bool ShouldSerializeValue(object component)
            {
                // Saving is decided by the owning array, item by item.
                return this.subObjects.ShouldSerializeItem(subObject);
            }

            #endregion // Override Methods
        }

        #endregion //MonoScheduleArrayPropertyDescriptor Class

        #region MonoScheduleLookArray

        /// <summary>
        /// Class that contains a collection of MonoCalendarLookAppearances.
        /// </summary>
        /// <remarks>
        /// <p class="body">
        /// The MonoCalendarLookAppearance objects contained in this collection specify the 
        /// appearances used by the SyreTrathViewMulti control.
        /// These objects provide a means for customizing various elements such as the day.
        /// </p>
        /// </remarks>

        [Serializable]
        public abstract class MonoScheduleLookArray : SubObjectsArrayBase
        {
            #region Member Variables

            private MonoCalendarLook m_owningCalendarLook;

            #endregion // Member Variables

            #region Constructor

            /// <summary>
            /// The dimensions value is passed straight to the base array.
            /// </summary>
            internal MonoScheduleLookArray(MonoCalendarLook owningCalendarLook, int dimensions)
                : base(dimensions)
            {
                m_owningCalendarLook = owningCalendarLook;
            }

            /// <summary>
            /// Called to initialize subobject.
            /// </summary>
            /// <param name="subObject"></param>
            /// <param name="owningCalendarLook"></param>
            protected abstract void InitializeSubObject(SubObjectBase subObject, MonoCalendarLook owningCalendarLook);

            #endregion //Constructor

            #region Props

            #region CalendarLook

            /// <summary>
            /// Returns the MonoCalendarLook object associated with a the <see cref="MonoScheduleLookArray"/>.
            /// </summary>
            public MonoCalendarLook CalendarLook
            {
                get { return this.m_owningCalendarLook; }
            }
            #endregion //CalendarLook

            #endregion //Props

            #region Methods

            #region InitCalendarLook

            internal void InitCalendarLook(MonoCalendarLook calendarLook)
            {
                // The owner is stored first because InitSubObject reads CalendarLook.
                this.m_owningCalendarLook = calendarLook;
                for (int i = 0; i < this.Count; i++)
                {
                    // Offsets by ArrayBase because item indices may not begin at zero; the false
                    // argument is passed through to GetItem.
                    SubObjectBase subObject = this.GetItem(i + this.ArrayBase, false);
                    if (subObject != null)
                    {
                        InitializeSubObject(subObject, calendarLook);
                        // Subscribes on every call, so calling this twice for the same items
                        // attaches the handler twice.
                        subObject.SubObjectPropChanged += base.SubObjectPropChangeHandler;
                    }
                }
            }

            #endregion //InitCalendarLook

            #region IsDesignMode

            /// <summary>
            /// Returns true if MonoCalendarLookAppearances are being modified in design mode.
            /// </summary>
            protected override bool IsDesignMode()
            {
                // Always false in this class.
                return false;
            }

            #endregion //IsDesignMode

            #region InitSubObject

            /// <summary>
            /// Called to initialize a sub object. The method just calls InitializeSubObject
            /// with the calendar look.
            /// </summary>
            /// <param name="subObject"></param>
            protected override void InitSubObject(SubObjectBase subObject)
            {
                // Items added before an owner exists are left uninitialized until InitCalendarLook
                // runs.
                if (null != this.CalendarLook)
                    this.InitializeSubObject(subObject, this.CalendarLook);
            }

            #endregion //InitSubObject

            #endregion //Methods
        }
        #endregion // MonoScheduleLookArray
    }
}
