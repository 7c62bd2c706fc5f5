using System;
using System.Security;
using System.Security.Permissions;
using System.Drawing;
using System.ComponentModel;
using System.ComponentModel.Design;
using Allabex.Core.MonoControls.Shared;
using Allabex.Core.MonoControls.AppStyling;
using System.Runtime.Versioning;
using Gtk;

namespace Allabex.Core.MonoControls.MonoGtkEditors
{
    #region MonoCheckEditor Class
    /// <summary>
    /// A check box control which is capable of rendering using the formatting
    /// attributes of an <see cref="Appearance"/> object.
    /// </summary>
    /// <remarks>
    /// <p class="body">The On/Off states of the control are represented by the <see cref="CheckState"/> enumerator.
    /// The <see cref="CheckState"/> property is used to get or set the current On/Off state of the check box. You can also
    /// use the <see cref="Checked"/> property, which is mapped to the <see cref="CheckState"/> property, to set or
    /// retrieve the On/Off state of the check box.</p>
    /// </remarks>
    [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA1724:TypeNamesShouldNotMatchNamespaces")]
    [ToolboxBitmap(typeof(MonoTextEditor), "ToolboxBitmaps.CLR2.UltraCheckEditor.bmp")]
    [DefaultProperty("Checked")]
    [DefaultEvent("CheckedChanged")]
    [DefaultBindingProperty("CheckedValue")]
    public class MonoCheckEditor :
        MonoControlBase,
        IMonoProvidesEmbeddableEditor,
        System.ComponentModel.ISupportInitialize
    {
        #region Constants
        
        private Color transparentColor = Color.Transparent;

        private bool useMnemonics = defaultUseMnemonics;
        private const bool defaultUseMnemonics = false;
        
        private static readonly object EVENT_BEFORECHECKSTATECHANGED = new object();
        private static readonly object EVENT_AFTERCHECKSTATECHANGED = new object();
        private static readonly object EVENT_VALIDATECHECKSTATE = new object();
        private static readonly object EVENT_CHECKEDCHANGED = new object();
        private static readonly object EVENT_CHECKEDVALUECHANGED = new object();
        private static readonly object EVENT_CHECKSTATECHANGED = new object();

        private object checkedValue = false;

        private Color backColorInternal = Color.Empty;

        // Keeps track of the size when AutoSize was set to false.
        private Size nonAutoSize = System.Drawing.Size.Empty;
        #endregion //Constants

        #region Private Variables
        
        private System.ComponentModel.Container components;

        private Gtk.CheckButton checkEditor;
        private Gtk.CheckButton providedEditor;

        private SubObjectPropChangeEventHandler spcEventHandler = null;

        private MonoAppearanceHolder appearanceHolder = null;

        private bool lastCheckedValue;

        private MonoUIElementButtonStyle buttonStyle;

        // The check state is held internally while entering edit mode.
        private CheckState checkState = CheckState.Unchecked;

        private bool isEnteringEditMode = false;
        private bool isInitializing = false;

        private MonoAppearanceBase hotTrackingAppearance;
        
        private MonoAppearanceBase checkedAppearance;
        
        private MonoAppearanceBase indeterminateAppearance;

        private ContentAlignment checkAlign = ContentAlignment.MiddleLeft;
        private MonoEditCheckStyle style;
        private bool threeState = false;

        private object dataFilter;
        #endregion // Private Variables
        
        #region Properties

        #region Public Properties

        object IMonoProvidesEmbeddableEditor.Editor
        {
            get
            {
                return null;
            }
        }

        /// <summary>
        /// Returns or sets the background color for the control.
        /// </summary>
        public override System.Drawing.Color BackColor
        {
            get
            {
                return base.BackColor;
            }
            set
            {
                base.BackColor = value;

                // base.BackColor may reset the internal back color, therefore the local
                // value is set after calling base.BackColor
                this.BackColorInternal = value;
            }
        }

        internal bool IsDesignMode
        {
            get { return false; }
        }

        internal Gtk.CheckButton CheckEditor
        {
            get
            {
                // The native button is created lazily on first access, so the constructor and
                // every property share the same instance. Underline handling follows
                // UseMnemonics.
                if (this.checkEditor == null )
                {
                    this.checkEditor = new CheckButton ();
                    this.checkEditor.UseUnderline = this.useMnemonics;
                    this.checkEditor.DrawIndicator = true;
                    this.checkEditor.CanFocus = true;
                }
                return this.checkEditor;
            }
        }

        internal Color ImageTransparentColorResolved
        {
            get { return default(Color); }
        }

        internal bool ShouldShowKeyboardCues 
        {
            get { return false; }
        }

        /// <summary>
        /// Specifies the text assoicated with the control. This property is a mapping of the check button's Label property.
        /// </summary>
        public override string Text
        {
            get
            {
                return this.CheckEditor.Label;
            }

            set
            {
                // Equal text returns before touching the native label, so no TextChanged is raised
                // for a no-op.
                if (this.CheckEditor.Label == value)
                    return;

                this.CheckEditor.Label = value;

                // Set the text of the label associated with the editor
				Label label = this.CheckEditor.Child as Label;
				label.LabelProp = value;

                // synchronize the three state properties after we set the Caption
                // on the editor since that will cause it to clear those settings
                this.SynchronizeEditorProperties();

                // synchronize non-editor properties
                this.UpdateSize(); 

                this.OnTextChanged(EventArgs.Empty);
            }
        }

        /// <summary>
        /// Gets or sets a value that indicates whether the CheckBox is in three-state mode.
        /// </summary>
        /// <remarks>
        /// <p class="body">This property toggles the <see cref="CheckState"/> property to allow three values: 
        /// <see cref="CheckState.Checked"/>, <see cref="CheckState.Unchecked"/>, and <see cref="CheckState.Indeterminate"/>.</p>
        /// </remarks>
		[RefreshProperties(RefreshProperties.All)]
		[Bindable( false )]
		[DesignerSerializationVisibility( DesignerSerializationVisibility.Visible )]
        public bool ThreeState
        {
            get
            {
                return this.threeState;
            }
            set
            {
                if (this.ThreeState == value)
                    return;

                this.threeState = value;

                // synchronize the properties based on the new value.
                this.SynchronizeEditorProperties();

                // notify listeners
                this.NotifyPropChange(MonoPropertyID.ThreeState);
            }
        }

        /// <summary>
        /// Gets or sets a value indicating the state of the <see cref="MonoCheckEditor"/>
        /// </summary>
        [Bindable(true)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        [RefreshProperties(RefreshProperties.All)]
        public CheckState CheckState
        {
            get
            {
                // If we are in the middle of entering edit mode, return the internally held
                // check state.
                if (this.IsEnteringEditMode)
                    return this.checkState;
				
				// The native button holds only on/off, so an unchecked button reports the held
				// state when that state is Indeterminate.
				if (!this.CheckEditor.Active && this.checkState == CheckState.Indeterminate)
					return CheckState.Indeterminate;
				return this.CheckEditor.Active? CheckState.Checked: CheckState.Unchecked;
            }
            set
            {
                // no change if the value hasn't changed
                if ( this.CheckState == value )
                    return;

                // validate the argument
                if ( !Enum.IsDefined( typeof( CheckState ), value ) )
                    throw new System.ComponentModel.InvalidEnumArgumentException( "CheckState", (int)value, typeof( CheckState ) );


				// The held state is written first so the toggle handler reads the new state. When the
				// native button does not change, the after-change helper is run directly.
				this.checkState = value;
				bool active = value == CheckState.Checked;
				if (this.CheckEditor.Active != active)
					this.CheckEditor.Active = active;
				else
					this.AfterCheckChangedHelper(value, EventArgs.Empty);

                // notify listeners
                this.NotifyPropChange( MonoPropertyID.CheckState );
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the <see cref="MonoCheckEditor"/> is checked.
        /// </summary>
        [Bindable(true)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        [RefreshProperties(RefreshProperties.All)]
        public bool Checked
        {
            get
            {
                return this.CheckEditor.Active;
            }
            set
            {
                // no change if the value hasn't changed
                if (this.Checked == value)
                    return;

				// The native button is set first. The CheckState assignment below then finds the
				// state already equal and returns early, so only the Checked change is notified
				// from here. The Toggled signal raised by the assignment runs the after-change
				// helper, which fires the check-state events.
				this.CheckEditor.Active = value;
				
                // synchronize the CheckState property with the Checked property
                this.CheckState = value ? CheckState.Checked : CheckState.Unchecked;
            
                // notify listeners
                this.NotifyPropChange( MonoPropertyID.Checked );
            }
        }

        /// <summary>
        /// Gets or sets the value associated with the current check state.
        /// </summary>
        [Bindable(true)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public object CheckedValue
        {
            get
            {
                return this.checkedValue;
            }
            set
            {
                // This is a reference comparison on boxed objects: two separately boxed equal
                // values, such as 1 and 1, count as different and are stored again.
                if ( value == this.checkedValue )
                    return;

                this.checkedValue = value;
                // The box shows the value (a bound cell's): true or 1 (as the toggle gives) checks it.
                var text = Convert.ToString(value);
                this.Checked = text == "1" || string.Equals(text, bool.TrueString, StringComparison.OrdinalIgnoreCase);
            }
        }

        /// <summary>
        /// Gets or sets the where the checkbox is aligned on the control.
        /// </summary>
        [Bindable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        public ContentAlignment CheckAlign
        {
            get
            {
                return this.checkAlign;
            }
            set
            {
                if (this.CheckAlign == value)
                    return;

                if (!Enum.IsDefined(typeof(ContentAlignment), value))
                    throw new InvalidEnumArgumentException("CheckAlign", (int)value, typeof(ContentAlignment));

                this.checkAlign = value;

                // synchronize the ones that map to the editor properties
                this.SynchronizeEditorProperties();

                // synchronize non-editor properties
                this.UpdateSize();

                // notify listeners
                this.NotifyPropChange(MonoPropertyID.CheckAlign);
            }
        }

        /// <summary>
        /// Determines the appearance of the editor.
        /// </summary>
		[Bindable( false )]
		[DesignerSerializationVisibility( DesignerSerializationVisibility.Visible )]
        public MonoEditCheckStyle Style
        {
            get
            {
                return this.style;
            }
            set
            {
                if (this.Style == value)
                    return;

                if (!Enum.IsDefined(typeof(MonoEditCheckStyle), value))
                    throw new InvalidEnumArgumentException("Style", (int)value, typeof(MonoEditCheckStyle));

                this.style = value;

                // synchronize the ones that map to the editor properties
                this.SynchronizeEditorProperties();

                // synchronize non-editor properties
                this.UpdateSize(); 

                // notify listeners
                this.NotifyPropChange(MonoPropertyID.Style);
            }
        }

        /// <summary>
        /// Returns or sets the appearance to use when the control is drawn.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        public MonoAppearanceBase Appearance
        {
            get
            {
                if (null == this.appearanceHolder)
                {
                    this.appearanceHolder = new MonoAppearanceHolder();
                    // The holder is created on first read and hooked to the shared cached handler,
                    // so sub-property changes reach OnSubObjectPropChanged.
                    this.appearanceHolder.SubObjectPropChanged += this.SubObjectPropChangeHandler;
                }
                return this.appearanceHolder.Appearance;
            }
            set
            {
                if (null != this.appearanceHolder)
                {
                    // The setter returns early only when an appearance already exists and is the
                    // same object. Assigning the same value to a holder without one still
                    // proceeds.
                    if (true == this.appearanceHolder.HasAppearance && value == this.appearanceHolder.Appearance)
                        return;
                }
                else
                {
                    this.appearanceHolder = new MonoAppearanceHolder();
                    this.appearanceHolder.SubObjectPropChanged += this.SubObjectPropChangeHandler;
                }

                this.appearanceHolder.Appearance = value;

                // Sync the back color since resetting the appearance would otherwise
                // lose the back color setting.
                this.SyncBackColor();

                this.NotifyPropChange(MonoCheckEditorPropertyIds.Appearance);
            }
        }

        /// <summary>
        /// Returns true if an Appearance object has been allocated.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Advanced)]
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public bool HasAppearance
        {
            get { return null != this.appearanceHolder && this.appearanceHolder.HasAppearance; }
        }

        /// <summary>
        /// Gets or sets a value indicating if a hot tracking appearance is to be used.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Advanced)]
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public bool HasHotTrackingAppearance { get; set; }

        /// <summary>
        /// Gets or sets a value indicating if an indeterminate appearance is used.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Advanced)]
        [Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public bool HasIndeterminateAppearance { get; set; }

        /// <summary>
        /// Gets or sets a value indicating if a checked appearance is used.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Advanced)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Browsable(false)]
		public bool HasCheckedAppearance { get; set; }

        /// <summary>
        /// Determines the appearance of the editor when the mouse is hovering over it.
        /// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        public MonoAppearanceBase HotTrackingAppearance
        {
            get
            {
                return this.hotTrackingAppearance;
            }
            set
            {
                // A change is ignored when the same appearance is assigned again while one is
                // flagged. With no appearance flagged, assigning null is ignored. The Has flag is
                // an independent auto-property that this setter never updates.
                if ( this.HasHotTrackingAppearance && this.HotTrackingAppearance == value ||
                     false == this.HasHotTrackingAppearance && null == value )
                    return;

                this.hotTrackingAppearance = value;

                this.NotifyPropChange( MonoPropertyID.HotTrackingAppearance );
            }
        }

        /// <summary>
        /// Gets or sets the color to treat as transparent in the image of the glyph.
        /// </summary>
        /// <remarks>
        /// <p class="body">This property specifies if a color contained within the image should be rendered as transparent. If a color is specified to be transparent,
        /// then all pixels equal to the specified color contained within the image will be ignored and shown as transparent.</p>
        /// </remarks>
        public Color ImageTransparentColor
        {
            get { return this.transparentColor; }
            set
            {
                if (value == this.transparentColor)
                    return;

                this.transparentColor = value;

                this.NotifyPropChange(MonoPropertyID.ImageTransparentColor);
            }
        }

        /// <summary>
        /// Determines the appearance of the editor when checked.
        /// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        public MonoAppearanceBase CheckedAppearance
        {
            get
            {
                return this.checkedAppearance;
            }
            set
            {
                if (this.HasCheckedAppearance && this.CheckedAppearance == value ||
                     false == this.HasCheckedAppearance && null == value)
                    return;

                this.checkedAppearance = value;

                this.NotifyPropChange(MonoPropertyID.CheckedAppearance);
            }
        }

        /// <summary>
        /// Determines the appearance of the editor when in the indeterminate state.
        /// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        public MonoAppearanceBase IndeterminateAppearance
        {
            get
            {
                return this.indeterminateAppearance;
            }
            set
            {
                if (this.HasIndeterminateAppearance && this.IndeterminateAppearance == value ||
                     false == this.HasIndeterminateAppearance && null == value)
                    return;

                this.indeterminateAppearance = value;

                this.NotifyPropChange(MonoPropertyID.IndeterminateAppearance);
            }
        }


        /// <summary>
        /// Determines whether mnemonic characters are enabled in the text.
        /// </summary>
        public bool UseMnemonics
        {
            get
            {
                return this.useMnemonics;
            }
            set
            {
                if ( value == this.useMnemonics )
                    return;

                this.useMnemonics = value;
                this.CheckEditor.UseUnderline = value;

                this.NotifyPropChange( MonoPropertyID.UseMnemonics );
            }
        }

        /// <summary>
        /// Defines whether the control should behave like a CheckBox or RadioButton.
        /// </summary>
        [DefaultValue(MonoUIElementButtonStyle.Default)]
        public MonoUIElementButtonStyle ButtonStyle
        {
            get { return this.buttonStyle; }
            set
            {
                if (this.buttonStyle == value)
                    return;

                if (!Enum.IsDefined(typeof(MonoUIElementButtonStyle), value))
                    throw new InvalidEnumArgumentException("ButtonStyle", (int)value, typeof(MonoUIElementButtonStyle));

                this.buttonStyle = value;

                this.NotifyPropChange(MonoPropertyID.ButtonStyle);
            }
        }

        /// <summary>
        /// Returns the button style that is currently in effect for the control.
        /// </summary>
        [Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public MonoUIElementButtonStyle ButtonStyleResolved
        {
            get { return MonoUIElementButtonStyle.Default; }
        }

        /// <summary>
        /// Used by designers to serialize the Back color if set.
        /// </summary>
        /// <remarks>
        /// <p class="body">This property is read/write and should not be used from your code.</p>
        /// </remarks>
        [Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        [DefaultValue(typeof(Color),  "")]
        public Color BackColorInternal
        {
            get { return this.backColorInternal; }
            set
            {
                if (value == this.backColorInternal)
                    return;

                this.backColorInternal = value;

                this.SyncBackColor();
            }
        }

        /// <summary>
        /// SubObjectPropChanged event handler.
        /// </summary>
        protected SubObjectPropChangeEventHandler SubObjectPropChangeHandler
        {
            get
            {
                // The delegate is cached so every subscription uses the same instance. That keeps
                // a later unsubscribe with this property able to match.
                if (null == this.spcEventHandler)
                    this.spcEventHandler = new SubObjectPropChangeEventHandler(this.OnSubObjectPropChanged);

                return this.spcEventHandler;
            }
        }

		[Browsable( false )]
		[EditorBrowsable( EditorBrowsableState.Advanced )]
		public override Color ForeColor
		{
			get
			{
				return base.ForeColor;
			}

			set
			{
				base.ForeColor = value;
			}
		}

		[Browsable( false )]
		[EditorBrowsable( EditorBrowsableState.Advanced )]
		public override Font Font
		{
			get
			{
				return base.Font;
			}

			set
			{
				base.Font = value;
			}
		}

		[EditorBrowsable( EditorBrowsableState.Advanced )]
		[Browsable( false )]
		public override System.Drawing.Image BackgroundImage
		{
			get
			{
				return base.BackgroundImage;
			}
			set
			{
				base.BackgroundImage = value;
			}
		}
		
		/// <summary>
        /// Returns a <see cref="Size"/> struct representing the default size of the control
        /// </summary>
        protected override Size DefaultSize
        {
            get { return new Size(defaultControlWidth, defaultControlHeight); }
        }

        private const int defaultControlWidth = 120;
        private const int defaultControlHeight = 20;

        /// <summary>
        /// Returns the control's UI element
        /// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[Browsable( false )]
        public MonoUIElement UIElement
        {
            get { return (MonoUIElement)this.ControlUIElement; }
        }



        /// <summary>
        /// Data filter to be used to filter the data.
        /// </summary>
        [DefaultValue(null)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public object DataFilter
        {
            get { return this.dataFilter; }
            set
            {
                if (value == this.dataFilter)
                    return;

                this.dataFilter = value;

                this.NotifyPropChange(MonoPropertyID.DataFilter);
            }
        }
        #endregion //Public Properties

        #region Internal properties

        internal bool IsEnteringEditMode
        {
            get
            {
                return this.isEnteringEditMode;			
            }
        }

        internal MonoGlyphStyle MonoGlyphStyleResolved
        {
            get
            {
                return MonoGlyphStyle.Default;
            }
        }
        #endregion //Internal properties

        #region AutoSize

        /// <summary>
        /// Indicates whether the control is automatically resized to fit its contents.
        /// </summary>
        [Browsable(true), DesignerSerializationVisibility(DesignerSerializationVisibility.Visible), EditorBrowsable(EditorBrowsableState.Always)]
		
        public override bool AutoSize
        {
            get
            {
                return base.AutoSize;
            }
            set
            {
                if (value == this.AutoSize)
                    return;

                // The manual size is remembered before AutoSize is turned on, so it can be
                // restored when AutoSize is turned off.
                if (value)
                    this.nonAutoSize = this.Size;

                base.AutoSize = value;

                if (value)
                    this.UpdateSize();
                else if (this.nonAutoSize.Width >= 0 && this.nonAutoSize.Height >= 0)
                    this.Size = this.nonAutoSize;

                this.NotifyPropChange(MonoPropertyID.AutoSize);
            }
        }
        #endregion // AutoSize

        #endregion //Properties
        
        #region Events
		#region BeforeCheckStateChanged
		/// <summary>
        /// Occurs before the check state is changed
		/// </summary>
        public event BeforeCheckStateChangedHandler BeforeCheckStateChanged
		{
			add { this.Events.AddHandler(MonoCheckEditor.EVENT_BEFORECHECKSTATECHANGED, value); }
			remove { this.Events.RemoveHandler(MonoCheckEditor.EVENT_BEFORECHECKSTATECHANGED, value); }
		}
		#endregion // BeforeCheckStateChanged

		#region AfterCheckStateChanged
        /// <summary>
        /// Occurs after the check state has been changed
        /// </summary>
        public event AfterCheckStateChangedHandler AfterCheckStateChanged
		{
			add { this.Events.AddHandler(MonoCheckEditor.EVENT_AFTERCHECKSTATECHANGED, value); }
			remove { this.Events.RemoveHandler(MonoCheckEditor.EVENT_AFTERCHECKSTATECHANGED, value); }
		}
		#endregion // AfterCheckStateChanged

		#region ValidateCheckState
        /// <summary>
        /// Allows for comprehensive editing of the check state
        /// </summary>
        public event ValidateCheckStateHandler ValidateCheckState
		{
			add { this.Events.AddHandler(MonoCheckEditor.EVENT_VALIDATECHECKSTATE, value); }
			remove { this.Events.RemoveHandler(MonoCheckEditor.EVENT_VALIDATECHECKSTATE, value); }
		}
		#endregion // ValidateCheckState

		#region CheckedChanged
        /// <summary>
        /// Occurs after the check state has been changed, and is mapped to the CheckStateChanged event.
        /// </summary>
        public event EventHandler CheckedChanged
        {
            add { this.Events.AddHandler( MonoCheckEditor.EVENT_CHECKEDCHANGED, value ); }
            remove { this.Events.RemoveHandler( MonoCheckEditor.EVENT_CHECKEDCHANGED, value ); }
        }
		#endregion // CheckedChanged

		#region CheckedValueChanged
        /// <summary>
        /// Occurs when the CheckedValue property has changed.
        /// </summary>
        public event EventHandler CheckedValueChanged
        {
            add { this.Events.AddHandler( MonoCheckEditor.EVENT_CHECKEDVALUECHANGED, value ); }
            remove { this.Events.RemoveHandler( MonoCheckEditor.EVENT_CHECKEDVALUECHANGED, value ); }
        }
		#endregion // CheckedValueChanged

		#region CheckStateChanged
        /// <summary>
        /// Occurs after the check state has been changed
        /// </summary>
        public event EventHandler CheckStateChanged
        {
            add { this.Events.AddHandler(MonoCheckEditor.EVENT_CHECKSTATECHANGED, value); }
            remove { this.Events.RemoveHandler(MonoCheckEditor.EVENT_CHECKSTATECHANGED, value); }
        }
		#endregion // CheckStateChanged

        #endregion //Events

        #region Constructor/Destructor
        /// <summary>
        /// Creates an instance of a check box control
        /// </summary>
        public MonoCheckEditor()
        {
            // Call InitializeComponent
            this.InitializeComponent();

            // Every native toggle, whether from the user or from code setting Active, is routed
            // through the after-change handler, which raises the state events.
            this.CheckEditor.Toggled += new System.EventHandler(this.CheckEditor_AfterCheckChanged);

            this.CheckEditor.Realized += new EventHandler(CheckEditorRealized);
            this.Paint += new PaintEventHandler(MonoCheckEditor_Paint);

			// The button is added as a child only after the handlers are attached, so no toggle or
			// realize can be missed.
			Add (this.CheckEditor);
        }

        protected override object ControlUIElement
        {
            get { return this; }
        }

        void MonoCheckEditor_Paint(object sender, PaintEventArgs e)
        {
			// Until GTK has measured the button its requisition width is 0. Resizing then would
			// shrink the control to nothing, so the resize is skipped. An AutoSize check box is sized
			// by AutoSize alone (both resizing it would undo each other on every redraw).
			if (this.CheckEditor.Requisition.Width >0 && !this.AutoSize)
            	this.Size = new System.Drawing.Size (this.CheckEditor.Requisition.Width, this.CheckEditor.Requisition.Height);
        }

        /// <summary>
        /// Runs once the native widget is realized, when the label exists and fonts can be applied.
        /// The current Font is converted to a Pango description for the label.
        /// </summary>
        void CheckEditorRealized(object sender, EventArgs e)
        {
			MonoFont fd = FontUtils.WinFontToMonoFont(this.Font);
			Label label = this.CheckEditor.Child as Label;
			if (label != null)
			{
				label.ModifyFont((Pango.FontDescription)fd);
			}
            // The native size request is pinned to the control's current size.
            this.CheckEditor.SetSizeRequest (this.Width, this.Height);
            // Sets the back color through the property, so BackColorInternal and the synced color
            // become Transparent too.
            this.BackColor = Color.Transparent;
        }

        /// <summary>
        /// This method is required by the Control Designer
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
		}

        /// <summary>
        /// Disposes the control
        /// </summary>
        protected override void Dispose( bool disposing )
        {
            if( disposing )
            {
                if(this.components != null)
                {
                    this.components.Dispose();
                }
            }

			// The native buttons are disposed whether disposing is true or false, and then nulled
			// so a second Dispose does nothing to them.
			if (checkEditor != null)
			{
				checkEditor.Dispose();
				checkEditor = null;
			}
			if (providedEditor != null)
			{
				providedEditor.Dispose();
				providedEditor = null;
			}

            base.Dispose( disposing );
        }

        #endregion // Constructor/Destructor

        #region Base class overrides

        #region OnGotFocus
        /// <summary>
        /// Overridden. Raises the GotFocus event.
        /// </summary>
		protected override void OnGotFocus(EventArgs e)
        {
            // forward focus to the editor
            this.CheckEditor.HasFocus = true;
		    
		    base.OnGotFocus(e);
        }
        #endregion // OnGotFocus

        #region ProcessMnemonic
        /// <summary>
        /// Processes a mnemonic character. 
        /// </summary>
        /// <param name="ch">The character to process</param>
        /// <returns><b>true</b> if the character was processed as a mnemonic by this control, otherwise <b>false</b>.</returns>
		[UIPermission(SecurityAction.InheritanceDemand, Window=UIPermissionWindow.AllWindows)]
		[UIPermission(SecurityAction.LinkDemand, Window=UIPermissionWindow.AllWindows)]
        protected bool ProcessMnemonic(char ch) 
        {
            // only process the mnemonic if we have the focus otherwise there
            // is going to be conflict between the host's label controls
            if (!this.Focus())
                return false;

			// A handled mnemonic advances the check state exactly like a click. The return value
			// of true stops further mnemonic processing.
			this.DoCheck();
			return true;
        }  
        #endregion ProcessMnemonic

        #region IsInputChar
        /// <summary>
        /// Determines whether a character is an input character that the control recognizes. 
        /// </summary>
        /// <param name="charCode">The character to test.</param>
        /// <returns>Always <b>false</b>.</returns>
        protected bool IsInputChar(char charCode) 
        {
			return false;
        }  
        #endregion IsInputChar

        #region OnEnabledChanged
        /// <summary>
        /// Subclasses may override to perform specialhandling when the Enabled property changes.
        /// </summary>
        /// <param name="e"></param>
        protected override void OnEnabledChanged( EventArgs e ) 
        {
			base.OnEnabledChanged( e );
        }  
        #endregion OnEnabledChanged

        #region OnCreateControl

        /// <summary>
        /// Overridden. Called after the control has been added to another container. 	
        /// </summary>
		protected override void OnCreateControl( )
        {
            // call the base class method first
			base.OnCreateControl( );

            // sync the back color
            this.SyncBackColor();
        }
        #endregion OnCreateControl

        #endregion  //Base class overrides

        #region Methods

        #region ResetUseMnemonics
        /// <summary>
        /// Resets the <seealso cref="UseMnemonics"/> property to its default value (<b>false</b>).
        /// </summary>
		[EditorBrowsable( EditorBrowsableState.Advanced )]
        public void ResetUseMnemonics()
        {
            this.UseMnemonics = defaultUseMnemonics;
        }
        #endregion //ResetUseMnemonics

		#region ResolveAppearance

        /// <summary>
        /// Resolves appearance based upon the current settings and long term values
        /// </summary>
        /// <param name="appearance">Structure to be resolved</param>
        /// <param name="requestedProps">Property requested</param>
        public void ResolveAppearance(ref MonoAppearanceData appearance, ref MonoAppearancePropFlags requestedProps)
        {
            // The overload uses the current CheckState, which returns the internally held state
            // during edit mode.
            this.ResolveAppearance(ref appearance, ref requestedProps, this.CheckState);
        }

        /// <summary>
        /// Resolves appearance based upon the current settings and long term values
        /// </summary>
        /// <param name="appearance">Structure to be resolved</param>
        /// <param name="requestedProps">Property requested</param>
        /// <param name="checkState">Check state.</param>
        public void ResolveAppearance(
            ref MonoAppearanceData appearance,
            ref MonoAppearancePropFlags requestedProps,

			CheckState checkState
        )
        {
			// Center the text vertically unless the vertical alignment has been set.
			long textVAlignProp = (long)MonoAppearancePropFlags.TextVAlign;

			// Middle is filled in only when TextVAlign is requested and not explicitly set. The
			// bit is then cleared from requestedProps so later resolvers skip it.
			if ( ( requestedProps & (MonoAppearancePropFlags)textVAlignProp ) > 0 && 
				false == appearance.HasPropertyBeenSet( MonoAppearancePropFlags.TextVAlign ) )
			{
				appearance.TextVAlign = MonoVAlign.Middle;
				// Clearing the flag marks TextVAlign as resolved. Callers must pass requestedProps
				// by reference to see the reduced set.
				requestedProps = requestedProps & ~(MonoAppearancePropFlags)textVAlignProp;
			}
        }
        #endregion // ResolveAppearance

        #region OnSubObjectPropChanged
        /// <summary>
        /// Called when a sub object property has changed.
        /// </summary>
        /// <param name="propChangeInfo"></param>
        protected void OnSubObjectPropChanged(PropChangeInfo propChangeInfo)
        {
            // Only changes coming from the root appearance are forwarded. Changes from other
            // sources are ignored.
            if ( this.HasAppearance && propChangeInfo.Source == this.appearanceHolder.RootAppearance )
            {
                this.UpdateSize();

                this.NotifyPropChange(MonoCheckEditorPropertyIds.Appearance, propChangeInfo);
            }
        }  
        #endregion OnSubObjectPropChanged

        #region Create role methods

        /// <summary>
        /// Creates the component role.
        /// </summary>
        /// <returns></returns>
        protected override MonoComponentRole CreateComponentRole()
        {
            return null;
        }
        #endregion // Create role methods

        #region SynchronizeEditorProperties
        internal void SynchronizeEditorProperties()
        {
		}

        #endregion // SynchronizeEditorProperties

        #region DoCheck
        internal void DoCheck()
        {
            // In three-state mode a checked box cycles to Indeterminate.
            switch ( this.CheckState )
            {
                case CheckState.Unchecked:
                    {
                        this.CheckState = CheckState.Checked;
                        break;
                    }
                case CheckState.Indeterminate:
                    this.CheckState = CheckState.Checked;
                    break;
                default:
                    // Checked moves to Indeterminate only when ThreeState is on. Otherwise it
                    // moves to Unchecked.
                    this.CheckState = this.ThreeState ? CheckState.Indeterminate : CheckState.Unchecked;
                    break;
            }
        }
        #endregion DoCheck

        #region OnAppStyleChanged
        internal void OnAppStyleChanged()
        {
            this.SyncBackColor();
        }  
        #endregion OnAppStyleChanged

        #region SpcPropChange
        /// <summary>
        /// SPC handler callback.
        /// </summary>
        /// <param name="propChangeInfo"></param>
        private void CheckEditor_OnSubObjectPropChange(PropChangeInfo propChangeInfo)
        {
            if (this.IsHandleCreated)
                this.Invalidate();

            this.NotifyPropChange(propChangeInfo.PropId, propChangeInfo.Trigger);
        }  
        #endregion SpcPropChange

        #region Check editor event handlers
        #region BeforeCheckChanged
        private void CheckEditor_BeforeCheckChanged(object sender, System.ComponentModel.CancelEventArgs e)
        {
            // notify any listeners
            BeforeCheckStateChangedHandler beforeChecKStateChanged = (BeforeCheckStateChangedHandler)this.Events[MonoCheckEditor.EVENT_BEFORECHECKSTATECHANGED];
            if (beforeChecKStateChanged != null)
                beforeChecKStateChanged(this, e);
        }
        #endregion BeforeCheckChanged

        #region AfterCheckChanged
        private void AfterCheckChangedHelper(CheckState newVal, EventArgs e)
        {
            // The internal state is written first so that CheckState reads taken during edit mode
            // match what the listeners are about to see.
            this.checkState = newVal;
            this.CheckEditor.Inconsistent = newVal == CheckState.Indeterminate;

            // notify any listeners
            AfterCheckStateChangedHandler afterChecKStateChanged = (AfterCheckStateChangedHandler)this.Events[MonoCheckEditor.EVENT_AFTERCHECKSTATECHANGED];
            if (afterChecKStateChanged != null)
                afterChecKStateChanged(this, e);

            this.OnCheckStateChanged();

            // keep the boolean value in sync
            if (this.lastCheckedValue != this.Checked)
                this.OnCheckedChanged();

            // Update the last value only after CheckedChanged has fired, so the comparison above
            // sees the value from before this toggle.
            this.lastCheckedValue = this.Checked;

            // CheckedValue is derived from the state on every toggle: Checked gives 1, Unchecked
            // gives 0, and Indeterminate gives DBNull.Value. The boxed ints replace the initial
            // boxed false, so the type of CheckedValue changes after the first toggle.
            switch (this.CheckState)
            {
                case CheckState.Indeterminate:
                    this.checkedValue = DBNull.Value;
                    break;
                case CheckState.Checked:
                    this.checkedValue = 1;
                    break;
                default:
                    this.checkedValue = 0;
                    break;
            }

            // CheckedValueChanged is raised on every toggle, even when the derived value equals
            // the previous one.
            this.OnCheckedValueChanged();
        }
        
        private void CheckEditor_AfterCheckChanged(object sender, EventArgs e)
        {
			// CheckState is read after the native button has already toggled, so the helper
			// receives the new state. The stored field is overwritten with it before any listener
			// runs.
			AfterCheckChangedHelper(this.CheckState, e);
        }
        #endregion AfterCheckChanged

		#region ValidateCheckState
        private void CheckEditor_ValidateCheckState(object sender, ValidateCheckStateEventArgs e)
        {
            // notify any listeners
            ValidateCheckStateHandler validateChecKStateHandler = (ValidateCheckStateHandler)this.Events[MonoCheckEditor.EVENT_VALIDATECHECKSTATE];
            if (validateChecKStateHandler != null)
                validateChecKStateHandler(this, e);
        }
        #endregion ValidateCheckState

        #region EnterEditMode
        private void CheckEditor_BeforeEnterEditMode(object sender, System.ComponentModel.CancelEventArgs e)
        {
            // The flag is set only when the pending edit-mode entry was not cancelled. It is
            // cleared again after entry completes.
            this.isEnteringEditMode = !e.Cancel;
        }

        private void CheckEditor_AfterEnterEditMode(object sender, EventArgs e)
        {
            this.isEnteringEditMode = false;
        }
        #endregion EnterEditMode
        #endregion Check editor event handlers

        #region On_XXX_Changed do not need to be overridden in this editor

        #region OnCheckStateChanged
        /// <summary>
        /// Called after the checkstate has changed
        /// </summary>
		protected internal void OnCheckStateChanged()
        {
            // notify any listeners
            EventHandler checkStateChanged = (EventHandler)this.Events[MonoCheckEditor.EVENT_CHECKSTATECHANGED];
            if (checkStateChanged != null)
                checkStateChanged(this, EventArgs.Empty);
        }
        #endregion OnCheckStateChanged

        #region OnCheckedChanged
        /// <summary>
        /// Called when the Checked property has changed.
        /// </summary>
		protected internal void OnCheckedChanged()
        {
            // notify any listeners
            EventHandler checkStateChanged = (EventHandler)this.Events[MonoCheckEditor.EVENT_CHECKEDCHANGED];
            if (checkStateChanged != null)
                checkStateChanged(this, EventArgs.Empty);
        }
        #endregion OnCheckedChanged

        #region OnCheckedValueChanged
        /// <summary>
        /// Called when the CheckedValue property has changed.
        /// </summary>
		protected virtual void OnCheckedValueChanged()
        {
            // notify any listeners
            EventHandler checkStateChanged = (EventHandler)this.Events[MonoCheckEditor.EVENT_CHECKEDVALUECHANGED];
            if (checkStateChanged != null)
                checkStateChanged(this, EventArgs.Empty);
        }
        #endregion OnCheckedValueChanged

        #endregion // On_XXX_Changed do not need to be overridden in this editor

        #region ShouldSerialize/ResetXXX

        #region ShouldSerialize/ResetCheckState
        /// <summary>
        /// Determines whether the CheckState property differs from the default setting Unchecked.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Advanced)]
        public bool ShouldSerializeCheckState()
        {
            // Unchecked is treated as the default, so only a checked or indeterminate state is
            // persisted.
            return this.CheckState != CheckState.Unchecked;
        }

        /// <summary>
        /// Resets the CheckState property of the MonoCheckEditor to the default setting Unchecked.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Advanced)]
        public void ResetCheckState()
        {
            this.CheckState = CheckState.Unchecked;
        }
        #endregion // ShouldSerialize/ResetCheckState

		#region ShouldSerialize/ResetCheckAlign
        /// <summary>
        /// Determines whether the CheckAlign property differs from the default setting MiddleLeft.
        /// </summary>
		[EditorBrowsable(EditorBrowsableState.Advanced)]
        public bool ShouldSerializeCheckAlign()
        {
            return this.CheckAlign != ContentAlignment.MiddleLeft;
        }

        /// <summary>
        /// Resets the CheckAlign property of the MonoCheckEditor to the default setting MiddleLeft.
        /// </summary>
		[EditorBrowsable(EditorBrowsableState.Advanced)]
        public void ResetCheckAlign()
        {
            this.CheckAlign = ContentAlignment.MiddleLeft;
        }
        #endregion ShouldSerialize/ResetCheckAlign

        #region ShouldSerialize/ResetChecked
        /// <summary>
        /// Determines whether the Checked property differs from the default setting (false).
        /// </summary>
		[EditorBrowsable(EditorBrowsableState.Advanced)]
        public bool ShouldSerializeChecked()
        {
            // Only true is persisted, because false is the default.
            return this.Checked;
        }

        #endregion // ShouldSerialize/ResetChecked

        #region ShouldSerialize/ResetStyle
        /// <summary>
        /// Determines whether the Style property differs from the default setting (Check).
        /// </summary>
		[EditorBrowsable(EditorBrowsableState.Advanced)]
        public bool ShouldSerializeStyle()
        {
            return this.Style != MonoEditCheckStyle.Check;
        }

        #endregion // ShouldSerialize/ResetStyle

        #region ShouldSerialize/ResetThreeState
        /// <summary>
        /// Determines whether the ThreeState property differs from the default setting False.
        /// </summary>
		[EditorBrowsable(EditorBrowsableState.Advanced)]
        public bool ShouldSerializeThreeState()
        {
            return this.ThreeState;
        }

        #endregion // ShouldSerialize/ResetThreeState

        #region ShouldSerialize/ResetAppearance

        /// <summary>
        /// Determines whether the <b>Appearance</b> property should be persisted.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Advanced)]
        public bool ShouldSerializeAppearance()
        {
            return this.HasAppearance;
        }

        #endregion // ShouldSerialize/ResetAppearance

		#region ShouldSerialize/ResetHotTrackingAppearance
        /// <summary>
        /// Determines whether the <b>HotTrackingAppearance</b> property should be persisted.
        /// </summary>
		[EditorBrowsable(EditorBrowsableState.Advanced)]
        public bool ShouldSerializeHotTrackingAppearance()
        {
            return false;
        }
        #endregion ShouldSerialize/ResetHotTrackingAppearance

        #region ShouldSerialize/ResetCheckedAppearance
        /// <summary>
        /// Determines whether the <b>CheckedAppearance</b> property should be persisted.
        /// </summary>
		[EditorBrowsable(EditorBrowsableState.Advanced)]
        public bool ShouldSerializeCheckedAppearance()
        {
            return false;
        }
        #endregion // ShouldSerialize/ResetCheckedAppearance

        #region ShouldSerialize/ResetIndeterminateAppearance
        /// <summary>
        /// Determines whether the <b>IndeterminateAppearance</b> property should be persisted.
        /// </summary>
		[EditorBrowsable(EditorBrowsableState.Advanced)]
        public bool ShouldSerializeIndeterminateAppearance()
        {
            return false;
        }
        #endregion // ShouldSerialize/ResetIndeterminateAppearance

		#region ShouldSerialize/ResetImageTransparentColor
        protected bool ShouldSerializeImageTransparentColor()
        {
            // Color equality includes the name, so a color with the same ARGB value but a
            // different name still counts as non-default.
            return this.transparentColor != Color.Transparent;
        }

        /// <summary>
        /// Resets the transparent color property back to its default value i.e. Color.Transparent
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Advanced)]
        public void ResetImageTransparentColor()
        {
            this.ImageTransparentColor = Color.Transparent;
        }       
        #endregion ShouldSerialize/ResetImageTransparentColor

		#region ShouldSerialize/ResetChecked
        /// <summary>
        /// Resets the Checked property of the MonoCheckEditor to the default setting (false).
        /// </summary>
		[EditorBrowsable(EditorBrowsableState.Advanced)]
        public void ResetChecked()
        {
            this.Checked = false;
        }
        #endregion // ShouldSerialize/ResetChecked

		#region ShouldSerialize/ResetStyle
        /// <summary>
        /// Resets the Style property of the MonoCheckEditor to the default setting (Check).
        /// </summary>
		[EditorBrowsable(EditorBrowsableState.Advanced)]
        public void ResetStyle()
        {
            this.Style = MonoEditCheckStyle.Check;
        }
        #endregion // ShouldSerialize/ResetStyle

		#region ShouldSerialize/ResetThreeState
		/// <summary>
		/// Resets the ThreeState property of the MonoCheckEditor to the default setting False
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Advanced)]
		public void ResetThreeState()
		{
			this.ThreeState = false;
		}
		#endregion // ShouldSerialize/ResetThreeState

		#region ShouldSerialize/ResetAppearance
        /// <summary>
        /// Resets the appearance back to the it's default values.
        /// </summary>
		[EditorBrowsable(EditorBrowsableState.Advanced)]
        public void ResetAppearance()
        {
            if (!this.HasAppearance)
                return;

            // Clears the appearance held by the holder without replacing the holder. HasAppearance
            // then reflects what the holder reports.
            this.appearanceHolder.Reset();

            this.NotifyPropChange(MonoCheckEditorPropertyIds.Appearance);

            this.Invalidate();
        }
        #endregion // ShouldSerialize/ResetAppearance

		#region ShouldSerialize/ResetCheckedAppearance
        /// <summary>
        /// Resets the CheckedAppearance property of the MonoCheckEditor so that the default is used.
        /// </summary>
		[EditorBrowsable(EditorBrowsableState.Advanced)]
        public void ResetCheckedAppearance()
        {
            if (!this.HasCheckedAppearance)
                return;

            this.NotifyPropChange(MonoPropertyID.CheckedAppearance);
        }
        #endregion // ShouldSerialize/ResetCheckedAppearance

		#region ShouldSerialize/ResetHotTrackingAppearance
        /// <summary>
        /// Resets the HotTrackingAppearance property of the MonoCheckEditor so that the default is used.
        /// </summary>
		[EditorBrowsable(EditorBrowsableState.Advanced)]
        public void ResetHotTrackingAppearance()
        {
            if (!this.HasHotTrackingAppearance)
                return;

            this.NotifyPropChange(MonoPropertyID.HotTrackingAppearance);
        }
		#endregion //ShouldSerialize/ResetHotTrackingAppearance

		#region ShouldSerialize/ResetIndeterminateAppearance
        /// <summary>
        /// Resets the IndeterminateAppearance property of the MonoCheckEditor so that the default is used.
        /// </summary>
		[EditorBrowsable(EditorBrowsableState.Advanced)]
        public void ResetIndeterminateAppearance()
        {
            if (!this.HasIndeterminateAppearance)
                return;

            this.NotifyPropChange(MonoPropertyID.IndeterminateAppearance);
        }
		#endregion // ShouldSerialize/ResetIndeterminateAppearance

        #region IsInputKey
        /// <summary>
        /// Determines whether the specified key is a regular input key.
        /// </summary>
        /// <param name="keyData">The key to test.</param>
        /// <returns>Always <b>false</b>.</returns>
        protected bool IsInputKey(MonoKeys keyData)
        {
            return false;
        }
        #endregion // IsInputKey

        #region CreateAccessibilityInstance
        /// <summary>
        /// Creates the accessible object for the control.
        /// </summary>
        protected object CreateAccessibilityInstance()
        {
            return new MonoCheckEditor.UltraCheckEditorAccessibleObject(this);
        }
        #endregion // CreateAccessibilityInstance

        #region ShouldSerialize/ResetGlyphStyle
        /// <summary>
        /// Returns true if the glyph style is not default.
        /// </summary>
        protected bool ShouldSerializeGlyphStyle()
        {
            return false;
        }

        /// <summary>
        /// Resets the glyph style to its default.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Advanced)]
        public void ResetGlyphStyle()
        {
        }
        #endregion // ShouldSerialize/ResetGlyphStyle

        #region ShouldSerialize/ResetGlyphInfo
        /// <summary>
        /// Returns true if the glyph info should be persisted.
        /// </summary>
        protected bool ShouldSerializeGlyphInfo()
        {
            return false;
        }

        /// <summary>
        /// Resets the glyph info to its default.
        /// </summary>
        [EditorBrowsable( EditorBrowsableState.Advanced )]
        public void ResetGlyphInfo()
        {
        }
        #endregion // ShouldSerialize/ResetGlyphInfo

        #endregion //ShouldSerialize/ResetXXX

        #region UpdateSize
		private void UpdateSize()
        {
        } 
        #endregion UpdateSize

        #endregion // Methods

        #region ISupportInitialize

        void System.ComponentModel.ISupportInitialize.BeginInit()
        {
            this.isInitializing = true;
        }

        void System.ComponentModel.ISupportInitialize.EndInit()
        {
            // The initializing flag is cleared before UpdateSize runs, so the resize pass sees
            // normal mode.
            this.isInitializing = false;
            this.UpdateSize();
        }
        #endregion // ISupportInitialize

        #region UltraCheckEditorAccessibleObject class
        /// <summary>
        /// Accessible object of the check editor.
        /// </summary>
        protected class UltraCheckEditorAccessibleObject
        {
            #region Private Vars

            private object role;
            private MonoAccessibleStates state;
            private String name;

            #endregion // Private Vars

            #region Ctors

            /// <summary>
            /// Constructor
            /// </summary>
            /// <param name="ownerControl"></param>
            public UltraCheckEditorAccessibleObject(MonoCheckEditor ownerControl)
            {
            }

            #endregion // Ctors

            #region Properties

            public object Role
            {
                get { return role; }
                set { role = value; }
            }

            public MonoAccessibleStates State
            {
                get { return state; }
                set { state = value; }
            }

            public String Name
            {
                get { return name; }
                set { name = value; }
            }

            #endregion // Properties

            #region Methods

            public object GetChild(int index)
            {
                return null;
            }

            public int GetChildCount()
            {
                // Reports one child while GetChild returns null for every index.
                return 1;
            }

            public object GetFocused()
            {
                return null;
            }

            #endregion // Methods
        }
        #endregion
    }    
	#endregion // MonoCheckEditor Class
}
