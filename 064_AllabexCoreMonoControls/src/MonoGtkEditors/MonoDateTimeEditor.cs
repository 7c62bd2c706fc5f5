/*
 * A Gtk masked-edit control for entering a date. The text in the base class's editor widget is the
 * source for Value: Value parses that text and stores the result in m_value, and assigning Value
 * writes the text back in mask form. A separate, range-checked DateTime property keeps dateTime
 * and controlValue inside MinDate..MaxDate, and OnLeave and OnValidating call AutoCorrectDate to
 * restore them according to InvalidTextBehavior. A calendar button opens a popup Gtk.Calendar;
 * double-clicking a day writes it back through Value. An internal DateTimeEditor, and a clone of
 * it once one is requested, get every button and fill setting, and their events are re-raised as
 * this control's events.
 */
using System;
using System.ComponentModel;
using Gtk;
using Gdk;

using Allabex.Core.MonoControls.AppStyling;
using Allabex.Core.MonoControls.Shared;
using Allabex.Core.MonoControls.MonoWinMaskedEdit;

namespace Allabex.Core.MonoControls.MonoGtkEditors
{
    /// <summary>
	/// Control which provides the ability to enter date and time.
	/// </summary>
     public class MonoDateTimeEditor : MonoGtkEditorMaskedControlBase, IMonoProvidesEmbeddableEditor
    {
        #region Fields

        /// <summary>
        /// Each key is a distinct object, so it identifies one event by reference in the Events
        /// list. The add/remove accessors and the matching Fire method must use the same key, or
        /// handlers are stored under one entry and looked up under another.
        /// </summary>
        static readonly object EVENT_VALUECHANGED        = new object();
        static readonly object EVENT_BEFOREDROPDOWN      = new object();
        static readonly object EVENT_AFTERDROPDOWN       = new object();
        static readonly object EVENT_AFTERCLOSEUP        = new object();
        static readonly object EVENT_BEFOREENTEREDITMODE = new object();
        static readonly object EVENT_BEFOREEXITEDITMODE  = new object();
        static readonly object EVENT_AFTERENTEREDITMODE  = new object();
        static readonly object EVENT_AFTEREXITEDITMODE   = new object();

        internal const int defaultTextPadding = 4;

        /// <summary>
        /// minDate and maxDate bound dateTime. The MinDate and MaxDate setters keep minDate
        /// strictly below maxDate, and keep both inside defaultMinDate..defaultMaxDate.
        /// </summary>
        private DateTime minDate;
        private DateTime maxDate;
        /// <summary>
        /// These are the outer limits for MinDate and MaxDate. ResetMinDate and ResetMaxDate
        /// restore them, and ShouldSerializeMinDate and ShouldSerializeMaxDate compare against
        /// them.
        /// </summary>
        private readonly DateTime defaultMinDate = new DateTime(1753, 1, 1);
        private readonly DateTime defaultMaxDate = new DateTime(9998, 12, 31);
        /// <summary>
        /// The range-checked date behind the DateTime property. It is separate from m_value, which
        /// follows the editor text through Value; neither setter updates the other field.
        /// </summary>
        private DateTime dateTime = DateTime.Today;

        /// <summary>
        /// Readonly and set to null in the constructor. Every member that uses it checks for null
        /// first.
        /// </summary>
        private readonly MonoUIElement mainElement;
        private MonoUIElementBorderStyle borderStyle;

        /// <summary>
        /// Delegates are created on first use by SubObjectPropChangeHandler and
        /// PropertyChangedHandler and then cached. Later subscriptions reuse the same instance, so
        /// a later removal matches it.
        /// </summary>
        private SubObjectPropChangeEventHandler subObjectPropChangeHandler;
        private System.ComponentModel.PropertyChangedEventHandler propChangedEventHandler;

        /// <summary>
        /// These display and mask settings are only stored and returned. Of them, displayMode is
        /// handed to the base class through GetMaskDisplayMode, and formatProvider is passed to
        /// CalcDefaultDateMask when no mask is set.
        /// </summary>
        private MonoEmbeddableElementDisplayStyle displayStyle;
        private MonoMaskMode dataMode;
        private MonoMaskMode displayMode = MonoMaskMode.IncludeBoth;
        private MonoMaskMode clipMode = MonoMaskMode.IncludeLiterals;
        private string inputMask;
        private System.IFormatProvider formatProvider;
        private string formatString;

        /// <summary>
        /// Each holder is created lazily by its Appearance getter or setter, and subscribes once to
        /// SubObjectPropChangeHandler at that moment.
        /// </summary>
        private MonoAppearanceHolder controlAppearance;
        private MonoAppearanceHolder buttonAppearance;
        private MonoAppearanceHolder dropdownAppearance;

        /// <summary>
        /// Their setters copy these button settings into DateTimeEditor, and also into
        /// DateTimeEditorCopy if the copy already exists.
        /// </summary>
        private MonoButtonAlignment dropDownButtonAlignment;
        private MonoButtonAlignment spinButtonAlignment;
        private MonoButtonDisplayStyle dropDownButtonDisplayStyle = MonoButtonDisplayStyle.Always;
        private MonoButtonDisplayStyle spinButtonDisplayStyle;
        private MonoUIElementButtonStyle buttonStyle;
        private MonoDropDownListAlignment dropdownCalendarAlignment = MonoDropDownListAlignment.Right;

        /// <summary>
        /// embeddableEditor is created on first access to DateTimeEditor. embeddableEditorCopy is a
        /// clone, made on first access to DateTimeEditorCopy. HasInternalEditor and
        /// HasExternalEditor test these two fields for null.
        /// </summary>
        protected MonoEmbeddableEditorBase embeddableEditor;
        protected MonoEmbeddableEditorBase embeddableEditorCopy;

        /// <summary>
        /// UnhookParentForm detaches from this form's Activated, Deactivate and Disposed events,
        /// then clears the field.
        /// </summary>
        private MonoForm parentForm;
        /// <summary>
        /// This is the fallback increment that SpinIncrement returns when the editor has none.
        /// DateTimeIncrementInternal creates it on first use.
        /// </summary>
        private MonoDateTimeIncrement _DateTimeIncrement;

        /// <summary>
        /// Typed as object so it can hold null or DBNull for "no date". The DateTime getter and
        /// ShouldSerializeValue test for both of these.
        /// </summary>
        private object controlValue = DateTime.Today;
        private string nullText = string.Empty;
        private bool nullable = true;
        private char promptChar = '_';
        /// <summary>
        /// Cleared on the first OnPaint, so the edit-mode check in OnPaint runs only once per
        /// control.
        /// </summary>
        private bool firstDraw = true;

        /// <summary>
        /// lastValidValue and lastOnEnterDate are captured in OnEnter. AutoCorrectDate restores one
        /// of them when the text is invalid, as InvalidTextBehavior selects.
        /// </summary>
        private object lastValidValue = DateTime.Today;
        /// <summary>
        /// OnBeforeExitEditMode records editor validity here. AutoCorrectDate reads this flag when
        /// the editor is no longer in edit mode. It starts true, so no correction happens before
        /// the first exit.
        /// </summary>
        private bool wasDateValidWhenLastExitingEditMode = true;
        private object lastOnEnterDate = DateTime.Today;
        private MonoInvalidTextBehavior _InvalidTextBehavior = MonoInvalidTextBehavior.RevertToLastValidValue;

        /// <summary>
        /// Written only through BackColorInternal. Its setter then calls SyncBackColor, which sets
        /// base.BackColor to white whatever value was stored.
        /// </summary>
        private System.Drawing.Color backColorInternal = System.Drawing.Color.Empty;

        /// <summary>
        /// Each delegate is built on first read of its handler property and cached. The constructor
        /// subscribes these same instances to the internal editor.
        /// </summary>
        private EventHandler valueChangedEventHandler = null;
        private CancelEventHandler beforeDropDownEventHandler = null;
        private EventHandler afterDropDownEventHandler = null;
        private EventHandler afterCloseUpEventHandler = null;
        private CancelEventHandler beforeEnterEditModeEventHandler = null;
        private BeforeExitEditModeEventHandler beforeExitEditModeEventHandler = null;
        private EventHandler afterEnterEditModeEventHandler = null;
        private EventHandler afterExitEditModeEventHandler = null;
        private MonoKeyEventHandler editorKeyDownEventHandler = null;
        private MonoKeyPressEventHandler editorKeyPressEventHandler = null;
        private MonoKeyEventHandler editorKeyUpEventHandler = null;

        private IMonoUIElementDrawFilter vf;
        /// <summary>
        /// Backing value for Value. The Value getter overwrites it with each parse of the text, and
        /// GetDateTime falls back to it when the text does not parse.
        /// </summary>
        private DateTime m_value;

        #endregion Fields

        /// <inheritdoc/>
        /// <exclude />
        object IMonoProvidesEmbeddableEditor.Editor
        {
            // The first read creates the editor clone through DateTimeEditorCopy. From then on
            // HasExternalEditor is true, and the property setters also update the clone.
            get { return DateTimeEditorCopy; }
        }

        /// <summary>
        /// Gets or sets the draw filter.
        /// </summary>
        public IMonoUIElementDrawFilter DrawFilter { get => vf; set => vf = value; }

        #region CONSTRUCTOR

