/*
 * Builds a GTK# combo editor: an entry between two drop-down buttons and two extra button boxes,
 * wrapped in an event box that paints its own border and hover colours. The items come from a
 * MonoValueList, and the current pick lives in m_cachedSelectedIndex. The SelectedIndex,
 * SelectedItem, Value and Text setters all move that index, call SynchronizeText to rewrite the
 * entry, and raise ValueChanged, SelectionChanged and TextChanged. DropDown creates a new
 * PopupComboEditor on each call, places it below or above the entry, and a click in it feeds back
 * through SelectedIndex. The nested ObjectCollection keeps its own list, inserts in sorted order
 * when Sorted is set, and refuses changes while a DataSource is bound.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Text;
using System.Globalization;
using System.IO;
using System.Resources;
using System.Windows.Forms;
using System.Xml.Serialization;
using Gdk;
using Gtk;
using Cairo;
using Allabex.Core.MonoControls.Utils;
using Point = Cairo.Point;
using Rectangle = System.Drawing.Rectangle;
using Size = System.Drawing.Size;

namespace Allabex.Core.MonoControls.MonoGtkEditors
{
	/// <summary>
	/// Holds the pick as a position in m_cachedSelectedIndex, where -1 means nothing is selected;
	/// the entry text, the popup's highlighted row and every selection event follow that field.
	/// </summary>
	public class MonoComboEditor : MonoTextEditorControlBase, ISupportInitialize
	{
		/// <summary>The designer's BeginInit/EndInit: the combo defers nothing while its properties are set.</summary>
		void ISupportInitialize.BeginInit()
		{
		}

		void ISupportInitialize.EndInit()
		{
		}

		#region Private Members

	    /// <summary>
	    /// Its height of 20 sets the height of both drop buttons and the width of the left one,
	    /// which makes the left button square.
	    /// </summary>
	    private readonly Size m_defaultSize = new Size(100, 20);
        private MonoAutoCompleteSource m_autoCompleteSource = MonoAutoCompleteSource.None;
        /// <summary>
        /// Only ObjectCollection reads or changes this field, clearing it and shifting it on
        /// removal; the public SelectedIndex reads m_cachedSelectedIndex.
        /// </summary>
        private int m_selectedIndex = -1;
        private readonly HBox m_leftButtons;
        private readonly HBox m_rightButtons;
		private readonly BorderlessEntry m_entry;
		private readonly EventBoxButton m_buttonlistright;
		private readonly EventBoxButton m_buttonlistleft;
		private readonly EventBox m_mainContainer;
        /// <summary>
        /// DropDown replaces this with a new popup on every call, and it subscribes that popup's
        /// Closed and Clicked events.
        /// </summary>
        private PopupComboEditor m_listwindow;
		private MonoUIElementButtonStyle m_buttonStyle;
		private MonoValueList m_monoValueList;
		private MonoButtonAlignment m_dropdownButtonAlignment;
		private MonoButtonDisplayStyle m_dropdownButtonDisplayStyle;
		private MonoDropDownStyle m_dropdownStyle;
		/// <summary>
		/// DropDown sets this after running the popup, and CloseUp clears it; both the popup's
		/// Closed event and an item click reach CloseUp.
		/// </summary>
		private bool m_droppeddown;
		/// <summary>
		/// Counts nested BeginUpdate calls; EndUpdate decrements it, and UpdateNeeded is true only
		/// when it is back at zero.
		/// </summary>
		private int m_updateCount;
		private MonoAutoCompleteMode m_autoCompleteMode;
        /// <summary>
        /// No constructor line sets this, so it starts at the int default of 0, not -1.
        /// </summary>
        private int m_cachedSelectedIndex;
		private bool m_sorted;

	    /// <summary>
	    /// RefreshItems reads this as its fallback source of items and then sets it to null.
	    /// </summary>
	    private ObjectCollection m_itemsCollection;
	    /// <summary>
	    /// A height of 20 pixels, used both for the control's starting Height and for each row of
	    /// the popup list.
	    /// </summary>
	    private const int PropItemHeight = 20;

		#endregion

		#region Constructors

		/// <summary>
		/// Packs children left to right: left button box, left drop button, entry, right drop
		/// button, right button box. Only the entry expands and fills.
		/// </summary>
		public MonoComboEditor()
		{
            Name = "MonoComboEditor";

            // create the control editor container
		    var m_container = new HBox {Name = "m_container"};

            // create the left buttons container
		    m_leftButtons = new HBox {Name = "m_LeftButtons"};
		    // With expand and fill both false, the box keeps only its requested width, and the
		    // entry takes the rest.
		    m_container.PackStart(m_leftButtons, false, false, 0);

            // create the left DropDown button
		    m_buttonlistleft = new EventBoxButton
		    {
		        BorderEdges = BorderEdges.Right,
		        Name = "m_buttonlistleft",
		        HeightRequest = m_defaultSize.Height,
		        WidthRequest = m_defaultSize.Height,
		        Visible = false,
		        NoShowAll = true,
		        Pixbuf =
		            Pixbuf.LoadFromResource("Allabex.Core.MonoControls.Images.DropDownComboEditor.png")
		    };
            // Every part of the control shares the same enter and leave handlers. Pointing at any
            // one part therefore highlights the whole control.
            m_buttonlistleft.EnterNotifyEvent += HandleEnterNotifyEvent;
            m_buttonlistleft.LeaveNotifyEvent += HandleLeaveNotifyEvent;
			m_buttonlistleft.Clicked += ListDropDown;
			m_container.PackStart(m_buttonlistleft, false, false, 0);

            // create the main template control editor
			m_entry = new BorderlessEntry {CanFocus = true, Name = "m_controleditor"};
			// Each text insertion in the entry raises TextChanged, with the entry and the GTK
			// arguments as sender and args instead of this control.
			m_entry.TextInserted += new TextInsertedHandler(m_controleditor_TextInserted);
			m_container.PackStart(m_entry, true, true, 0);

            // create the right DropDown button
		    m_buttonlistright = new EventBoxButton
		    {
		        BorderEdges = BorderEdges.Left,
		        BorderWidth = 1,
		        Name = "m_buttonlistright",
		        HeightRequest = m_defaultSize.Height,
		        WidthRequest = 16,
		        Pixbuf =
		            Pixbuf.LoadFromResource("Allabex.Core.MonoControls.Images.DropDownComboEditor.png")
		    };
            m_buttonlistright.EnterNotifyEvent += HandleEnterNotifyEvent;
            m_buttonlistright.LeaveNotifyEvent += HandleLeaveNotifyEvent;
			m_buttonlistright.Clicked += ListDropDown;
			m_container.PackStart(m_buttonlistright, false, false, 0);

            // create the right buttons container
		    m_rightButtons = new HBox {Name = "m_RightButtons"};
		    m_container.PackStart(m_rightButtons, false, false, 0);

            // initiate the control formatting
			m_entry.ModifyBase(StateType.Normal, new Gdk.Color(234, 242, 251));
			m_entry.ModifyBase(StateType.Selected, new Gdk.Color(255,255,255));
			m_entry.ModifyBg(StateType.Active, new Gdk.Color(255, 255, 255));
            m_entry.EnterNotifyEvent += HandleEnterNotifyEvent;
            m_entry.LeaveNotifyEvent += HandleLeaveNotifyEvent;

            // create the main container
		    m_mainContainer = new EventBox {m_container};
		    m_mainContainer.ModifyBg(StateType.Normal, new Gdk.Color(234, 242, 251));
			m_mainContainer.ModifyBg(StateType.Selected, new Gdk.Color(255,255,255));
			m_mainContainer.ModifyBg(StateType.Active, new Gdk.Color(255, 255, 255));
			// Both the container and the right button get the same grey for the insensitive state,
			// matching the colours the Enabled setter applies.
			m_mainContainer.ModifyBg(StateType.Insensitive, new Gdk.Color(239, 239, 239));
			m_buttonlistright.ModifyBg(StateType.Insensitive, new Gdk.Color(239, 239, 239));
			m_entry.ModifyBase(StateType.Insensitive, new Gdk.Color(239, 239, 239));
            m_mainContainer.ExposeEvent += MainContainerExposeEvent;
            m_mainContainer.EnterNotifyEvent += HandleEnterNotifyEvent;
            m_mainContainer.LeaveNotifyEvent += HandleLeaveNotifyEvent;
            // The event box becomes the only child added to this control; all other widgets sit
            // inside it.
            Add(m_mainContainer);

			m_monoValueList = new MonoValueList();

			m_droppeddown = false;
			// Goes through the DropDownStyle property, which returns early when the value equals
			// the stored style and otherwise sets the entry's editability and focus.
			DropDownStyle = MonoDropDownStyle.DropDown;
			m_dropdownButtonDisplayStyle = MonoButtonDisplayStyle.Always;
			DropDownListAlignment = MonoDropDownListAlignment.Left;
            // The control subscribes its own empty OnDropDown handler, so a subclass can react to
            // every drop-down by overriding it.
            PopupDropDown += OnDropDown;
			// Height uses PropItemHeight. Width goes through the Width property declared below,
			// which also sets DropDownListWidth to 100.
			Height = PropItemHeight;
			Width = 100;
			// Goes through the Font override, which applies the font to the entry only when the
			// reference differs from the current one.
			Font = DefaultFont;
		}


		#endregion

        #region Events

        /// <summary>
        /// No public add or remove is declared for this key here; OnSelectedItemChanged looks up
        /// handlers under it in Events.
        /// </summary>
        private static readonly object EVENT_SELECTEDITEMCHANGED = new object();
        /// <summary>
        /// Raised by the Text, SelectedIndex, SelectedItem and Value setters, and on each text
        /// insertion into the entry.
        /// </summary>
        public event EventHandler TextChanged;

        /// <summary>
        /// Raised at the end of DropDown after the popup has been run and the dropped-down flag
        /// set.
        /// </summary>
        public event EventHandler PopupDropDown;

        private EventHandler m_valueChanged;
        /// <summary>
        /// Backed by a private delegate rather than the Events list; FireSelectionChanged calls it
        /// before the SelectionChanged handlers.
        /// </summary>
        public override event EventHandler ValueChanged { add => m_valueChanged += value; remove => m_valueChanged -= value; }

        public event EventHandler SelectionChanged
        {
            add { Events.AddHandler(EVENT_SELECTIONCHANGED, value); }
            remove { Events.RemoveHandler(EVENT_SELECTIONCHANGED, value); }
        }
        private static readonly object EVENT_SELECTIONCHANGED = new object();

        #endregion

		#region Properties

        #region Overriden Properties

	    /// <summary>
	    /// Disabling paints the entry and the container a flat grey in every state. Enabling
	    /// restores the light blue resting colour and the white hover colour. Only the right drop
	    /// button's Enabled follows the value.
	    /// </summary>
	    public override bool Enabled
	    {
	        get { return base.Enabled; }
	        set
	        {
	            base.Enabled = value;
                if (!value)
                {
                    m_entry.ModifyBase(StateType.Normal, new Gdk.Color(239, 239, 239));
                    m_entry.ModifyBase(StateType.Selected, new Gdk.Color(239, 239, 239));
                    m_entry.ModifyBase(StateType.Insensitive, new Gdk.Color(239, 239, 239));
                    m_mainContainer.ModifyBg(StateType.Active, new Gdk.Color(239, 239, 239));
                    m_mainContainer.ModifyBg(StateType.Normal, new Gdk.Color(239, 239, 239));
                    m_mainContainer.ModifyBg(StateType.Selected, new Gdk.Color(239, 239, 239));
                    m_mainContainer.ModifyBg(StateType.Insensitive, new Gdk.Color(239, 239, 239));
                }
                else
                {
                    m_mainContainer.ModifyBg(StateType.Active, new Gdk.Color(255, 255, 255));
                    m_mainContainer.ModifyBg(StateType.Normal, new Gdk.Color(234, 242, 251));
                    m_mainContainer.ModifyBg(StateType.Selected, new Gdk.Color(255, 255, 255));
                    m_entry.ModifyBase(StateType.Normal, new Gdk.Color(234, 242, 251));
                    m_entry.ModifyBase(StateType.Selected, new Gdk.Color(255, 255, 255));
                }
                m_buttonlistright.Enabled = value;
	                
	        }
	    }

        /// <summary>
        /// Turning sorting on is refused while a DataSource is set. Any real change rebuilds the
        /// items through RefreshItems and then clears the selection to -1.
        /// </summary>
        [DefaultValue(false)]
        public bool Sorted
        {
            get
            {
                return m_sorted;
            }
            set
            {
                if (m_sorted == value)
                {
                    return;
                }
                if (DataSource != null)
                {
                    if (value)
                    {
                        throw new ArgumentException("ComboBoxSortWithDataSource");
                    }
                }
                m_sorted = value;
                RefreshItems();
                SelectedIndex = -1;
            }
        }

        public override System.Drawing.Font Font
        {
            get
            {
                return base.Font;
            }
            set
            {
                // The check compares references, so an equal but separate Font instance is still
                // converted and applied to the entry.
                if (!ReferenceEquals(Font, value))
                {
                    base.Font = value;
                    m_entry.ModifyFont(FontUtils.WinFontToMonoFont(value));
                }
            }
        }

        #endregion

        #region Public Properties

        /// <summary>
        /// Stored only; nothing here reads it back.
        /// </summary>
        public MonoUIElementButtonStyle ButtonStyle
        {
            get
            {
                return m_buttonStyle;
            }
            set
            {
                if (m_buttonStyle == value)
                {
                    return;
                }
                m_buttonStyle = value;
            }
        }

        public object DataSource
	    {
	        get
	        {
	            return base.DataSource;
	        }
	        set
	        {
	            base.DataSource = value;
	        }
	    }

        /// <summary>
        /// Left shows the left button and hides the right one; every other value shows the right
        /// button. NoShowAll is switched together with Visible, so a later ShowAll keeps the hidden
        /// button hidden.
        /// </summary>
        public MonoButtonAlignment DropDownButtonAlignment
		{
			get
			{
				return m_dropdownButtonAlignment;
			}
			set
			{
				if (m_dropdownButtonAlignment == value)
				{
					return;
				}
				m_dropdownButtonAlignment = value;
				if (value == MonoButtonAlignment.Left)
				{
					m_buttonlistleft.NoShowAll = false;
					m_buttonlistleft.Visible = true;
					m_buttonlistright.NoShowAll = true;
                    m_buttonlistright.Visible = false;
				}
				else
				{
                    m_buttonlistright.NoShowAll  = false;
                    m_buttonlistright.Visible = true;
                    m_buttonlistleft.NoShowAll = true;
                    m_buttonlistleft.Visible = false;
				}
			}
		}

		/// <summary>
		/// Stored only; no code here reads it to show or hide the buttons.
		/// </summary>
		public MonoButtonDisplayStyle DropDownButtonDisplayStyle
		{
			get
			{
				return m_dropdownButtonDisplayStyle;
			}
			set
			{
				if (m_dropdownButtonDisplayStyle == value)
				{
					return;
				}
				m_dropdownButtonDisplayStyle = value;
			}
		}

		public MonoDropDownListAlignment DropDownListAlignment { get; set; }

        private int m_dropDownListWidth;
        /// <summary>
        /// The Width setter overwrites this. DropDown passes Width, not this property, to the
        /// popup.
        /// </summary>
        public int DropDownListWidth
        {
            get
            {
                return m_dropDownListWidth;
            }
            set
            {
                m_dropDownListWidth = value;
            }
        }

	    /// <summary>
	    /// This hides the base Width instead of overriding it. Setting it through this type also
	    /// sets DropDownListWidth; setting it through a base-typed reference does not.
	    /// </summary>
	    public int Width
	    {
	        get
	        {
	            return base.Width;
	        }
	        set
	        {
                DropDownListWidth = value;
	            base.Width = value;

	        }
	    }

		/// <summary>
		/// Besides configuring the entry here, the style is read by GetText and the Text setter,
		/// which blank the text in DropDownList with no selection, and by the AutoCompleteMode
		/// check.
		/// </summary>
		public virtual MonoDropDownStyle DropDownStyle
		{
			get
			{
				return m_dropdownStyle;
			}
			set
			{
				if (m_dropdownStyle == value)
				{
					return;
				}
				switch (value)
				{
				    case MonoDropDownStyle.Simple:
				        // Simple and DropDownList both make the entry read-only; only DropDown allows typing. A list
				        // takes the focus (its pick is written back when the focus leaves it).
				        m_entry.IsEditable = false;
                        m_entry.CanFocus = false; 
				        break;
				    case MonoDropDownStyle.DropDown:
				        m_entry.IsEditable = true;
                        m_entry.CanFocus = true; 
				        break;
				    // The entry cannot be edited but can still take the focus, so DropDown can
				    // grab the focus for it.
				    case MonoDropDownStyle.DropDownList:
				        m_entry.IsEditable = false;
                        m_entry.CanFocus = true; 
				        break;
				}
				m_dropdownStyle = value;
			}
		}

		/// <summary>
		/// Setting true runs DropDown and false runs CloseUp; setting the current value does
		/// nothing.
		/// </summary>
		public bool DroppedDown
		{
			get
			{
				return m_droppeddown;
			}
			set
			{
				if (DroppedDown == value)
				{
				    return;
				}
			    if (value)
			    {
			        DropDown();
			    }
			    else
			    {
			        CloseUp();
			    }
			}
		}

        /// <summary>
        /// Provides the ability to customize the appearance of the items in the drop down
        /// </summary>
        public MonoAppearanceBase ItemAppearance { get; set; }

		/// <summary>
		/// These are the value list's items, not the nested ObjectCollection, so every index-based
		/// member here resolves against MonoValueList.
		/// </summary>
		public virtual MonoValueListItemsCollection Items
		{
			get
			{
				return this.MonoValueList.ValueListItems;
			}
		}

		/// <summary>
		/// Accepts 1 to 100 and throws outside that range. The value is passed to each popup
		/// DropDown creates.
		/// </summary>
		public int MaxDropDownItems
		{
			get
			{
				return this.MonoValueList.MaxDropDownItems;
			}
			set
			{
				if (this.MonoValueList.MaxDropDownItems == value)
				{
					return;
				}
				if (value < 1 || value > 100)
				{
				    throw new ArgumentOutOfRangeException("LE_V2_Exception_14");
				}
				this.MonoValueList.MaxDropDownItems = value;
			}
		}

		public override int SelectedIndex
		{
			get
			{
                return m_cachedSelectedIndex;
			}
			set
			{
				int selectedIndex = m_cachedSelectedIndex;
				// -1 clears the selection; an index at or beyond Count is ignored and raises no event.
				// SelectionChanged is raised even when the index is unchanged, but TextChanged is not.
				if (value == -1)
					m_cachedSelectedIndex = -1;
				else if (Items.Count > value)
				{	
                    // Writing Text runs the Text setter while the old index is still cached, and
                    // that setter can itself raise SelectionChanged and TextChanged.
                    Text = Items[value].DisplayText;
					// Read after the write above, so the TextChanged test below compares against
					// the item's display text.
					string oldText = Text;
                    m_cachedSelectedIndex = value;
                    SynchronizeText();
                    FireSelectionChanged(new EventArgs());
					if (selectedIndex == m_cachedSelectedIndex)
					{
						return;
					}
					if (oldText != GetText() && TextChanged != null)
					{
						TextChanged(this, new EventArgs());
					}
				}
			}
		}

		/// <summary>
		/// If the items have been emptied while an index is still cached, the getter resets the
		/// index to -1 and returns null; that reset raises no event.
		/// </summary>
		public MonoValueListItem SelectedItem
		{
			get
			{
				if (SelectedIndex != -1)
				{
                    if (Items.Count == 0)
                    {
                        SelectedIndex = -1;
                        return null;
                    }
					return Items[SelectedIndex];
				}
			    return null;
			}
			// Null with no current selection is a no-op. Otherwise the index becomes the item's
			// position, the text is resynchronised and SelectionChanged is raised even when the
			// index is unchanged. TextChanged follows only if both the index and the text changed.
			set
			{
				int selectedIndex = m_cachedSelectedIndex;
                string oldText = GetText();

                if (value == null)
                {
                    if (m_cachedSelectedIndex == -1)
                    {
                        return;
                    }
                    m_cachedSelectedIndex = -1;
                }
                else
                {
                    m_cachedSelectedIndex = Items.IndexOf(value);
                }
                SynchronizeText();
			    FireSelectionChanged(new EventArgs());
				if (selectedIndex == m_cachedSelectedIndex)
				{
					return;
				}
                if (oldText != GetText() && TextChanged != null)
                {
                    TextChanged(this, new EventArgs());
                }
			}
		}

        /// <summary>
        /// The getter returns the entry's text, not the base text field that GetText returns.
        /// </summary>
        public override string Text
		{
			get 
			{
                return m_entry.Text;
			}
			set
			{
                bool selectionChanged = false;
				try
				{
				    // Returns without events only when both the base text and the entry already
				    // equal the value.
				    if (value == GetText() && m_entry.Text == value)
				        return;
                    selectionChanged = true;
                    // In DropDownList with no selection the base text is set to empty, while the
                    // entry still receives the value on the next step.
                    if (DropDownStyle == MonoDropDownStyle.DropDownList && m_cachedSelectedIndex == -1)
                    {
                        SetText(string.Empty);
                    }
                    else
                    {
                        SetText(value);
                    }
                    m_entry.Text = value;
                    FireSelectionChanged(new EventArgs());
				}
				finally
				{
				    // TextChanged is raised from finally, so it fires once the early-return check
				    // has passed, even if a later step throws.
				    if (selectionChanged)
				    {
				        if (TextChanged != null)
				        {
				            TextChanged(this, new EventArgs());
				        }
				    }
				}
			}
		}

        /// <summary>
        /// The getter indexes the value list with the current SelectedIndex and returns that item's
        /// DataValue.
        /// </summary>
        public object Value
        {
            get
            {
                return this.MonoValueList.ValueListItems[SelectedIndex].DataValue;
            }
            set
            {
                string oldText = GetText();
                int oldIndex = m_cachedSelectedIndex;

                // Null or DBNull with no selection and an empty text is a no-op. With a selection,
                // the value goes on to the lookup, which finds the index for it.
                if ((value == null) || (value==DBNull.Value))
                    if ((oldIndex == -1) && string.IsNullOrEmpty(oldText))
                        return;

                m_cachedSelectedIndex = GetIndexFromDataValue(value);
                // Unlike the SelectedIndex and SelectedItem setters, this raises SelectionChanged
                // only when the index really changes.
                if (oldIndex != m_cachedSelectedIndex)
                    FireSelectionChanged(new EventArgs());
                SynchronizeText();
                if (GetText() != oldText && TextChanged != null)
                {
                    TextChanged(this, new EventArgs());
                }
            }
        }

		/// <summary>
		/// Items, MaxDropDownItems, FindString, SynchronizeText and the popup's item list all read
		/// whatever list is assigned here.
		/// </summary>
		public virtual MonoValueList MonoValueList
		{
			get
			{
				return m_monoValueList;
			}
			set
			{
				if (m_monoValueList == value)
				{
					return;
				}
				m_monoValueList = value;
			}
		}

		[Browsable(true)]
		[EditorBrowsable(EditorBrowsableState.Always)]
		[DefaultValue(MonoAutoCompleteMode.None)]
		public MonoAutoCompleteMode AutoCompleteMode
		{
			get
			{
				return m_autoCompleteMode;
			}
			// In DropDownList only None is allowed unless the source is already ListItems. The
			// check uses the current style and source, so set AutoCompleteSource before
			// AutoCompleteMode.
			set
			{
				if (DropDownStyle == MonoDropDownStyle.DropDownList && AutoCompleteSource != MonoAutoCompleteSource.ListItems && value != MonoAutoCompleteMode.None)
				{
                    throw new NotSupportedException("ComboBoxAutoCompleteModeOnlyNoneAllowed");
				}
				m_autoCompleteMode = value;
			}
		}

		[Browsable(true)]
		[DefaultValue(MonoAutoCompleteSource.None)]
		[EditorBrowsable(EditorBrowsableState.Always)]
		public MonoAutoCompleteSource AutoCompleteSource
		{
			get
			{
				return m_autoCompleteSource;
			}
			// No check here; a later change of the source does not recheck the mode already set.
			set
			{
				m_autoCompleteSource = value;
			}
		}



		#endregion
		#endregion

        #region Overriden Methods

        /// <summary>
        /// Applies the same grey or resting and hover colours as the Enabled setter, updates the
        /// right button, then lets the base class raise its notification.
        /// </summary>
        protected override void OnEnabledChanged(EventArgs e)
        {
            if (!Enabled)
            {
                m_entry.ModifyBase(StateType.Normal, new Gdk.Color(239, 239, 239));
                m_entry.ModifyBase(StateType.Selected, new Gdk.Color(239, 239, 239));
                m_entry.ModifyBase(StateType.Insensitive, new Gdk.Color(239, 239, 239));
                m_mainContainer.ModifyBg(StateType.Active, new Gdk.Color(239, 239, 239));
                m_mainContainer.ModifyBg(StateType.Normal, new Gdk.Color(239, 239, 239));
                m_mainContainer.ModifyBg(StateType.Selected, new Gdk.Color(239, 239, 239));
                m_mainContainer.ModifyBg(StateType.Insensitive, new Gdk.Color(239, 239, 239));
            }
            else
            {
                m_mainContainer.ModifyBg(StateType.Active, new Gdk.Color(255, 255, 255));
                m_mainContainer.ModifyBg(StateType.Normal, new Gdk.Color(234, 242, 251));
                m_mainContainer.ModifyBg(StateType.Selected, new Gdk.Color(255, 255, 255));
                m_entry.ModifyBase(StateType.Normal, new Gdk.Color(234, 242, 251));
                m_entry.ModifyBase(StateType.Selected, new Gdk.Color(255, 255, 255));
            }
            m_buttonlistright.Enabled = Enabled;
            base.OnEnabledChanged(e);
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// Delegates the search to the value list; the result is whatever that list returns.
        /// </summary>
        public virtual int FindString(string s)
		{
			return this.MonoValueList.FindString(s);
		}

        /// <summary>
        /// In DropDownList with no selection, the base text field is cleared before the base call,
        /// so callers get an empty string.
        /// </summary>
        protected override string GetText()
        {
            if (DropDownStyle == MonoDropDownStyle.DropDownList && m_cachedSelectedIndex == -1)
            {
                textValue = string.Empty;
            }
            return base.GetText();
        }

	    /// <summary>
	    /// Writes the selected item's text, or an empty string, into both the base text and Text.
	    /// For example, if index 1's text is "Blue" and the entry already shows "Blue", the Text
	    /// setter returns early and no events are raised.
	    /// </summary>
	    internal void SynchronizeText()
        {
            var vl = MonoValueList;
            if (vl == null)
                return;
            string t = m_cachedSelectedIndex != -1 ? vl.GetText(m_cachedSelectedIndex) : string.Empty;
            SetText(t);
            Text = t;
        }

        /// <summary>
        /// The value list's GetText fills the index by reference, and its returned text is ignored.
        /// The index stays -1 when there is no list, or when that call leaves it unchanged.
        /// </summary>
        internal int GetIndexFromDataValue(object dataValue)
        {
            if (m_monoValueList == null)
                return -1;
            int index = -1;
            m_monoValueList.GetText(dataValue, ref index);
            return index;
        }

        private string NativeGetItemText(int index)
        {
            string text = string.Empty;
            return text;
        }

        private void NativeClear()
        {
        }

        private int NativeAdd(object item)
        {
            int num = 0;
            return num;
        }

        private int NativeInsert(int index, object item)
        {
            int num = 0;
            return num;
        }

        /// <summary>
        /// In DropDownList, removing the item that is currently shown triggers a repaint of the
        /// control.
        /// </summary>
        private void NativeRemoveAt(int index)
        {
            if (DropDownStyle == MonoDropDownStyle.DropDownList && SelectedIndex == index)
                Invalidate();
        }


		/// <summary>
		/// Each call must be paired with EndUpdate, or m_updateCount stays above zero and
		/// UpdateNeeded keeps returning false.
		/// </summary>
		public void BeginUpdate()
		{
			m_updateCount++;
            BeginUpdateInternal();
		}

		public void EndUpdate()
		{
			// Only decrements the counter; nothing here repaints or refreshes when the count
			// returns to zero.
			m_updateCount--;
		}

		/// <summary>
		/// Only clears the flag. Closing the popup window is handled by the popup, whose Closed
		/// event also leads here.
		/// </summary>
		public void CloseUp()
		{
			m_droppeddown = false;
		}

		/// <summary>
		/// Configures a new popup with the items, row height, item limit, selection and this
		/// control's Width, then positions it on the screen by the entry's window origin.
		/// </summary>
		public void DropDown()
		{
            if (m_entry.CanFocus)
                m_entry.GrabFocus();
            m_listwindow = new PopupComboEditor();
            m_listwindow.Closed += PopupClosed;
            m_listwindow.Items = m_monoValueList.ValueListItems;
            m_listwindow.Clicked += ListWindowItemClicked;
            m_listwindow.DropDownListItemHeight = PropItemHeight;
		    m_listwindow.MaxDropDownItems = MaxDropDownItems;
            m_listwindow.SelectedIndex = SelectedIndex;
            m_listwindow.DropDownListWidth = Width;
            int x, y;
            m_entry.GdkWindow.GetOrigin(out x, out y);
            // Places the popup above the entry when it would run past the bottom of the screen.
            // Example: entry at y=700, Height 20, popup 100 high, screen 768 high; 820 > 768, so y
            // becomes 600. Otherwise y becomes 720.
            if (y + Height + m_listwindow.HeightRequest > m_mainContainer.Display.DefaultScreen.Height)
                y -= m_listwindow.HeightRequest;
            else
                y += Height;

            // Shifts left when the popup would pass the right edge. Example: x=950, popup 150
            // wide, Width 100, screen 1024; 1100 > 1024, so x drops by 50-5=45, to 905.
            if (x + m_listwindow.WidthRequest > m_mainContainer.Display.DefaultScreen.Width)
                x -= Math.Abs(m_listwindow.WidthRequest - Width) - 5;

            m_listwindow.Move(x, y);
            m_listwindow.Run();
			m_droppeddown = true;
            if (PopupDropDown != null)
                PopupDropDown(this, new EventArgs());
		}

		/// <summary>
		/// An empty hook run on every PopupDropDown, meant for subclasses to override.
		/// </summary>
		protected virtual void OnDropDown(object sender, EventArgs e)
		{
		}

        /// <summary>
        /// Maps the clicked item back to its index in the value list and selects it. The base
        /// value-changed notification runs even when no item came with the click, and the drop-down
        /// flag is then cleared.
        /// </summary>
        private void ListWindowItemClicked(object sender, ListItemClickEventArgs e)
        {
            MonoValueListItem item = e.Item;
            if(item != null )
            {
                int index = this.MonoValueList.ValueListItems.IndexOf(item);
                SelectedIndex = index;
            }
            OnSelectedValueChanged(e);
            CloseUp();
        }


        /// <summary>
        /// Rebuilds the items from the DataManager when one is bound, or else from the previously
        /// held ObjectCollection, inside BeginUpdate and EndUpdate. It then restores the selection
        /// from the DataManager's position, or from the index saved on entry.
        /// </summary>
        protected override void RefreshItems()
        {
            int num = SelectedIndex;
            ObjectCollection itemsCollection = m_itemsCollection;
            m_itemsCollection = null;
            object[] array = null;
            if (DataManager != null && DataManager.Count != -1)
            {
                array = new object[DataManager.Count];
                for (int i = 0; i < array.Length; i++)
                {
                    array[i] = DataManager[i];
                }
            }
            else if (itemsCollection != null)
            {
                array = new object[itemsCollection.Count];
                itemsCollection.CopyTo(array, 0);
            }
            BeginUpdate();
            try
            {
                if (IsHandleCreated)
                {
                    NativeClear();
                }
                if (array != null)
                {
                    Items.AddRange(array);
                }
                // A bound list decides the selection by its current position; without one, the
                // index saved before the rebuild is put back.
                SelectedIndex = ((DataManager == null) ? num : DataManager.Position);
            }
            finally
            {
                EndUpdate();
            }
        }

        /// <summary>
        /// Sets Text to the selected item's text as given by GetItemText, or to null when nothing
        /// is selected or the item is null.
        /// </summary>
        private void UpdateText()
        {
            string text = null;
            if (SelectedIndex != -1)
            {
                object item = Items[SelectedIndex];
                if (item != null)
                {
                    text = GetItemText(item);
                }
            }
            Text = text;
        }

        private void m_controleditor_TextInserted(object o, TextInsertedArgs args)
        {
            if (TextChanged != null)
                TextChanged(o, args);
        }

        /// <summary>
        /// Switches the container and the entry to their white hover colours; the leave handler
        /// puts both back to Normal.
        /// </summary>
        private void HandleEnterNotifyEvent(object o, EnterNotifyEventArgs args)
        {
            m_mainContainer.State = StateType.Selected;
            m_entry.State = StateType.Selected;
        }

        private void HandleLeaveNotifyEvent(object o, LeaveNotifyEventArgs args)
        {
            m_mainContainer.State = StateType.Normal;
            m_entry.State = StateType.Normal;
        }


        /// <summary>
        /// Strokes a one-pixel light blue rectangle with antialiasing off, so the line lands on
        /// whole pixels.
        /// </summary>
        private void MainContainerExposeEvent(object sender, ExposeEventArgs args)
        {
            var widget = sender as Widget;
            using (Context ctx = CairoHelper.Create(widget.GdkWindow))
            {
                ctx.Antialias = Antialias.None;
                ctx.LineWidth = 1;
                ctx.SetSourceRGB(0.6705882352941176, 0.7568627450980392, 0.8705882352941177);
                // Width-1 and Height-1 keep the right and bottom edges inside the allocation
                // instead of one pixel past it.
                ctx.Rectangle(CairoUtil.ZeroPoint.X, CairoUtil.ZeroPoint.Y, widget.Allocation.Width - 1, widget.Allocation.Height - 1);
                ctx.Stroke();
            }
        }

        private void ListDropDown(object sender, EventArgs e)
		{
			DropDown();
		}

        private void PopupClosed(object o, EventArgs args)
        {
            CloseUp();
        }

		/// <summary>
		/// Looks up handlers under EVENT_SELECTEDITEMCHANGED; SetItemInternal calls this when the
		/// selected item is replaced by one with the same text.
		/// </summary>
		protected virtual void OnSelectedItemChanged(EventArgs e)
		{
			EventHandler handler = (EventHandler)Events[EVENT_SELECTEDITEMCHANGED];
			if (handler == null)
				return;
			handler(this, e);
		}

		/// <summary>
		/// Every mutating member of ObjectCollection calls this first, so item lists cannot be
		/// edited while a DataSource is bound.
		/// </summary>
		private void CheckNoDataSource()
		{
			if (DataSource != null)
			{
                throw new ArgumentException("DataSourceLocksItems");
			}
		}

		internal bool UpdateNeeded()
		{
			return m_updateCount == 0;
		}

		/// <summary>
		/// Raises ValueChanged first and the SelectionChanged handlers from the Events list second,
		/// in that fixed order.
		/// </summary>
		protected internal virtual void FireSelectionChanged(EventArgs e)
		{
            // A pick is the combo's value changing: ValueChanged comes with SelectionChanged.
            if (m_valueChanged != null)
                m_valueChanged(this, e);
            EventHandler handler = (EventHandler)Events[EVENT_SELECTIONCHANGED];
            if (handler == null)
                return;
            handler(this, e);
		}


        #region Data Source

        /// <summary>
        /// Puts null items first, two nulls being equal. Other items are compared by GetItemText
        /// under the current culture with StringSort, which places hyphens and apostrophes as
        /// symbols ahead of letters.
        /// </summary>
        private sealed class ItemComparer : IComparer
        {
            private readonly MonoComboEditor comboBox;
            public ItemComparer(MonoComboEditor comboBox)
            {
                this.comboBox = comboBox;
            }
            public int Compare(object item1, object item2)
            {
                if (item1 == null)
                {
                    if (item2 == null)
                    {
                        return 0;
                    }
                    return -1;
                }
                if (item2 == null)
                {
                    return 1;
                }
                return System.Windows.Forms.Application.CurrentCulture.CompareInfo.Compare(comboBox.GetItemText(item1), comboBox.GetItemText(item2), CompareOptions.StringSort);
            }
        }


        /// <summary>
        /// If Sorted is on, a new source is reset to null and the change is refused. A null source
        /// clears the selection and the items. The base notification runs only when unsorted, and
        /// the items are rebuilt after that.
        /// </summary>
        protected override void OnDataSourceChanged(EventArgs e)
        {
            if (Sorted && DataSource != null)
            {
                DataSource = null;
                throw new InvalidOperationException("ComboBoxDataSourceWithSort");
            }
            if (DataSource == null)
            {
                BeginUpdate();
                SelectedIndex = -1;
                Items.Clear();
                EndUpdate();
            }
            if (!Sorted)
                base.OnDataSourceChanged(e);
            RefreshItems();
        }


        /// <summary>
        /// An IList over a lazily created ArrayList, tied to its owning combo for data-source
        /// checks, sorting and selection bookkeeping.
        /// </summary>
        [ListBindable(false)]
        public class ObjectCollection : IList
        {
            #region Constructors

            public ObjectCollection(MonoComboEditor owner)
            {
                this.owner = owner;
            }

            #endregion

            #region Methods

            public int Add(object item)
            {
                owner.CheckNoDataSource();
                int index = AddInternal(item);
                return index;
            }

            /// <summary>
            /// When unsorted, the item is appended and its index is Count-1. When sorted,
            /// BinarySearch gives the insertion point by complement: with ["a","c"], adding "b"
            /// returns ~1, so it goes in at 1. If the follow-up native call throws, the item is
            /// removed again.
            /// </summary>
            private int AddInternal(object item)
            {
                if (item == null)
                    throw new ArgumentNullException("item");
                int index = -1;
                if (!owner.m_sorted)
                {
                    InnerList.Add(item);
                }
                else
                {
                    index = InnerList.BinarySearch(item, Comparer);
                    if (index < 0)
                        index = ~index;
                    InnerList.Insert(index, item);
                }
                var success = false;
                try
                {
                    if (owner.m_sorted)
                    {
                        if (owner.IsHandleCreated)
                            owner.NativeInsert(index, item);
                    }
                    else
                    {
                        index = InnerList.Count - 1;
                        if (owner.IsHandleCreated)
                            owner.NativeAdd(item);
                    }
                    success = true;
                }
                finally
                {
                    if (!success)
                    {
                        // Removes the first equal item, which is the one just added unless an
                        // equal item already sat earlier in the list.
                        InnerList.Remove(item);
                    }
                }
                return index;
            }

            int IList.Add(object item)
            {
                return Add(item);
            }

            /// <summary>
            /// Checks the data source once and batches all additions in one BeginUpdate and
            /// EndUpdate pair.
            /// </summary>
            public void AddRange(object[] items)
            {
                owner.CheckNoDataSource();
                owner.BeginUpdate();
                try
                {
                    AddRangeInternal(items);
                }
                finally
                {
                    owner.EndUpdate();
                }
            }

            /// <summary>
            /// Items are added one at a time. A null item throws midway and leaves the items before
            /// it in the list.
            /// </summary>
            internal void AddRangeInternal(IList items)
            {
                if (items == null)
                    throw new ArgumentNullException("items");
                foreach (object current in items)
                    AddInternal(current);
            }

            public void Clear()
            {
                owner.CheckNoDataSource();
                ClearInternal();
            }

            /// <summary>
            /// Resets m_selectedIndex only; the combo's m_cachedSelectedIndex is left unchanged.
            /// </summary>
            internal void ClearInternal()
            {
                if (owner.IsHandleCreated)
                    owner.NativeClear();
                InnerList.Clear();
                owner.m_selectedIndex = -1;
            }

            public bool Contains(object value)
            {
                return IndexOf(value) != -1;
            }

            public void CopyTo(object[] destination, int arrayIndex)
            {
                InnerList.CopyTo(destination, arrayIndex);
            }

            void ICollection.CopyTo(Array destination, int index)
            {
                InnerList.CopyTo(destination, index);
            }

            public IEnumerator GetEnumerator()
            {
                return InnerList.GetEnumerator();
            }

            /// <summary>
            /// A null value throws, so Contains(null) throws too.
            /// </summary>
            public int IndexOf(object value)
            {
                if (value == null)
                    throw new ArgumentNullException("value");
                return InnerList.IndexOf(value);
            }

            /// <summary>
            /// Accepts an index from 0 to Count inclusive, where Count appends. When sorted, the
            /// index is ignored and Add places the item in order.
            /// </summary>
            public void Insert(int index, object item)
            {
                owner.CheckNoDataSource();
                if (item == null)
                    throw new ArgumentNullException("item");
                if (index < 0 || index > InnerList.Count)
                    throw new ArgumentOutOfRangeException("index", "InvalidArgument");
                if (owner.m_sorted)
                {
                    Add(item);
                    return;
                }
                InnerList.Insert(index, item);
                if (!owner.IsHandleCreated)
                    return;
                var success = false;
                try
                {
                    owner.NativeInsert(index, item);
                    success = true;
                }
                finally
                {
                    if (!success)
                        InnerList.RemoveAt(index);
                }
            }

            /// <summary>
            /// When no handle exists, removing an item before the stored selection shifts that
            /// selection down by one so it keeps pointing at the same item.
            /// </summary>
            public void RemoveAt(int index)
            {
                owner.CheckNoDataSource();
                if (index < 0 || index >= InnerList.Count)
                    throw new ArgumentOutOfRangeException("index", "InvalidArgument");
                if (owner.IsHandleCreated)
                    owner.NativeRemoveAt(index);
                InnerList.RemoveAt(index);
                if (!owner.IsHandleCreated && index < owner.m_selectedIndex)
                    owner.m_selectedIndex--;
            }

            /// <summary>
            /// An absent value, including null since nulls are never stored, is silently ignored,
            /// unlike IndexOf, which throws on null.
            /// </summary>
            public void Remove(object value)
            {
                int num = InnerList.IndexOf(value);
                if (num == -1)
                    return;
                RemoveAt(num);
            }

            /// <summary>
            /// Replaces the item. If its text differs, ignoring case, from the native text, the
            /// native entry is rebuilt and a selected item is reselected. If the texts match and
            /// the item is selected, only the item-changed and index-changed notifications are
            /// raised.
            /// </summary>
            internal void SetItemInternal(int index, object value)
            {
                if (value == null)
                    throw new ArgumentNullException("value");
                if (index < 0 || index >= InnerList.Count)
                    throw new ArgumentOutOfRangeException("index", "InvalidArgument");
                InnerList[index] = value;
                if (!owner.IsHandleCreated)
                    return;
                bool flag = index == owner.SelectedIndex;
                if (string.Compare(owner.GetItemText(value), owner.NativeGetItemText(index), true, CultureInfo.CurrentCulture) != 0)
                {
                    owner.NativeRemoveAt(index);
                    owner.NativeInsert(index, value);
                    if (flag)
                    {
                        owner.SelectedIndex = index;
                        owner.UpdateText();
                    }
                }
                else
                {
                    if (!flag)
                        return;
                    owner.OnSelectedItemChanged(EventArgs.Empty);
                    owner.OnSelectedIndexChanged(EventArgs.Empty);
                }
            }

            #endregion

            #region Private Members

            private readonly MonoComboEditor owner;
            private ArrayList innerList;
            private IComparer comparer;

            #endregion

            #region Properties

            public int Count
            {
                get
                {
                    return InnerList.Count;
                }
            }

            /// <summary>
            /// The getter throws outside 0 to Count-1. The setter refuses changes while a data
            /// source is bound.
            /// </summary>
            [Browsable(false)]
            [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
            public virtual object this[int index]
            {
                get
                {
                    if (index >= 0 && index < InnerList.Count)
                        return InnerList[index];
                    throw new ArgumentOutOfRangeException("index", "InvalidArgument");
                }
                set
                {
                    owner.CheckNoDataSource();
                    SetItemInternal(index, value);
                }
            }

            /// <summary>
            /// The collection is its own lock object and reports itself as not synchronised, so
            /// callers must lock on it themselves.
            /// </summary>
            object ICollection.SyncRoot
            {
                get
                {
                    return this;
                }
            }

            bool ICollection.IsSynchronized
            {
                get
                {
                    return false;
                }
            }

            bool IList.IsFixedSize
            {
                get
                {
                    return false;
                }
            }

            /// <summary>
            /// The comparer is created on first use and kept, and it reads item texts through the
            /// owning combo.
            /// </summary>
            private IComparer Comparer
            {
                get
                {
                    return comparer ?? (comparer = new ItemComparer(owner));
                }
            }

            /// <summary>
            /// The list is created on first access, so a fresh collection has Count 0 without
            /// allocating until used.
            /// </summary>
            private ArrayList InnerList
            {
                get
                {
                    return innerList ?? (innerList = new ArrayList());
                }
            }

            public bool IsReadOnly
            {
                get
                {
                    return false;
                }
            }

            #endregion
        }

        #endregion

        #endregion

	}
}
