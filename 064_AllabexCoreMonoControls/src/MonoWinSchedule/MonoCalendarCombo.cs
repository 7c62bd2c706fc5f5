/*
 * A date combo control built on SyreTrathViewMultiBase that hosts a DateTimeEditorWidget whose
 * entry is masked as ##.##.####. Value holds any object; setting it rewrites the entry text and
 * raises ValueChanged through FireEvent, which the EventManager can block. Text typed by the user
 * or picked in the popup calendar flows back through OnEntryTextChanged, while InternalSetText
 * raises m_settingText so text the control writes itself is not read back as a new value. A
 * CalendarLook is created on demand, owned by a component container and watched for disposal; most
 * appearance overrides are empty.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using Allabex.Core.MonoControls.Shared;
using Allabex.Core.MonoControls.Grid.Renderers;
using Allabex.Core.MonoControls.Utils;
using Gtk;

namespace Allabex.Core.MonoControls.MonoWinSchedule
{
    public class MonoCalendarCombo : SyreTrathViewMultiBase
    {
        #region Constructor

        public MonoCalendarCombo()
        {
            // Creates the embeddable owner that the lazily built Editor passes on; a second call
            // does nothing.
            CreateEmbeddableOwner();

            m_dateTimeEditorWidget = new DateTimeEditorWidget();
            m_dateTimeEditorWidget.Entry.Mask = @"##.##.####";
            // Every entry text change is offered to OnEntryTextChanged, which may set Value.
            m_dateTimeEditorWidget.Entry.TextChanged += OnEntryTextChanged;
            m_dateTimeEditorWidget.Entry.KeyPressEvent += EntryKeyPressEvent;

            this.Add(m_dateTimeEditorWidget);
        }
        #endregion //Constructor

        #region Base class overrides
        private IContainer ComponentContainer
        {
            get
            {
                
                // Created on first use; the CalendarLook getter adds its look here, and the setter
                // removes looks from here.
                return this.componentContainer ?? (this.componentContainer = new System.ComponentModel.Container());
            }
        }
        /// <summary>
        /// Key object for this handler in the Events list, shared by ValueChanged and
        /// OnValueChanged.
        /// </summary>
        private static readonly object EVENT_VALUECHANGED = new object();

        public event EventHandler ValueChanged
        {
            add
            {
                this.Events.AddHandler(EVENT_VALUECHANGED, value);
            }
            remove
            {
                this.Events.RemoveHandler(EVENT_VALUECHANGED, value);
            }
        }
        public override System.Drawing.Color BackColor
        {
            get
            {
                return base.BackColor;
            }
            set
            {
                // The editor widget is colored before the base stores the value, so the entry's
                // state colors follow the control's.
                m_dateTimeEditorWidget.BackColor = value;
                base.BackColor = value;
            }
        }
        #endregion //Base class overrides.
        
        #region Vars
        object m_value;
        string m_format;

        #region CalendarLook

        private IContainer componentContainer;
        private MonoCalendarLook m_calendarLook;
        private readonly DateTimeEditorWidget m_dateTimeEditorWidget;
        EventHandler m_disposedEventHandler = null;
        

        #endregion // CalendarLook

        private MonoButtonAlignment dropDownButtonAlignment;
        private MonoButtonDisplayStyle dropDownButtonDisplayStyle;
        private MonoButtonAlignment spinButtonAlignment;
        private MonoDropDownListAlignment dropDownListAlignment;

        #endregion
        #region Property

        #region Value

        public object Value
        {
            get
            {
                return m_value;
            }
            set
            {
                // Compared by reference, so a DateTime boxed afresh counts as a change even when
                // equal to the stored one; OnEntryTextChanged checks the day itself before
                // assigning.
                if (m_value != value)
                {
                    m_value = value;
                    // Text comes from GetDate when the value is a DateTime and from today's date
                    // otherwise; for null that text is what stays shown.
                    InternalSetText(GetDate(m_value is DateTime ? (DateTime)m_value : DateTime.Now));
                    // This overwrites the entry text just set with m_value.ToString(); a null value
                    // keeps it.
                    UpDateComboTextFromValue();
                    // ValueChanged is raised after the text is updated, so handlers see the new
                    // entry text.
                    FireEvent(CalendarComboEventIds.ValueChanged, System.EventArgs.Empty);
                }
            }
        }
        private string GetDate(DateTime CurrentDate)
        {
            // Returned unchanged when the date's current-culture ToString equals the literal
            // below; otherwise the date is built as dd.MM.yyyy, padding day 5 to "05" and year 987
            // to "0987".
            string m = "(пусто)";
            if (CurrentDate.ToString() != @"01.01.0001 0:00:00")
                m = CurrentDate.Day.ToString("00") + "." + CurrentDate.Month.ToString("00") + "." +
                    CurrentDate.Year.ToString("0000");

            return m;
        }
        #endregion

        #region Format

        public string Format
        {
            get
            {
                return m_format;
            }
            set
            {
                // Only a different string triggers a re-render of the text from Value.
                if (m_format != value)
                {
                    m_format = value;
                    UpDateComboTextFromValue();
                }
            }
        }
        private void UpDateComboTextFromValue()
        {
            // The Format setter reaches this before any Value is set: with no value the text stays.
            if (this.m_value == null)
                return;
            // The value's own ToString is used here, so a DateTime appears in its current-culture
            // general form rather than the dd.MM.yyyy form GetDate produced.
            this.InternalSetText(this.m_value.ToString());
            this.m_dateTimeEditorWidget.QueueDraw();
        }
        #endregion
        #region Text
        public override string Text
        {
            get
            {
                return m_dateTimeEditorWidget.Entry.Text;

            }
            set
            {
                // Compared against the base copy, not the entry; a new value is stored in the base
                // and then written to the entry, where OnEntryTextChanged may parse it into Value
                // since m_settingText is not raised.
                if (base.Text != value)
                {
                    base.Text = value;
                    m_dateTimeEditorWidget.Entry.Text = value;

                }
            }
        }
        #endregion

        #region Font
        public override System.Drawing.Font Font
        {
            get
            {
                return base.Font;
            }
            set
            {
                // Only a different font object is applied; it is converted to a Pango font for the
                // entry.
                if (!object.ReferenceEquals(value, this.Font))
                {
                    base.Font = value;

                    m_dateTimeEditorWidget.Entry.ModifyFont(FontUtils.WinFontToMonoFont(value));
                }
            }
        }
        #endregion
        #region EditorImage
        public System.Drawing.Image DropDownImage
        {
            get
            {
                return m_dateTimeEditorWidget.DropDownImage;
            }
            set
            {
                m_dateTimeEditorWidget.DropDownImage = value;
            }
        }
        #endregion
        #region CalendarLook
        public MonoCalendarLook CalendarLook
        {
            get
            {
                // Created on first read, hooked for disposal, added to the container that owns it,
                // and announced with no previous look.
                if (this.m_calendarLook == null)
                {
                    System.Diagnostics.Debug.Assert(!this.IsDisposed, "Attempting to create a new 'CalendarLook' when the control has already been disposed.");

                    this.m_calendarLook = new MonoCalendarLook(this);

                    this.m_calendarLook.Disposed += this.DisposedEventHandler;

                    this.ComponentContainer.Add(this.m_calendarLook);

                    this.OnCalendarLookAttach(this.m_calendarLook, null);
                }

                return this.m_calendarLook;
            }
            set
            {
                if (this.m_calendarLook != value)
                {
                    MonoCalendarLook oldCalendarLook = this.m_calendarLook;

                    if (oldCalendarLook != null)
                    {
                        oldCalendarLook.Disposed -= this.DisposedEventHandler;

                        // Removes and disposes the first MonoCalendarLook found in the container;
                        // break ends the loop right after the removal, before the enumeration
                        // continues.
                        if (null != this.componentContainer)
                        {
                            foreach (IComponent component in this.componentContainer.Components)
                            {
                                if (!(component is MonoCalendarLook))
                                    continue;

                                this.componentContainer.Remove(component);
                                component.Dispose();
                                break;
                            }
                        }
                    }

                    // A look assigned here is not added to the container, so the removal loop
                    // above only disposes looks the getter created.
                    this.m_calendarLook = value;

                    if (this.m_calendarLook != null)
                        this.m_calendarLook.Disposed += this.DisposedEventHandler;

                    OnCalendarLookAttach(this.m_calendarLook, oldCalendarLook);
                }
            }
        }
        #endregion //CalendarLook
        internal MonoEmbeddableEditorBase Editor
        {
            get
            {
                // Built on first use with the owner from CreateEmbeddableOwner, which the
                // constructor has already run.
                return this.editor ?? (this.editor = new CalendarCombo.CalendarComboEditor(this, true, embeddableOwner));
            }
        }
        private MonoEmbeddableEditorBase editor;
        private MonoEmbeddableEditorOwnerBase embeddableOwner;
        #endregion

        #region Overrided methods


        private EventHandler DisposedEventHandler
        {
            get
            {
                // One cached delegate serves every subscribe and unsubscribe of look disposal.
                return this.m_disposedEventHandler ?? (this.m_disposedEventHandler = new EventHandler(OnDisposed));
            }
        }

        private void CreateEmbeddableOwner()
        {
            if (this.embeddableOwner != null)
                return;

            this.embeddableOwner = new CalendarCombo.CalendarComboEmbeddableOwner(this);
        }

        #region CalendarLook

        
        protected override void InvalidateCalendarControlUIElement()
        {
            
        }


        
        protected override MonoUIElementBorderStyle CalendarControlBorderStyleResolved()
        {
            return MonoUIElementBorderStyle.Default;
        }

        
        /// <summary>
        /// The calendar never takes focus; the other overrides here do nothing, or return null or
        /// the default border style.
        /// </summary>
        protected override bool ShouldCalendarReceiveFocus()
        {
            return false;
        }



        
		protected override object ControlUIElement { get { return this.CalendarControlUIElement(); } }

		protected internal override MonoUIElement CalendarControlUIElement()
        {
            return null;
        }

        #region ResolveCalendarAppearance
		
		protected internal override void ResolveCalendarAppearance(ref MonoAppearanceData appearance, ref MonoAppearancePropFlags requestedProps)
        {

        }
        #endregion // ResolveCalendarAppearance

        #region InitializeFontOverride


		protected internal override void InitializeFontOverride(ref MonoAppearanceData appearance)
        {
            // do nothing - keep the font set by the base property from base class
        }

        #endregion // InitializeFontOverride

        #endregion // CalendarLook


        private void OnDisposed(object sender, EventArgs e)
        {
            // Only the current look matters: it is unhooked, cleared and announced as replaced by
            // null, so the next CalendarLook read builds a new one.
            if (sender == this.m_calendarLook)
            {
                this.m_calendarLook.Disposed -= this.DisposedEventHandler;
                this.m_calendarLook = null;
                this.OnCalendarLookAttach(this.m_calendarLook, sender as MonoCalendarLook);
            }
        }

        void InternalSetText(string newText)
        {
            // While the flag is raised, OnEntryTextChanged returns at once, so these writes never
            // become a new Value.
            m_settingText = true;
            this.m_dateTimeEditorWidget.Entry.Text = newText;
            m_settingText = false;
        }

        bool m_settingText;

        /// <summary>
        /// A day typed in full or picked in the drop-down calendar (dd.MM.yyyy, as the mask holds it) becomes the value;
        /// the text the value itself puts in the entry is not read back.
        /// </summary>
        void OnEntryTextChanged(object sender, EventArgs e)
        {
            DateTime day;
            // Text must match dd.MM.yyyy exactly and name a real day; a half-filled mask or day 31
            // in a 30-day month fails and is ignored.
            if (m_settingText || !DateTime.TryParseExact(m_dateTimeEditorWidget.Entry.Text, "dd.MM.yyyy", System.Globalization.CultureInfo.InvariantCulture, System.Globalization.DateTimeStyles.None, out day))
                return;
            // Same-day input leaves Value alone, avoiding a repeat ValueChanged; otherwise the
            // Value setter rewrites the entry through InternalSetText, so this handler does not
            // react to those writes.
            if (!(m_value is DateTime && ((DateTime)m_value).Date == day))
                Value = day;
        }

        protected virtual void OnCalendarLookAttach(MonoCalendarLook newLook, MonoCalendarLook oldLook)
        {
        }
        #endregion //Overrided methods
        #region EventManager

        public CalendarComboEventManager EventManager
        {
            get
            {
                // Created on first use; FireEvent consults it before raising each event.
                return this.eventManager ?? (this.eventManager = new CalendarComboEventManager(this));
                
            }
        }

        private CalendarComboEventManager eventManager = null;
        #endregion //EventManager
        #region OnValueChanged

        /// <summary>
        /// Called when the <see cref="Value"/> has been changed.
        /// </summary>
        /// <param name="e">EventArgs instance containing the EventArgs data.</param>
        protected virtual void OnValueChanged(EventArgs e)
        {
            // Handlers live in the Events list under EVENT_VALUECHANGED rather than in a field.
            EventHandler eh = (EventHandler)this.Events[EVENT_VALUECHANGED];
            if (eh != null)
                eh(this, e);
        }
        #endregion
        #region FireEvent
        /// <summary>
        /// Invokes the specified event.
        /// </summary>
        /// <param name="id">The event that should be fired.</param>
        /// <param name="e">An EventArgs containing the event's arguments</param>
        internal void FireEvent(CalendarComboEventIds id, EventArgs e)
        {
            // Events the manager disallows are dropped; otherwise the in-progress count for the id
            // rises for the call and is lowered in finally, even if a handler throws.
            if (!this.EventManager.CanFireEvent(id))
                return;

            this.EventManager.IncrementInProgress(id);
            try
            {
                switch (id)
                {
                    case CalendarComboEventIds.ValueChanged:
                        OnValueChanged(e);
                        break;
                    case CalendarComboEventIds.TextChanged:
                        // TextChanged goes to the base class's OnTextChanged.
                        OnTextChanged(e);
                        break;
                }
            }
            finally
            {
                this.EventManager.DecrementInProgress(id);
            }
        }

        #endregion

       

        #region OnSubobjectPropChanged
        protected override void OnSubObjectPropChange(PropChangeInfo propChangeInfo)
        {
            // The property id is matched by its string name; a BackColor change in the appearance
            // is routed through BackColor so the editor widget gets it too.
            if (propChangeInfo.PropId.ToString()=="BackColor")
            {
                this.BackColor = Appearance.BackColor;
            }
        }
        #endregion

        /// <summary>
        /// Accepts the style and does nothing with it.
        /// </summary>
        public void SetSpinButtonDisplayStyle(MonoButtonDisplayStyle value)
        {
            
        }

        #region DropDownButtonAlignment

		/// <summary>
		/// Gets or sets the alignment of the drop-down button.
		/// </summary>
		public MonoButtonAlignment DropDownButtonAlignment
        {
            // This property and the alignment and display-style properties below only store their
            // value.
            get { return this.dropDownButtonAlignment; }
            set { this.dropDownButtonAlignment = value; }
        }
        #endregion

        #region  DropDownButtonDisplayStyle

		/// <summary>
		/// Gets or sets the display style for the drop down button.
		/// </summary>
        public MonoButtonDisplayStyle DropDownButtonDisplayStyle
        {
            get { return this.dropDownButtonDisplayStyle; }
            set { this.dropDownButtonDisplayStyle = value; }
        }
        
        #endregion

        #region SpinButtonAlignment

		/// <summary>
		/// Gets or sets the location of the spin buttons within the control.
		/// </summary>
		public MonoButtonAlignment SpinButtonAlignment
        {
            get { return this.spinButtonAlignment; }
            set { this.spinButtonAlignment = value; }
        }
        
        #endregion

        #region DropDownListAlignment

		/// <summary>
		/// Gets or sets the alignment of the dropdown list relative to the combo.
		/// </summary>
		public MonoDropDownListAlignment DropDownListAlignment
        {
            get { return this.dropDownListAlignment; }
            set { this.dropDownListAlignment = value; }
        }
        #endregion

    }
}