        /// <summary>
        /// The order matters. The range fields are set before DefaultDateTime is read, and handlers
        /// are subscribed after the first access to DateTimeEditor, which creates the internal
        /// editor.
        /// </summary>
        public MonoDateTimeEditor()
        {
            // This assigns the base property directly, not this class's MaskInput override. So
            // inputMask stays null: the MaskInput getter returns null and ShouldSerializeMaskInput
            // reports false until MaskInput is set through this class.
            base.MaskInput = "2.2.4";
            this.TabNavigation = this.DefaultTabNavigation;

            this.minDate = defaultMinDate;
            this.maxDate = defaultMaxDate;
            // DefaultDateTime compares today with minDate and maxDate, so those two must already
            // hold the default limits here.
            this.dateTime = this.DefaultDateTime;
            this.controlValue = this.dateTime;

            this.mainElement = null;

            // Each handler property returns a cached delegate. The same instance could therefore
            // later be removed from the editor's events.
            this.DateTimeEditor.ValueChanged += this.ValueChangedEventHandler;
            this.DateTimeEditor.BeforeDropDown += this.BeforeDropDownEventHandler;
            this.DateTimeEditor.AfterCloseUp += this.AfterCloseUpEventHandler;
            this.DateTimeEditor.AfterDropDown += this.AfterDropDownEventHandler;
            this.DateTimeEditor.BeforeEnterEditMode += this.BeforeEnterEditModeEventHandler;
            this.DateTimeEditor.BeforeExitEditMode += this.BeforeExitEditModeEventHandler;
            this.DateTimeEditor.AfterEnterEditMode += this.AfterEnterEditModeEventHandler;
            this.DateTimeEditor.AfterExitEditMode += this.AfterExitEditModeEventHandler;
            this.DateTimeEditor.KeyDown += this.EditorKeyDownEventHandler;
            this.DateTimeEditor.KeyPress += this.EditorKeyPressEventHandler;
            this.DateTimeEditor.KeyUp += this.EditorKeyUpEventHandler;

            // The base class adds this button to the right of the editor. Its Clicked handler
            // builds and shows the calendar popup.
            EventBoxButton calendarButton = AddButtonsRight("calendar");
            calendarButton.SetSizeRequest(20, 20);
            calendarButton.Clicked += new EventHandler(btn_Clicked);
        }

        #endregion CONSTRUCTOR

        #region Calendar popup

        /// <summary>
        /// Each click builds a new Gtk.Calendar and popup window; nothing is reused between clicks.
        /// The window is destroyed on a double-click (after committing the date) or when the
        /// calendar loses focus (without committing).
        /// </summary>
        private void btn_Clicked(object sender, EventArgs e)
        {
            Gtk.Calendar calendar = new Gtk.Calendar();
            // A double-click on a day commits and closes the popup. Losing focus only closes it,
            // leaving the editor text as it was.
            calendar.DaySelectedDoubleClick += new EventHandler(SaveAndCloseCalendarWindow);
            calendar.FocusOutEvent += new FocusOutEventHandler(CloseCalendarWindow);

            // An undecorated toplevel, kept out of the pager and the taskbar, so the popup appears
            // as a dropdown and not as a separate application window.
            Gtk.Window win = new Gtk.Window(Gtk.WindowType.Toplevel)
            {
                Decorated = false,
                TypeHint = Gdk.WindowTypeHint.Dialog,
                SkipPagerHint = true,
                SkipTaskbarHint = true,
                AppPaintable = true
            };

            int x, y;
            // GetOrigin returns the screen coordinates of the editor's Gdk window. The popup is
            // positioned from them, so the editor must already be realized.
            editor.GdkWindow.GetOrigin(out x, out y);

            // The calendar sits in a vertical box. The Destroy calls later climb
            // calendar.Parent.Parent to reach the window, so this nesting must stay one box deep.
            Gtk.VBox vbox = new Gtk.VBox();
            vbox.PackStart(calendar, false, false, 0);
            Gtk.HBox spacer = new Gtk.HBox();
            spacer.HeightRequest = 0;
            vbox.PackStart(spacer, false, true, 0);
            win.Add(vbox);

            // Fixed size: 166 pixels high and 60 pixels wider than the editor. The overflow checks
            // below use these requested values.
            win.HeightRequest = 166;
            win.WidthRequest = editor.Allocation.Width + 60;

            // Example: editor at y=1000 with height 20, on a screen 1080 high. Then
            // 1000+20+166=1186 exceeds 1080, so y becomes 834 and the popup ends at the editor's
            // top edge. Otherwise it opens just below the editor.
            if (y + editor.Allocation.Height + win.HeightRequest > editor.Display.DefaultScreen.Height)
                y -= win.HeightRequest;
            else
                y += editor.Allocation.Height;

            // Example: editor at x=1800 with width 100, so the popup is 160 wide, on a screen 1920
            // wide. Then 1960 exceeds 1920, so x shifts left by |160−100|−5=55 to 1745, and the
            // right edge lands at 1905.
            if (x + win.WidthRequest > editor.Display.DefaultScreen.Width)
                x -= Math.Abs(win.WidthRequest - editor.Allocation.Width) - 5;

            win.Move(x, y);
            win.Destroyed += new EventHandler(win_Destroyed);
            win.Shown += new EventHandler(win_Shown);
            // A Gtk grab sends the application's input to this window while it is shown.
            // Destroying the window ends the grab.
            Gtk.Grab.Add(win);
            win.ShowAll();
        }

        /// <summary>
        /// Returns the editor to its normal look once the popup is gone, pairing with win_Shown.
        /// </summary>
        private void win_Destroyed(object sender, EventArgs e)
        {
            editor.State = Gtk.StateType.Normal;
        }

        /// <summary>
        /// Shows the editor as active while the popup is open.
        /// </summary>
        private void win_Shown(object sender, EventArgs e)
        {
            editor.State = Gtk.StateType.Active;
        }

        /// <summary>
        /// Formats a date for the editor text. Day and month are padded to two digits and the year
        /// to four: day 5, month 3 and year 7 give "05", "03" and "0007".
        /// </summary>
        private string GetDate(DateTime CurrentDate)
        {
            // This placeholder text is returned when the date matches the default-value check
            // below.
            string result = "(пусто)";
            // The check is on ToString output, so it matches only when the current culture renders
            // default(DateTime) in this exact form. Any other value is written as zero-padded
            // dd.MM.yyyy, which matches the "2.2.4" mask set in the constructor; a time mask shows HH:mm (the
            // value read back from the text kept no time).
            if (CurrentDate.ToString() != "01.01.0001 0:00:00")
                result = MaskInput == "{LOC}hh:mm" ? CurrentDate.ToString("HH:mm") : CurrentDate.Day.ToString("00") + "." + CurrentDate.Month.ToString("00") + "." + CurrentDate.Year.ToString("0000");
            return result;
        }

        /// <summary>
        /// Commits the calendar choice. It writes the calendar's date as text, then sends that text
        /// through Value, so the Value setter rewrites it in the mask form. For example, a ToString
        /// result that includes a time becomes plain dd.MM.yyyy.
        /// </summary>
        protected virtual void SaveAndCloseCalendarWindow(object sender, EventArgs e)
        {
            Gtk.Calendar calendar = sender as Gtk.Calendar;
            if (calendar != null)
                editor.Text = calendar.Date.ToString();

            // Runs even when the sender is not a calendar; the current text is then parsed and
            // re-rendered as it stands.
            Value = GetDateTime(editor.Text);

            // Climbs calendar → vbox → window, following the nesting built in btn_Clicked.
            if (calendar != null)
                (calendar.Parent.Parent as Gtk.Window).Destroy();
        }

        /// <summary>
        /// Parses text with the current culture through Convert.ToDateTime. Any failure, such as an
        /// empty string or text that does not match the culture's pattern, returns the previous
        /// m_value. A null string gives DateTime.MinValue without throwing.
        /// </summary>
        private DateTime GetDateTime(string StringDate)
        {
            DateTime result = default(DateTime);
            // m_value is copied before the try, so the fallback is the value held before this
            // parse.
            DateTime previous = m_value;
            try
            {
                result = Convert.ToDateTime(StringDate);
            }
            catch
            {
                result = previous;
            }
            return result;
        }

        /// <summary>
        /// Closes without writing back; the editor text keeps whatever it held before the popup
        /// opened.
        /// </summary>
        protected virtual void CloseCalendarWindow(object sender, EventArgs e)
        {
            ((sender as Gtk.Calendar).Parent.Parent as Gtk.Window).Destroy();
        }

        #endregion Calendar popup

        #region Properties

        #region Protected

        #region Protected Property - Specialization elements

        /// <summary>
        /// Used to obtain unique top-level element for the editor.
        /// </summary>
        protected object ControlUIElement
        {
            get
            {
                return mainElement;
            }
        }

        #endregion Protected Property - Specialization elements

        #region Protected Property - Own

        /// <summary>
        /// Returns the editor.
        /// </summary>
        protected internal virtual DateTimeEditor DateTimeEditor
        {
            get
            {
                // Creates the editor lazily, unless the control is disposing. During disposal it
                // returns the existing editor, or null if none was ever made. TabNavigation is
                // copied only at creation time.
                if (this.embeddableEditor == null && !this.Disposing)
                {
                    this.embeddableEditor = new DateTimeEditor();

                    ((MonoEditorWithMask)this.embeddableEditor).TabNavigation = this.TabNavigation;
                }

                return this.embeddableEditor as DateTimeEditor;
            }
        }

        /// <summary>
        /// Returns a copy of the editor that has been owner adjusted to draw in this control.
        /// </summary>
        protected internal virtual DateTimeEditor DateTimeEditorCopy
        {
            get
            {
                // Returns null while disposing. Otherwise it clones the internal editor once, with
                // a null owner, and caches the clone. Reading this property is what makes
                // HasExternalEditor true.
                if (this.Disposing)
                    return null;

                // First, create a copy of our private editor.
                if (this.embeddableEditorCopy == null)
                {
                    this.embeddableEditorCopy = (this.DateTimeEditor).Clone(Owner) as DateTimeEditor;
                }

                return this.embeddableEditorCopy as DateTimeEditor;
            }
        }

        /// <summary>
        /// Owner passed to the cloned editor; always null.
        /// </summary>
        internal object Owner
        {
            get { return null; }
        }

        /// <summary>
        /// Gets or sets the minimum date that can be set within the editor.
        /// </summary>
        public DateTime MinDate
        {
            get
            {
                return this.minDate;
            }
            set
            {
                // Setting the current value again is a no-op, so it never throws even when the
                // value sits at a limit.
                if (this.minDate != value)
                {
                    // The new minimum must be strictly below MaxDate. To move the range upward,
                    // from [A,B] to [C,D] with C after B, set MaxDate first; setting MinDate=C
                    // first would throw.
                    if (value >= this.MaxDate)
                        throw new Exception("LER_UltraDateTimeEditor_Exception_MinDate");

                    // No minimum can go below defaultMinDate. Setting MinDate does not move
                    // dateTime into the new range.
                    if (value < this.defaultMinDate)
                        throw new Exception("LER_UltraDateTimeEditor_Exception_DateOutOfRange");

                    this.minDate = value;
                }
            }
        }

        /// <summary>
        /// Gets or sets the maximum date that can be set within the editor.
        /// </summary>
        public DateTime MaxDate
        {
            get { return this.maxDate; }
            set
            {
                if (this.maxDate != value)
                {
                    // Mirrors the MinDate rule: the maximum must be strictly above MinDate and no
                    // later than defaultMaxDate. To move the range downward, set MinDate first.
                    if (value <= this.MinDate)
                        throw new Exception("LER_UltraDateTimeEditor_Exception_MaxDate");

                    if (value > this.defaultMaxDate)
                        throw new Exception("LER_UltraDateTimeEditor_Exception_DateOutOfRange");

                    this.maxDate = value;
                }
            }
        }

        /// <summary>
        /// Specifies when the drop-down button of the associated editor is displayed.
        /// </summary>
        public MonoButtonDisplayStyle DropDownButtonDisplayStyle
        {
            get
            {
                return this.dropDownButtonDisplayStyle;
            }
            set
            {
                // A change is stored, then pushed to the internal editor, and to the clone only if
                // the clone already exists. Setting the same value again sends nothing to the
                // editors.
                if (this.dropDownButtonDisplayStyle != value)
                {
                    this.dropDownButtonDisplayStyle = value;

                    this.DateTimeEditor.DropDownButtonDisplayStyle = value;
                    if (this.HasExternalEditor)
                        this.DateTimeEditorCopy.DropDownButtonDisplayStyle = value;
                }
            }
        } 
        /// <summary>
        /// Specifies whether or not the associated editor displays spin buttons.
        /// </summary>
        public MonoButtonDisplayStyle SpinButtonDisplayStyle
        {
            get
            {
                return this.spinButtonDisplayStyle;
            }
            set
            {
                if (this.spinButtonDisplayStyle != value)
                {
                    this.spinButtonDisplayStyle = value;

                    // The spin style reaches the editors through a method call and not a property,
                    // but the pattern is the same: internal editor always, clone only if it
                    // exists.
                    this.DateTimeEditor.SetSpinButtonDisplayStyle(value);
                    if (this.HasExternalEditor)
                        this.DateTimeEditorCopy.SetSpinButtonDisplayStyle(value);
                }
            }
        }

        /// <summary>
        /// Specifies whether or not the associated editor has a special 3D look.
        /// </summary>
        public MonoUIElementButtonStyle ButtonStyle
        {
            get
            {
                return this.buttonStyle;
            }
            set
            {
                // Only stored; this setter pushes nothing to the editors.
                if (this.buttonStyle != value)
                {
                    this.buttonStyle = value;
                }
            }
        }

        /// <summary>
        /// Specifies the alignment of the DropDown button inside the editor.
        /// </summary>
        public MonoButtonAlignment DropDownButtonAlignment
        {
            get
            {
                return this.dropDownButtonAlignment;
            }
            set
            {
                if (this.dropDownButtonAlignment != value)
                {
                    this.dropDownButtonAlignment = value;

                    this.DateTimeEditor.DropDownButtonAlignment = value;
                    if (this.HasExternalEditor)
                        this.DateTimeEditorCopy.DropDownButtonAlignment = value;
                }
            }
        } 
        /// <summary>
        /// Specifies the alignment of the Spin button inside the editor.
        /// </summary>
        public MonoButtonAlignment SpinButtonAlignment
        {
            get
            {
                return this.spinButtonAlignment;
            }
            set
            {
                if (this.spinButtonAlignment != value)
                {
                    this.spinButtonAlignment = value;

                    this.DateTimeEditor.SpinButtonAlignment = value;
                    if (this.HasExternalEditor)
                        this.DateTimeEditorCopy.SpinButtonAlignment = value;
                }
            }
        } 

        #endregion Protected Property - Own

        #endregion Protected

        #region Public

        #region Public Property - Own

        /// <summary>
        /// Returns the UIElement representing the control.
        /// </summary>
        [System.ComponentModel.Browsable(false)]
        public object UIElement
        {
            get { return mainElement; }
        }

        /// <summary>
        /// Governs how the entire editor is drawn when inactive.
        /// </summary>
        public MonoEmbeddableElementDisplayStyle DisplayStyle
        {
            get
            {
                return this.displayStyle;
            }
            set
            {
                // A new display style re-runs AutoSizeControl, because the way the editor is drawn
                // can change the control's size.
                if (value != this.displayStyle)
                {
                    this.displayStyle = value;

                    this.AutoSizeControl();
                }
            }
        }

         /// <summary>
        /// Provides a masked edit style mask for the editor.
        /// </summary>
        public override string MaskInput
        {
            get
            {
                return inputMask;
            }
            set
            {
                // Stores the mask locally and passes it to the base class. The getter returns only
                // the local field, so a value written straight to base.MaskInput is not visible
                // through it.
                if (this.inputMask != value)
                {
                    this.inputMask = value;

                    base.MaskInput = value;
                }
            }
        } 

        /// <summary>
        /// Gets or sets how the mask handles literals and prompt characters when a Value is returned.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)] 
        [Browsable(false)]
        [Obsolete("This property is no longer supported and will be removed in a future version of control.", false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public MonoMaskMode MaskDataMode
        {
            // Only stored and returned; nothing in this class reads dataMode apart from its reset
            // and serialize methods.
            get
            {
                return this.dataMode;
            }
            set
            {
                if (this.dataMode != value)
                {
                    this.dataMode = value;
                }
            }
        }

        /// <summary>
        /// Gets or sets how the mask handles literals and prompt characters when it paints for display.
        /// </summary>
        public MonoMaskMode MaskDisplayMode
        {
            get
            {
                return this.displayMode;
            }
            set
            {
                if (this.displayMode != value)
                {
                    this.displayMode = value;
                }
            }
        }

        /// <summary>
        /// Gets or sets how the mask handles literals and prompt characters when it strips data during clipboard operations.
        /// </summary>
        public MonoMaskMode MaskClipMode
        {
            get
            {
                return this.clipMode;
            }
            set
            {
                if (this.clipMode != value)
                {
                    this.clipMode = value;
                }
            }
        }

        /// <summary>
        /// Gets or sets the culture-specific formatting information.
        /// </summary>
        public System.IFormatProvider FormatProvider
        {
            get
            {
                return this.formatProvider;
            }
            set
            {
                if (this.formatProvider != value)
                {
                    this.formatProvider = value;
                }
            }
        }

        /// <summary>
        /// Gets or sets the format string used to define how data is displayed.
        /// </summary>
        public System.String FormatString
        {
            get
            {
                return this.formatString;
            }
            set
            {
                if (this.formatString != value)
                {
                    this.formatString = value;
                }
            }
        }

        /// <summary>
        /// Retrieves the control's preferred size.
        /// </summary>
        [Browsable(false)]
        protected override System.Drawing.Size DefaultSize
        {
            // This is the size the control asks for before layout gives it any other size.
            get { return new System.Drawing.Size(100, 20); }
        }

        [System.ComponentModel.TypeConverterAttribute(typeof(System.ComponentModel.StringConverter))]
        [System.ComponentModel.Bindable(System.ComponentModel.BindableSupport.Yes)]
        public object Value
        {
            // Each read parses the current editor text and also stores the result in m_value. Text
            // that does not parse yields the previous m_value.
            get 
            {
                return (m_value = GetDateTime(editor.Text));
            }
            set 
            {
                // Unboxes to DateTime. A null or non-DateTime value makes the unboxing throw, and
                // DateTime.Now is used instead. The chosen date is then rendered into the editor
                // text by GetDate.
                try
                {
                    m_value = (DateTime)value;
                }
                catch (Exception)
                {
                    m_value = DateTime.Now;
                }
                editor.Text = GetDate(m_value);
            }
        }

        /// <summary>
        /// Determines whether the edit portion allows empty data.
        /// </summary>
        public bool Nullable
        {
            get
            {
                return this.nullable;
            }
            // Turning Nullable off copies dateTime into controlValue. After that the DateTime
            // getter no longer returns MinDate for a missing value.
            set
            {
                if (value != this.nullable)
                {
                    nullable = value;

                    if (!nullable)
                        controlValue = dateTime;
                }
            }
        }

        /// <summary>
        /// Both ends are inclusive: dates equal to MinDate or MaxDate are accepted.
        /// </summary>
        internal void InternalSetDateTime(DateTime newVal)
        {
            if (newVal < this.MinDate || newVal > this.MaxDate)
                throw new ArgumentException("LER_UltraDateTimeEditor_DateTimeOutOfRange_Exception");

            this.dateTime = newVal;
        }

        /// <summary>
        /// Determines the value that's returned to the Array or DataSource when a blank, prompt-free edit portion is passed back.
        /// </summary>
        public String NullText
        {
            get
            {
                return this.nullText;
            }
            set
            {
                if (this.nullText != value)
                {
                    this.nullText = value;
                }
            }
        }

        /// <summary>
        /// Specifies a character for the editor to use in place of a mask's underscore (_) placeholder characters.
        /// </summary>
        public char PromptChar
        {
            get 
            { 
                return this.promptChar; 
            }
            // A zero character is turned into a space before validation. An invalid prompt
            // character throws and leaves the old one in place.
            set
            {
                if (value != this.promptChar)
                {
                    if (value == 0)
                        value = ' ';

                    if (!MonoEditorWithMask.IsValidPromptChar(value))
                        throw new Exception("LE_V2_Exception_16");

                    promptChar = value;
                }
            }
        }

        /// <summary>
        /// Determines how the editor reacts to invalid text when it loses focus.
        /// </summary>
        public MonoInvalidTextBehavior InvalidTextBehavior
        {
            get
            {
                return this._InvalidTextBehavior;
            }
            set
            {
                if (value != this._InvalidTextBehavior)
                {
                    this._InvalidTextBehavior = value;
                }
            }
        }

        /// <summary>
        /// Specifies how incomplete dates are filled in.
        /// </summary>
        public MonoAutoFillDate AutoFillDate
        {
            get
            {
                return this.DateTimeEditor.AutoFillDate;
            }
            set
            {
                // The value lives on the internal editor, not in a field. The enum check runs only
                // when the value changes, and the clone is updated only if it exists.
                if (this.DateTimeEditor.AutoFillDate != value)
                {
                    if (!Enum.IsDefined(typeof(MonoAutoFillDate), value))
                        throw new InvalidEnumArgumentException("MonoAutoFillDate", (int)value, typeof(MonoAutoFillDate));

                    this.DateTimeEditor.AutoFillDate = value;
                    if (this.HasExternalEditor)
                        this.DateTimeEditorCopy.AutoFillDate = value;
                }
            }
        }

        /// <summary>
        /// Specifies how incomplete times are filled in.
        /// </summary>
        public MonoAutoFillTime AutoFillTime
        {
            get
            {
                return this.DateTimeEditor.AutoFillTime;
            }
            set
            {
                if (this.DateTimeEditor.AutoFillTime != value)
                {
                    if (!Enum.IsDefined(typeof(MonoAutoFillTime), value))
                        throw new InvalidEnumArgumentException("MonoAutoFillTime", (int)value, typeof(MonoAutoFillTime));

                    this.DateTimeEditor.AutoFillTime = value;
                    if (this.HasExternalEditor)
                        this.DateTimeEditorCopy.AutoFillTime = value;
                }
            }
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        [DefaultValue(typeof(System.Drawing.Color), "")]
        public System.Drawing.Color BackColorInternal
        {
            get
            {
                return this.backColorInternal;
            }
            set
            {
                // Storing the color calls SyncBackColor, which applies white to the base color
                // whatever value was stored here.
                if (value != this.backColorInternal)
                {
                    this.backColorInternal = value;
                    this.SyncBackColor();
                }
            }
        }

        /// <summary>
        /// Gets or sets the border style of the control.
        /// </summary>
        public MonoUIElementBorderStyle BorderStyle
        {
            get
            {
                return this.borderStyle;
            }
            set
            {
                if (value != this.borderStyle)
                {
                    this.borderStyle = value;
                }
            }
        }

        /// <summary>
        /// Gets or sets the date of the control.
        /// </summary>
        [Bindable(BindableSupport.Yes)]
        public DateTime DateTime
        {
            // When controlValue is null or DBNull and Nullable is true, the getter reports
            // MinDate. Otherwise it reports dateTime.
            get
            {
                if ((this.controlValue == null || this.controlValue == DBNull.Value) && this.Nullable)
                    return this.MinDate;

                return this.dateTime;
            }
            set
            {
                // While the editor is in edit mode, it gets the new value first, even if the range
                // check below later throws.
                if (this.DateTimeEditor.IsInEditMode)
                    this.DateTimeEditor.Value = value;

                // An unchanged date is skipped only when controlValue is non-null. Setting the
                // same date after a null value still stores it and raises ValueChanged.
                if (this.dateTime == value && this.controlValue != null)
                    return;

                // Out-of-range dates throw before any field changes. InternalSetDateTime repeats
                // the same inclusive test.
                if (value < this.minDate || value > this.maxDate)
                    throw new ArgumentException("LE_V2_Exception_5");

                this.InternalSetDateTime(value);
                this.controlValue = this.dateTime;

                if (this.mainElement != null)
                    this.Update();

                // ValueChanged is raised from here only when the editor is not in edit mode.
                if (!this.DateTimeEditor.IsInEditMode)
                    this.FireValueChanged(new EventArgs());
            }
        }

        /// <summary>
        /// Indicates whether the date currently entered is valid.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Browsable(false)]
        public bool IsDateValid
        {
            // Outside edit mode the date is reported as valid; inside it, the editor's own
            // validity decides.
            get
            {
                return !this.DateTimeEditor.IsInEditMode || this.DateTimeEditor.IsValid;
            }
        }

        /// <summary>
        /// Specifies the alignment of the drop-down calendar.
        /// </summary>
        public MonoDropDownListAlignment DropDownCalendarAlignment
        {
            get
            {
                return this.dropdownCalendarAlignment;
            }
            set
            {
                if (this.dropdownCalendarAlignment != value)
                {
                    this.dropdownCalendarAlignment = value;

                    this.DateTimeEditor.DropDownListAlignment = this.dropdownCalendarAlignment;
                    if (this.HasExternalEditor)
                        this.DateTimeEditorCopy.DropDownListAlignment = this.dropdownCalendarAlignment;
                }
            }
        }

        /// <summary>
        /// Creates the fallback increment on first read and caches it.
        /// </summary>
        private MonoDateTimeIncrement DateTimeIncrementInternal
        {
            get
            {
                return this._DateTimeIncrement ?? (this._DateTimeIncrement = new MonoDateTimeIncrement());
            }
        }

        /// <summary>
        /// Gets or sets the amount by which the spin buttons change the value.
        /// </summary>
        public MonoDateTimeIncrement SpinIncrement
        {
            // Returns the editor's increment when it has one, or the lazily created fallback
            // otherwise, so the result is never null.
            get
            {
                return (MonoDateTimeIncrement)this.GetEditor().SpinIncrement ?? this.DateTimeIncrementInternal;
            }
            set
            {
                MonoEditorWithMask maskEditor = this.GetEditor();
                object current = maskEditor.SpinIncrement;

                // The setter returns early in two cases: the editor has no increment and the new
                // value is null or zero, or the editor has one and it equals the new value. A zero
                // increment is therefore not stored when none is set.
                if ((current == null || current.Equals(value)) &&
                    (current != null || value == null || value.IsZero))
                    return;

                maskEditor.SpinIncrement = value;
                if (this.HasExternalEditor)
                    this.DateTimeEditorCopy.SpinIncrement = value;
            }
        }

        internal MonoUIElementBorderStyle BorderStyleResolved
        {
            get { return MonoUIElementBorderStyle.Default; }
        }

        internal MonoUIElementButtonStyle ButtonStyleResolved
        {
            get { return MonoUIElementButtonStyle.Default; }
        }

        protected override MonoMaskedEditTabNavigation DefaultTabNavigation
        {
            get { return MonoMaskedEditTabNavigation.NextControl; }
        }

        internal MonoEmbeddableElementDisplayStyle DisplayStyleResolved
        {
            get { return MonoEmbeddableElementDisplayStyle.Default; }
        }

        /// <summary>
        /// Returns today when it lies within minDate..maxDate, and minDate otherwise. For example,
        /// if the whole range lies in the past, the default is the range's first day.
        /// </summary>
        internal DateTime DefaultDateTime
        {
            get
            {
                if (DateTime.Today >= this.minDate && DateTime.Today <= this.maxDate)
                    return DateTime.Today;

                return this.minDate;
            }
        }

        /// <summary>
        /// Uses MaskInput, or the editor's default date mask when MaskInput is null or empty, and
        /// counts the year positions. The longest run is tested first: a mask containing "yyyy"
        /// returns 4, even though it also contains "yy" and "y".
        /// </summary>
        internal int NumberOfMaskPositionsInYearPortionOfMask
        {
            get
            {
                string mask = !string.IsNullOrEmpty(this.MaskInput)
                    ? this.MaskInput
                    : this.DateTimeEditor.CalcDefaultDateMask(this.FormatProvider);

                if (mask.IndexOf("yyyy") >= 0)
                    return 4;
                if (mask.IndexOf("yyy") >= 0)
                    return 3;
                if (mask.IndexOf("yy") >= 0)
                    return 2;

                return mask.IndexOf("y") >= 0 ? 1 : 0;
            }
        }

        #endregion Public Property - Own

        #region Public Property - Appearance

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        public MonoAppearanceBase Appearance
        {
            // The first read creates the holder and subscribes it. So after any read of
            // Appearance, HasAppearance reports true.
            get
            {
                if (this.controlAppearance == null)
                {
                    this.controlAppearance = new MonoAppearanceHolder();
                    this.controlAppearance.SubObjectPropChanged += this.SubObjectPropChangeHandler;
                }

                return this.controlAppearance.Appearance;
            }
            set
            {
                // Assigning the appearance the holder already has returns early. Otherwise the
                // holder is created if needed before the value is stored.
                if (this.controlAppearance != null && this.controlAppearance.HasAppearance && value == this.controlAppearance.Appearance)
                    return;

                if (this.controlAppearance == null)
                {
                    this.controlAppearance = new MonoAppearanceHolder();
                    this.controlAppearance.SubObjectPropChanged += this.SubObjectPropChangeHandler;
                }

                this.controlAppearance.Appearance = value;
                if (this.mainElement != null)
                    this.mainElement.Invalidate();
            }
        }

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public bool HasAppearance
        {
            get { return this.controlAppearance != null; }
        }

        /// <summary>
        /// Caches one delegate, which all three appearance holders subscribe to.
        /// </summary>
        protected SubObjectPropChangeEventHandler SubObjectPropChangeHandler
        {
            get
            {
                return subObjectPropChangeHandler ??
                      (subObjectPropChangeHandler = new SubObjectPropChangeEventHandler(OnSubObjectPropChanged));
            }
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        public MonoAppearanceBase ButtonAppearance
        {
            get
            {
                if (this.buttonAppearance == null)
                {
                    this.buttonAppearance = new MonoAppearanceHolder();
                    this.buttonAppearance.SubObjectPropChanged += this.SubObjectPropChangeHandler;
                }

                return this.buttonAppearance.Appearance;
            }
            set
            {
                if (this.buttonAppearance != null && this.buttonAppearance.HasAppearance && value == this.buttonAppearance.Appearance)
                    return;

                if (this.buttonAppearance == null)
                {
                    this.buttonAppearance = new MonoAppearanceHolder();
                    this.buttonAppearance.SubObjectPropChanged += this.SubObjectPropChangeHandler;
                }

                this.buttonAppearance.Appearance = value;
                if (this.mainElement != null)
                    this.mainElement.Invalidate();
            }
        }

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public bool HasButtonAppearance
        {
            get { return this.buttonAppearance != null; }
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        public MonoAppearanceBase DropDownAppearance
        {
            get
            {
                if (this.dropdownAppearance == null)
                {
                    this.dropdownAppearance = new MonoAppearanceHolder();
                    this.dropdownAppearance.SubObjectPropChanged += this.SubObjectPropChangeHandler;
                }

                return this.dropdownAppearance.Appearance;
            }
            set
            {
                if (this.dropdownAppearance != null && this.dropdownAppearance.HasAppearance && value == this.dropdownAppearance.Appearance)
                    return;

                if (this.dropdownAppearance == null)
                {
                    this.dropdownAppearance = new MonoAppearanceHolder();
                    this.dropdownAppearance.SubObjectPropChanged += this.SubObjectPropChangeHandler;
                }

                this.dropdownAppearance.Appearance = value;
                if (this.mainElement != null)
                    this.mainElement.Invalidate();
            }
        }

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public bool HasDropDownAppearance
        {
            // Reads through the DropDownAppearance getter, which creates the holder on first use.
            get { return this.DropDownAppearance != null; }
        }

        [Browsable(false)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public override System.Drawing.Color BackColor
        {
            get { return base.BackColor; }
            // Sets the base color and mirrors it into Appearance. That read of Appearance creates
            // the holder if none exists.
            set
            {
                base.BackColor = value;
                this.Appearance.BackColor = value;
            }
        }

        [Browsable(false)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public override System.Drawing.Image BackgroundImage
        {
            get { return base.BackgroundImage; }
            set
            {
                base.BackgroundImage = value;
                this.Appearance.ImageBackground = value;
            }
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        [Browsable(false)]
        public override System.Drawing.Color ForeColor
        {
            get { return base.ForeColor; }
            set
            {
                base.ForeColor = value;
                this.Appearance.ForeColor = value;
            }
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        [Browsable(false)]
        public override MonoCursor Cursor
        {
            get { return base.Cursor; }
            set
            {
                base.Cursor = value;
                this.Appearance.Cursor = value;
            }
        }

        #endregion Public Property - Appearance

        #region Public Property - Specialization elements
        
        /// <summary>
        /// Gets a value that indicates whether the control is in edit mode.
        /// </summary>
        [System.ComponentModel.Browsable(false)]
        [System.ComponentModel.DesignerSerializationVisibilityAttribute(System.ComponentModel.DesignerSerializationVisibility.Hidden)]
        public bool IsInEditMode
        {
            // Returns true regardless of the internal editor's IsInEditMode.
            get
            {
                return true;
            }
        }

        /// <summary>
        /// Returns reference to the editor we are providing.
        /// </summary>
        [System.ComponentModel.Browsable(false)]
        [System.ComponentModel.DesignerSerializationVisibilityAttribute(System.ComponentModel.DesignerSerializationVisibility.Hidden)]
        public virtual MonoEmbeddableEditorBase Editor
        {
            // Returns the internal editor. The interface property
            // IMonoProvidesEmbeddableEditor.Editor returns the clone instead.
            get { return this.DateTimeEditor; }
        }

        protected bool HasInternalEditor
        {
            get { return this.embeddableEditor != null; }
        }

        protected MonoEmbeddableEditorButtonBase ExternalEditor
        {
            get { return this.DateTimeEditorCopy; }
        }

        protected bool HasExternalEditor
        {
            get { return this.embeddableEditorCopy != null; }
        }

        #endregion Public Property - Specialization elements

        #endregion Public

        #endregion Properties

        #region Public Methods

        /// <summary>
        /// Serializer method for InvalidTextBehavior property.
        /// </summary>
        protected bool ShouldSerializeInvalidTextBehavior( )
        {
            // ShouldSerializeX and ResetX follow the component-model convention that designers use
            // to decide whether a property is persisted and how it is reset. Each pair here
            // compares against the same default.
            return this._InvalidTextBehavior != MonoInvalidTextBehavior.RevertToLastValidValue;
        }

        /// <summary>
        /// Resets the InvalidTextBehavior to its default value.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Advanced)] 
        public void ResetInvalidTextBehavior( )
        {
            this._InvalidTextBehavior = MonoInvalidTextBehavior.RevertToLastValidValue;
        }
        
        /// <summary>
        /// Serializer method for AutoFillDate property.
        /// </summary>
        protected bool ShouldSerializeAutoFillDate( )
        {
            return this.AutoFillDate != MonoAutoFillDate.None;
        }

        /// <summary>
        /// Resets AutoFillDate to its default value.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Advanced)] 
        public void ResetAutoFillDate( )
        {
            this.AutoFillDate = MonoAutoFillDate.None;
        }
    
        /// <summary>
        /// Serializer method for AutoFillTime property.
        /// </summary>
        protected bool ShouldSerializeAutoFillTime( )
        {
            return this.AutoFillTime != MonoAutoFillTime.None;
        }

        /// <summary>
        /// Resets AutoFillTime to its default value.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Advanced)] 
        public void ResetAutoFillTime( )
        {
            this.AutoFillTime = MonoAutoFillTime.None;
        }

        /// <summary>
        /// Displays the drop-down calendar.
        /// </summary>
        public bool DropDown()
        {
            // Focus is requested first. The editor drops down only if it is in edit mode;
            // otherwise the result is false and DropDown is not called.
            this.Focus();
            return this.DateTimeEditor.IsInEditMode && this.DateTimeEditor.DropDown();
        }

        /// <summary>
        /// Closes the drop-down calendar.
        /// </summary>
        public void CloseUp()
        {
            // Outside edit mode there is no dropdown to close, so the call returns.
            if ( ! this.DateTimeEditor.IsInEditMode )
                return;

            this.DateTimeEditor.CloseUp();
        }

        #endregion Public Methods

        #region Private Methods

        protected internal override MonoEmbeddableEditorOwnerBase GetOwner()
        {
            // Owner is always null, so this returns null.
            return (MonoEmbeddableEditorOwnerBase)this.Owner;
        }

        private void HookParentForm()
        {
        }

        private void UnhookParentForm()
        {
            // Clearing parentForm at the end turns any later call into a no-op, for example the
            // call from Dispose after OnFormDisposed has already unhooked.
            if (parentForm == null) return;
            
            // Removal works with fresh delegates because delegates compare equal when they have
            // the same target and method.
            parentForm.Activated -= new EventHandler(OnFormActivate);
            parentForm.Deactivate -= new EventHandler(OnFormDeactivate);

            // Unhook from the Disposed event of the form.
            parentForm.Disposed -= new EventHandler(this.OnFormDisposed);

            this.parentForm = null;
        }

        /// <summary>
        /// AutoSizeControl and hooking run before base creation, and SyncBackColor runs after it,
        /// so the white back color is applied last.
        /// </summary>
        protected override void OnCreateControl()
        {
            this.AutoSizeControl();

            this.HookParentForm();

            base.OnCreateControl();

            this.SyncBackColor();
        }

        /// <summary>
        /// Cleanup runs only when disposing is true. The internal editor is disposed unless it
        /// already reports Disposed.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (!disposing)
                return;

            this.UnhookParentForm();

            if (this.embeddableEditor != null &&
                !this.embeddableEditor.Disposed)
                this.embeddableEditor.Dispose();

            this.propChangedEventHandler = null;

            base.Dispose(disposing);
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);

            if (this.firstDraw)
            {
                this.firstDraw = false;

                // On the first paint, a control that is always in edit mode but whose editor is
                // not yet in edit mode calls EnterEditMode once.
                if (this.AlwaysInEditMode && 
                    !this.DateTimeEditor.IsInEditMode)
                    this.EnterEditMode();     
            }
        }

        internal bool InternalIsInputKey(MonoKeys keyData)
        {
            return this.IsInputKey(keyData);
        }

        protected bool IsInputKey(MonoKeys keyData)
        {
            // While the calendar is dropped down, Tab and the combined key value in the second
            // test count as input keys and go to the dropdown. Every other key is left to the
            // editor.
            if (this.DateTimeEditor.IsDroppedDown &&
                (keyData == MonoKeys.Tab || keyData == (MonoKeys.Back | MonoKeys.LButton | MonoKeys.Shift)))
                return true;

            return this.DateTimeEditor.IsInputKey(keyData);
        }

        protected bool IsInputChar(char charCode)
        {
            // Every character is accepted as input.
            return true;
        }

        /// <summary>
        /// The base OnEnter runs before the snapshot. The date parsed from the text then becomes
        /// lastOnEnterDate, and controlValue becomes lastValidValue.
        /// </summary>
        protected override void OnEnter(EventArgs e)
        {
            // Skipped while mainElement is null, as in the other members (it is null from the
            // constructor on).
            if (this.mainElement != null)
            {
                this.mainElement.VerifyChildElements(true);

                if (this.mainElement.ChildElements.Count == 0)
                    this.Update();
            }

            base.OnEnter(e);

            // Remember the values needed to restore the date when invalid text is entered.
            this.lastOnEnterDate = this.Value;
            this.lastValidValue = this.controlValue;
        }

        /// <summary>
        /// The editor leaves edit mode first, so OnBeforeExitEditMode can record validity.
        /// AutoCorrectDate then reads that flag before the base OnLeave runs.
        /// </summary>
        protected override void OnLeave(EventArgs e)
        {
            if ( ! this.AlwaysInEditMode  && this.DateTimeEditor.IsInEditMode )
                this.DateTimeEditor.ExitEditMode( false, true );

            // Reset the state of the control when focus is lost.
            this.AutoCorrectDate();

            base.OnLeave(e);           
        }

        /// <summary>
        /// Restores dateTime and controlValue when the date is invalid. Any exception is swallowed,
        /// including the range check in InternalSetDateTime, and both fields then stay unchanged.
        /// </summary>
        private void AutoCorrectDate()
        {
            try
            {
                // In edit mode the editor's current validity is used; otherwise the flag saved at
                // the last exit. Either one being true means there is nothing to correct.
                if ( ! this.DateTimeEditor.IsInEditMode ? this.wasDateValidWhenLastExitingEditMode : this.DateTimeEditor.IsValid )
                    return;

                // Today is used for any behavior value the switch does not list.
                object desiredControlValue = DateTime.Today;
                DateTime desiredDateTime = DateTime.Today;
				switch ( this.InvalidTextBehavior )
				{
					case MonoInvalidTextBehavior.RevertToLastValidValue:
				                desiredControlValue = this.lastValidValue;
                        break;
					case MonoInvalidTextBehavior.RevertToOriginalValue:
                        desiredControlValue = this.lastOnEnterDate;
                        break;
                    // PreserveWhileInEditMode leaves the invalid state as it is.
                    case MonoInvalidTextBehavior.PreserveWhileInEditMode:
                        return;
                }
                
                // A restored null or DBNull is not a DateTime, so dateTime becomes today while
                // controlValue keeps the null.
                if ( desiredControlValue is DateTime )
                    desiredDateTime = (DateTime)desiredControlValue;
                
                this.InternalSetDateTime( desiredDateTime );
                this.controlValue = desiredControlValue;
                
                if ( ! this.DateTimeEditor.IsInEditMode )
                    return;

                // The editor gets the restored value only while it is in edit mode.
                this.DateTimeEditor.Value = this.controlValue;
            }
            catch
            {
            }
        }

        /// <summary>
        /// Correction runs only if the base validation and its handlers did not cancel.
        /// </summary>
        protected override void OnValidating(CancelEventArgs e)
        {
            base.OnValidating(e);

            if (e.Cancel)
                return;

            this.AutoCorrectDate();
        }

        protected override void OnKeyDown(MonoKeyEventArgs e)
        {
            base.OnKeyDown(e);
        }

        protected override void OnKeyUp(MonoKeyEventArgs e)
        {
            base.OnKeyUp(e);
        }

        protected override void OnKeyPress(MonoKeyPressEventArgs e)
        {
            base.OnKeyPress(e);
        }

        /// <summary>
        /// Returns true without changing any editor state. The first-paint check in OnPaint reaches
        /// this method.
        /// </summary>
        internal override bool EnterEditMode()
        {
            return true;
        }

        /// <summary>
        /// After an app-style change, the back color and size are reapplied.
        /// </summary>
        internal void OnAppStyleChanged()
        {
            this.SyncBackColor();

            this.AutoSizeControl();
        }

        /// <summary>
        /// Always writes white to the base color.
        /// </summary>
        private void SyncBackColor()
        {
            base.BackColor = System.Drawing.Color.White;
        }

        #region ResetXXX&ShouldSerializeXXX

        [EditorBrowsable(EditorBrowsableState.Advanced)] 
        public void ResetBorderStyle()
        {
            this.borderStyle = MonoUIElementBorderStyle.Default;
        }

        /// <summary>
        /// Unlike the resets that write fields directly, these go through the property setters, so
        /// the new value also reaches the internal editor and, if present, the clone.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Advanced)] 
        public void ResetDropDownButtonAlignment()
        {
            this.DropDownButtonAlignment = MonoButtonAlignment.Right;
        }
        
        [EditorBrowsable(EditorBrowsableState.Advanced)] 
        public void ResetSpinButtonAlignment()
        {
            this.SpinButtonAlignment = MonoButtonAlignment.Right;
        }

        [EditorBrowsable(EditorBrowsableState.Advanced)] 
        public void ResetDropDownButtonDisplayStyle()
        {
            this.dropDownButtonDisplayStyle = MonoButtonDisplayStyle.Always;
        }

        [EditorBrowsable(EditorBrowsableState.Advanced)] 
        public void ResetSpinButtonDisplayStyle()
        {
            this.spinButtonDisplayStyle = MonoButtonDisplayStyle.Never;
        }

        [EditorBrowsable(EditorBrowsableState.Advanced)] 
        public void ResetButtonStyle()
        {
            this.buttonStyle = MonoUIElementButtonStyle.Default;
        }

        /// <summary>
        /// Cannot throw: MaxDate is always above MinDate, which is at least defaultMinDate, so
        /// defaultMinDate is below MaxDate. ResetMaxDate holds by the same reasoning in reverse.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Advanced)] 
        public void ResetMinDate()
        {
            MinDate = defaultMinDate;
        }

        [EditorBrowsable(EditorBrowsableState.Advanced)] 
        public void ResetMaxDate()
        {
            MaxDate = defaultMaxDate;
        }

        /// <summary>
        /// Writes the fields directly, with no range check and no ValueChanged. DefaultDateTime is
        /// in range by construction. ResetValue does the same.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Advanced)] 
        public void ResetDateTime()
        {
            this.dateTime = this.DefaultDateTime;
            this.controlValue = this.dateTime;
        }

        [EditorBrowsable(EditorBrowsableState.Advanced)] 
        public void ResetDisplayStyle()
        {
            this.displayStyle = MonoEmbeddableElementDisplayStyle.Default;
        }
        
        [EditorBrowsable(EditorBrowsableState.Advanced)] 
        public void ResetMaskInput()
        {
            this.inputMask = null;
        }

        [EditorBrowsable(EditorBrowsableState.Advanced)] 
        public void ResetMaskDataMode()
        {
            this.dataMode = MonoMaskMode.Raw;
        }
        
        [EditorBrowsable(EditorBrowsableState.Advanced)] 
        public void ResetMaskDisplayMode()
        {
            this.displayMode = MonoMaskMode.IncludeBoth;
        }

        [EditorBrowsable(EditorBrowsableState.Advanced)] 
        public void ResetMaskClipMode()
        {
            this.clipMode = MonoMaskMode.IncludeLiterals;
        }

        [EditorBrowsable(EditorBrowsableState.Advanced)] 
        public void ResetFormatProvider()
        {
            this.formatProvider = null;
        }

        [EditorBrowsable(EditorBrowsableState.Advanced)] 
        public void ResetFormatString()
        {
            this.formatString = null;
        }

        [EditorBrowsable(EditorBrowsableState.Advanced)] 
        public void ResetDropDownCalendarAlignment()
        {
            this.dropdownCalendarAlignment = MonoDropDownListAlignment.Right;
        }

        [EditorBrowsable(EditorBrowsableState.Advanced)] 
        public void ResetValue()
        {
            this.dateTime = this.DefaultDateTime;
            this.controlValue = this.dateTime;
        }

        [EditorBrowsable(EditorBrowsableState.Advanced)] 
        public void ResetNullText()
        {
            this.nullText = string.Empty;
        }

        [EditorBrowsable(EditorBrowsableState.Advanced)] 
        public void ResetNullable()
        {
            this.nullable = true;
        }
        
        [EditorBrowsable(EditorBrowsableState.Advanced)] 
        public void ResetPromptChar()
        {
            this.promptChar = '_';
        }

        /// <summary>
        /// Clears the editor's increment, so SpinIncrement falls back to the internal default, and
        /// resets that default if it exists.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Advanced)] 
        public void ResetSpinIncrement()
        {
            GetEditor().SpinIncrement = null;

            if ( this.HasExternalEditor )
                this.DateTimeEditor.SpinIncrement = null;
                
            if (this._DateTimeIncrement != null)
                _DateTimeIncrement.Reset();
        }

        protected bool ShouldSerializeBorderStyle()
        {
            return this.borderStyle != MonoUIElementBorderStyle.Default;
        }
        
        protected bool ShouldSerializeMinDate()
        {
            return this.minDate != defaultMinDate;
        }
        
        /// <summary>
        /// DefaultDateTime follows today's date, so the same stored date may need serializing on
        /// one day and not on another.
        /// </summary>
        protected bool ShouldSerializeDateTime()
        {
            return this.dateTime != this.DefaultDateTime;
        }
        
        protected bool ShouldSerializeMaxDate()
        {
            return this.maxDate != defaultMaxDate;
        }

        protected bool ShouldSerializeDropDownButtonAlignment()
        {
            return this.dropDownButtonAlignment != MonoButtonAlignment.Right;
        }
        
        protected bool ShouldSerializeSpinButtonAlignment()
        {
            return this.spinButtonAlignment != MonoButtonAlignment.Right;
        }
        
        protected bool ShouldSerializeDropDownButtonDisplayStyle()
        {
            return this.dropDownButtonDisplayStyle != MonoButtonDisplayStyle.Always;
        }
        
        protected bool ShouldSerializeSpinButtonDisplayStyle()
        {
            return this.spinButtonDisplayStyle != MonoButtonDisplayStyle.Never;
        }

        protected bool ShouldSerializeButtonStyle()
        {
            return this.buttonStyle != MonoUIElementButtonStyle.Default;
        }

        protected bool ShouldSerializeDisplayStyle()
        {
            return this.displayStyle != MonoEmbeddableElementDisplayStyle.Default;
        }

        protected bool ShouldSerializeMaskInput()
        {
            return this.inputMask != null;
        }

        protected bool ShouldSerializeMaskDataMode()
        {
            return this.dataMode != MonoMaskMode.Raw;
        }

        protected bool ShouldSerializeMaskDisplayMode()
        {
            return this.displayMode != MonoMaskMode.IncludeBoth;
        }

        protected bool ShouldSerializeMaskClipMode()
        {
            return this.clipMode != MonoMaskMode.IncludeLiterals;
        }

        protected bool ShouldSerializeFormatProvider()
        {
            return this.formatProvider != null;
        }

        protected bool ShouldSerializeFormatString()
        {
            return this.formatString != null;
        }

        protected bool ShouldSerializeDropDownCalendarAlignment()
        {
            return this.dropdownCalendarAlignment != MonoDropDownListAlignment.Right;
        }

        /// <summary>
        /// A null or DBNull value is always persisted. Otherwise the answer matches
        /// ShouldSerializeDateTime.
        /// </summary>
        protected bool ShouldSerializeValue()
        {
            if (this.controlValue == null ||
                this.controlValue == DBNull.Value)
                return true;
            
            return this.ShouldSerializeDateTime();
        }
        
        protected bool ShouldSerializeNullable()
        {
            return !this.nullable;
        }

        protected bool ShouldSerializeNullText()
        {
            return this.nullText != string.Empty;
        }

        protected bool ShouldSerializePromptChar()
        {
            return this.PromptChar != '_';
        }

        /// <summary>
        /// SpinIncrement is never null here, since its getter falls back to the internal default.
        /// So this reports whether the increment is non-zero.
        /// </summary>
        protected bool ShouldSerializeSpinIncrement()
        {
            return this.SpinIncrement != null && !this.SpinIncrement.IsZero;
        }

        /// <summary>
        /// Reports that no automatic height applies and sets the out value to 0.
        /// </summary>
        internal override bool ShouldAutoSizeHeight(out int height)
        {
            height = 0;
				
            return false;
        }

        /// <summary>
        /// These form handlers forward to protected overloads, which return early while mainElement
        /// is null.
        /// </summary>
        private void OnFormActivate(object sender, EventArgs e)
        {
            this.OnFormActivate(e);
        }

        /// <summary>
        /// Called when the parent form has been activated.
        /// </summary>
        /// <param name="e">Event parameters.</param>
        protected internal void OnFormActivate(EventArgs e)
        {
            if (this.mainElement == null)
                return;
        }

        private void OnFormDeactivate(object sender, EventArgs e)
        {
            this.OnFormDeactivate(e);
        }

        /// <summary>
        /// Called when the parent form has been deactivated.
        /// </summary>
        /// <param name="e">Event parameters.</param>
        protected internal void OnFormDeactivate(EventArgs e)
        {
            if (this.mainElement == null)
                return;
        }

        private void OnFormDisposed(object sender, EventArgs e)
        {
            // Unhook from the form once it is disposed.
            this.UnhookParentForm();
        }

        #endregion ResetXXX&ShouldSerializeXXX

        #region MonoAppearanceBase Appearance as part of Property-serialization Properties

        /// <summary>
        /// Returns false, so the designer does not persist Appearance through this method.
        /// </summary>
        protected bool ShouldSerializeAppearance()
        {
            return false;
        }

        /// <summary>
        /// Resets the Appearance property to its default value.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Advanced)] 
        public void ResetAppearance()
        {
            if (!this.HasAppearance)
                return;

            // The font and image are checked before Reset clears them; once they are cleared, the
            // need to resize could no longer be detected.
            bool resizeRequired = this.Appearance.ShouldSerializeFontData() || this.Appearance.Image != null;

            this.controlAppearance.Reset();
            if (resizeRequired)
                this.AutoSizeControl();
        }

        #endregion MonoAppearanceBase Appearance as part of Property-serialization Properties

        #region MonoAppearanceBase Appearance as RESOLVER

        public void ResolveButtonAppearance(ref MonoAppearanceData appearance, ref MonoAppearancePropFlags requestedProps)
        {
        }

        public void ResolveDropDownAppearance ( ref MonoAppearanceData appearance, ref MonoAppearancePropFlags requestedProps )
        {
        }

        public void ResolveAppearance (ref MonoAppearanceData appearance, ref MonoAppearancePropFlags requestedProps )
        {
        }

        internal void ResolveRemainingFontSettings(ref MonoAppearanceData appData, ref MonoAppearancePropFlags requestedProps)
        {
        }

        internal void ResolveControlAppearance(ref MonoAppearanceData appData, ref MonoAppearancePropFlags requestedProps)
        {
        }

        #endregion MonoAppearanceBase Appearance as RESOLVER

        #region MonoAppearanceBase ButtonAppearance as part of Property-serialization Properties

        protected bool ShouldSerializeButtonAppearance()
        {
            return false;
        }

        /// <summary>
        /// Resets the ButtonAppearance property to its default value.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Advanced)] 
        public void ResetButtonAppearance()
        {
            if ( !this.HasButtonAppearance )
                return;
            buttonAppearance.Reset();
        }

        #endregion MonoAppearanceBase ButtonAppearance as part of Property-serialization Properties

        #region MonoAppearanceBase DropDownAppearance as part of Property-serialization Properties

        protected bool ShouldSerializeDropDownAppearance()
        {
            // True only when the dropdown appearance has something of its own to save.
            return this.HasDropDownAppearance && this.DropDownAppearance.ShouldSerialize();
        }

        /// <summary>
        /// Resets the DropDownAppearance property to its default value.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Advanced)] 
        public void ResetDropDownAppearance()
        {
            if ( !this.HasDropDownAppearance )
                return;
            DropDownAppearance.Reset();
        }

        #endregion MonoAppearanceBase DropDownAppearance as part of Property-serialization Properties

        /// <summary>
        /// This gets called when a property of a sub object is changed
        /// </summary>
        /// <param name="propChangeInfo"></param>
        protected virtual void OnSubObjectPropChanged(PropChangeInfo propChangeInfo)
        {
            
        }

        /// <summary>
        /// Caches one delegate for property-change subscriptions. OnPropChanged is an empty virtual
        /// for subclasses to override.
        /// </summary>
        protected System.ComponentModel.PropertyChangedEventHandler PropertyChangedHandler
        {
            get
            {
                return propChangedEventHandler ??
                      (propChangedEventHandler = new System.ComponentModel.PropertyChangedEventHandler(OnPropChanged));
            }
        }

        private void OnPropChanged(object sender, System.ComponentModel.PropertyChangedEventArgs args)
        {
            this.OnPropChanged(args);
        }

        protected virtual void OnPropChanged(System.ComponentModel.PropertyChangedEventArgs args)
        {
        }

        #region Editor Events Management

        #region EVENT Contract

        /// <summary>
        /// Occurs when the Value for the editor is changed.
        /// </summary>
        public event EventHandler ValueChanged
        {
            // Handlers are stored in the Events list under the static key. The Fire methods read
            // them back with the same key.
            add { Events.AddHandler(EVENT_VALUECHANGED, value); }
            remove { Events.RemoveHandler(EVENT_VALUECHANGED, value); }
        }

        /// <summary>
        /// Fired before the dropdown is dropped down
        /// </summary>
        public event CancelEventHandler BeforeDropDown
        {
            add { Events.AddHandler(EVENT_BEFOREDROPDOWN, value); }
            remove { Events.RemoveHandler(EVENT_BEFOREDROPDOWN, value); }
        }

        /// <summary>
        /// Fired after dropdown is displayed
        /// </summary>
        public event EventHandler AfterDropDown
        {
            add { Events.AddHandler(EVENT_AFTERDROPDOWN, value); }
            remove { Events.RemoveHandler(EVENT_AFTERDROPDOWN, value); }
        }

        /// <summary>
        /// Fired after the dropdown is closed up.
        /// </summary>
        public event EventHandler AfterCloseUp
        {
            add { Events.AddHandler(EVENT_AFTERCLOSEUP, value); }
            remove { Events.RemoveHandler(EVENT_AFTERCLOSEUP, value); }
        }

        /// <summary>
        /// Fired before the control enters into edit mode.
        /// </summary>
        public event CancelEventHandler BeforeEnterEditMode
        {
            add { Events.AddHandler(EVENT_BEFOREENTEREDITMODE, value); }
            remove { Events.RemoveHandler(EVENT_BEFOREENTEREDITMODE, value); }
        }

        /// <summary>
        /// Fires before editor exits edit mode.
        /// </summary>
        public event BeforeExitEditModeEventHandler BeforeExitEditMode
        {
            add { Events.AddHandler(EVENT_BEFOREEXITEDITMODE, value); }
            remove { Events.RemoveHandler(EVENT_BEFOREEXITEDITMODE, value); }
        }

        /// <summary>
        /// Fires after the editor enters edit mode.
        /// </summary>
        public event EventHandler AfterEnterEditMode
        {
            add { Events.AddHandler(EVENT_AFTERENTEREDITMODE, value); }
            remove { Events.RemoveHandler(EVENT_AFTERENTEREDITMODE, value); }
        }

        /// <summary>
        /// Fires after the editor exits edit mode.
        /// </summary>
        public event EventHandler AfterExitEditMode
        {
            add { Events.AddHandler(EVENT_AFTEREXITEDITMODE, value); }
            remove { Events.RemoveHandler(EVENT_AFTEREXITEDITMODE, value); }
        }

        #endregion EVENT Contract

        #region EVENT Subscriptions logics (by event-types)

        /// <summary>
        /// Each of these properties creates its delegate once, on first read, and caches it. The
        /// constructor subscribes these cached delegates to the internal editor.
        /// </summary>
        protected EventHandler ValueChangedEventHandler
        {
            get
            {
                return valueChangedEventHandler ??
                      (valueChangedEventHandler = new EventHandler(OnValueChanged));
            }
        }

        protected CancelEventHandler BeforeEnterEditModeEventHandler
        {
            get
            {
                return beforeEnterEditModeEventHandler ??
                      (beforeEnterEditModeEventHandler = new CancelEventHandler(OnBeforeEnterEditMode));
            }
        }

        protected BeforeExitEditModeEventHandler BeforeExitEditModeEventHandler
        {
            get
            {
                return beforeExitEditModeEventHandler ??
                      (beforeExitEditModeEventHandler = new BeforeExitEditModeEventHandler(OnBeforeExitEditMode));
            }
        }

        protected EventHandler AfterEnterEditModeEventHandler
        {
            get
            {
                return afterEnterEditModeEventHandler ??
                      (afterEnterEditModeEventHandler = new EventHandler(OnAfterEnterEditMode));
            }
        }

        protected EventHandler AfterExitEditModeEventHandler
        {
            get
            {
                return afterExitEditModeEventHandler ??
                      (afterExitEditModeEventHandler = new EventHandler(OnAfterExitEditMode));
            }
        }

        protected CancelEventHandler BeforeDropDownEventHandler
        {
            get
            {
                return beforeDropDownEventHandler ??
                      (beforeDropDownEventHandler = new CancelEventHandler(OnBeforeDropDown));
            }
        }

        protected EventHandler AfterDropDownEventHandler
        {
            get
            {
                return afterDropDownEventHandler ??
                      (afterDropDownEventHandler = new EventHandler(OnAfterDropDown));
            }
        }

        protected EventHandler AfterCloseUpEventHandler
        {
            get
            {
                return afterCloseUpEventHandler ??
                      (afterCloseUpEventHandler = new EventHandler(OnAfterCloseUp));
            }
        }

        protected MonoKeyEventHandler EditorKeyDownEventHandler
        {
            get
            {
                return editorKeyDownEventHandler ??
                      (editorKeyDownEventHandler = new MonoKeyEventHandler(OnEditorKeyDown));
            }
        }

        protected MonoKeyPressEventHandler EditorKeyPressEventHandler
        {
            get
            {
                return editorKeyPressEventHandler ??
                      (editorKeyPressEventHandler = new MonoKeyPressEventHandler(OnEditorKeyPress));
            }
        }

        protected MonoKeyEventHandler EditorKeyUpEventHandler
        {
            get
            {
                return editorKeyUpEventHandler ??
                      (editorKeyUpEventHandler = new MonoKeyEventHandler(OnEditorKeyUp));
            }
        }

        #endregion EVENT Subscriptions logics (by event-types)

        #region EVENT-Handlers

        /// <summary>
        /// The editor's ValueChanged reaches this empty virtual. In this class the public
        /// ValueChanged event is raised from the DateTime setter.
        /// </summary>
        private void OnValueChanged(object sender, EventArgs args)
        {
            this.OnValueChanged(args);
        }

        protected virtual void OnValueChanged(EventArgs args)
        {
        }

        /// <summary>
        /// Each private handler drops the sender and calls its virtual. Most virtuals then raise
        /// the matching public event through a Fire method.
        /// </summary>
        private void OnBeforeDropDown(object sender, CancelEventArgs args)
        {
            this.OnBeforeDropDown(args);
        }

        protected virtual void OnBeforeDropDown(CancelEventArgs args)
        {
            this.FireBeforeDropDown(args);
        }

        private void OnAfterDropDown(object sender, EventArgs args)
        {
            this.OnAfterDropDown(args);
        }

        protected virtual void OnAfterDropDown(EventArgs args)
        {
            this.FireAfterDropDown(args);
        }

        private void OnAfterCloseUp(object sender, EventArgs args)
        {
            this.OnAfterCloseUp(args);
        }

        protected virtual void OnAfterCloseUp(EventArgs args)
        {
            this.FireAfterCloseUp(args);
        }

        private void OnBeforeEnterEditMode(object sender, CancelEventArgs args)
        {
            this.OnBeforeEnterEditMode(args);
        }

        protected virtual void OnBeforeEnterEditMode(CancelEventArgs args)
        {
            this.FireBeforeEnterEditMode(args);
        }

        /// <summary>
        /// The virtual runs first. If it or a subscriber cancels the exit, the cached text
        /// selection is not applied.
        /// </summary>
        private void OnBeforeExitEditMode(object sender, BeforeExitEditModeEventArgs args)
        {
            this.OnBeforeExitEditMode(args);

            if (args.Cancel)
                return;

            ApplyCachedTextSelection(sender as MonoEmbeddableEditorBase, false);
        }

        /// <summary>
        /// When the control is always in edit mode, the exit is cancelled. Otherwise the editor's
        /// validity is recorded for AutoCorrectDate.
        /// </summary>
        protected virtual void OnBeforeExitEditMode(BeforeExitEditModeEventArgs args)
        {
            // If we are always in edit mode, then cancel the attempt to close the editor.
            if (this.AlwaysInEditMode)
            {
                args.Cancel = true;
            }
            else
            {
                this.FireBeforeExitEditMode(args);

                this.wasDateValidWhenLastExitingEditMode = this.DateTimeEditor.IsValid;
            }
        }

        /// <summary>
        /// The cached text selection is applied before AfterEnterEditMode is raised.
        /// </summary>
        private void OnAfterEnterEditMode(object sender, EventArgs args)
        {
            ApplyCachedTextSelection(sender as MonoEmbeddableEditorBase, true);

            this.OnAfterEnterEditMode(args);
        }

        protected virtual void OnAfterEnterEditMode(EventArgs args)
        {
            this.FireAfterEnterEditMode(args);
        }

        private void OnAfterExitEditMode(object sender, EventArgs args)
        {
            this.OnAfterExitEditMode(args);
        }

        protected virtual void OnAfterExitEditMode(EventArgs args)
        {
            this.FireAfterExitEditMode(args);
        }

        #region EditorKeys block

        private void OnEditorKeyDown(object sender, MonoKeyEventArgs args)
        {
            this.OnEditorKeyDown(args);
        }
   
        /// <summary>
        /// Key events from the inner editor are routed into this control's own OnKeyDown,
        /// OnKeyPress and OnKeyUp, which pass them on to the base.
        /// </summary>
        protected virtual void OnEditorKeyDown(MonoKeyEventArgs args)
        {
            this.OnKeyDown(args);
        }

        private void OnEditorKeyPress(object sender, MonoKeyPressEventArgs args)
        {
            this.OnEditorKeyPress(args);
        }

        protected virtual void OnEditorKeyPress(MonoKeyPressEventArgs args)
        {
            this.OnKeyPress(args);
        }

        private void OnEditorKeyUp(object sender, MonoKeyEventArgs args)
        {
            this.OnEditorKeyUp(args);
        }

        protected virtual void OnEditorKeyUp(MonoKeyEventArgs args)
        {
            this.OnKeyUp(args);
        }

        #endregion EditorKeys block

        #endregion EVENT-Handlers

        #region EVENT Firing logics

        /// <summary>
        /// Raises the ValueChanged event
        /// </summary>
        /// <param name="e"></param>
        protected internal virtual void FireValueChanged(EventArgs e)
        {
            // Looks up the handler under its key and calls it only if one is registered, with this
            // control as the sender.
            EventHandler handler = (EventHandler)this.Events[EVENT_VALUECHANGED];

            if (null != handler)
                handler(this, e);
        }

        /// <summary>
        /// Raises the BeforeDropDown event
        /// </summary>
        /// <param name="e"></param>
        protected internal virtual void FireBeforeDropDown(CancelEventArgs e)
        {
            CancelEventHandler handler = (CancelEventHandler)this.Events[EVENT_BEFOREDROPDOWN];

            if (null != handler)
                handler(this, e);
        }

        /// <summary>
        /// Raises the AfterDropDown event
        /// </summary>
        /// <param name="e"></param>
        protected internal virtual void FireAfterDropDown(EventArgs e)
        {
            EventHandler handler = (EventHandler)this.Events[EVENT_AFTERDROPDOWN];

            if (null != handler)
                handler(this, e);
        }

        /// <summary>
        /// Raises the AfterCloseUp event
        /// </summary>
        /// <param name="e"></param>
        protected internal virtual void FireAfterCloseUp(EventArgs e)
        {
            EventHandler handler = (EventHandler)this.Events[EVENT_AFTERCLOSEUP];

            if (null != handler)
                handler(this, e);
        }

        /// <summary>
        /// Raises the BeforeEnterEditMode event
        /// </summary>
        /// <param name="e"></param>
        protected internal virtual void FireBeforeEnterEditMode(CancelEventArgs e)
        {
            CancelEventHandler handler = (CancelEventHandler)this.Events[EVENT_BEFOREENTEREDITMODE];

            if (null != handler)
                handler(this, e);
        }

        protected internal virtual void FireBeforeExitEditMode(BeforeExitEditModeEventArgs e)
        {
        }

        /// <summary>
        /// Raises the AfterEnterEditMode event
        /// </summary>
        /// <param name="e"></param>
        protected internal virtual void FireAfterEnterEditMode(EventArgs e)
        {
            EventHandler handler = (EventHandler)this.Events[EVENT_AFTERENTEREDITMODE];

            if (null != handler)
                handler(this, e);
        }

        /// <summary>
        /// Raises the AfterExitEditMode event
        /// </summary>
        /// <param name="e"></param>
        protected internal virtual void FireAfterExitEditMode(EventArgs e)
        {
            EventHandler handler = (EventHandler)this.Events[EVENT_AFTEREXITEDITMODE];

            if (null != handler)
                handler(this, e);
        }

        #endregion EVENT Firing logics

        #endregion Editor Events Management

        #region Owner overrides

        /// <summary>
        /// The base class calls these overrides to get this control's editor, mask display mode,
        /// nullability, null text and value.
        /// </summary>
        protected internal override MonoEditorWithMask GetEditor()
        {
            return this.DateTimeEditor;
        }

        protected internal override MonoMaskMode GetMaskDisplayMode()
        {
            return this.MaskDisplayMode;
        }

        protected internal override bool GetNullable()
        {
            return this.Nullable;
        }

        protected internal override string GetNullText()
        {
            return this.NullText;
        }

        /// <summary>
        /// Parses the editor text, with the same fallback as the Value getter.
        /// </summary>
        protected internal override object GetValue()
        {
            return this.Value;
        }

        /// <summary>
        /// Convert.ToDateTime throws on text that does not parse, and unlike GetDateTime nothing
        /// here catches it. A null string gives DateTime.MinValue.
        /// </summary>
        protected internal override void SetValue(string newVal)
        {
            this.Value = Convert.ToDateTime(newVal);
        }

        /// <summary>
        /// UIElement returns mainElement, so this cast returns null.
        /// </summary>
        protected internal override MonoUIElement GetUIElement()
        {
            return (MonoUIElement)this.UIElement;
        }

        protected MonoComponentRole CreateComponentRole()
        {
            return null;
        }

        #endregion Owner overrides

        #endregion Private Methods
    }
}
