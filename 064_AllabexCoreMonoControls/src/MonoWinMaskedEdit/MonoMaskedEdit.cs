#region Using directives

using System;
using System.Drawing;
using System.Globalization;
using System.ComponentModel;
using System.Security.Permissions;
using Allabex.Core.MonoControls.Shared;
using Allabex.Core.MonoControls.MonoGtkEditors;

#endregion //Using directives

namespace Allabex.Core.MonoControls.MonoWinMaskedEdit
{
    /// <summary>
    /// MonoMaskedEdit Control
    /// </summary>
    [DefaultBindingProperty("Value"),
    DefaultProperty("EditAs"),
    DefaultEvent("MaskChanged")]
    public class MonoMaskedEdit : MonoEditorButtonControlBase, IMonoProvidesEmbeddableEditor, IMonoEditType
    {
        #region Constructor

        public MonoMaskedEdit()
            : base()
        {
            this.Initialize();
        }

        public MonoMaskedEdit(object owner)
        {
            this.Initialize();
        }

        private void Initialize()
        {
            try
            {
                this.isInitializing = true;
                this.SetStyle(MonoControlStyles.OptimizedDoubleBuffer, false);
                this.SetStyle(MonoControlStyles.Selectable, true);
                // Reset runs during construction, while isInitializing is true. The BackColor
                // setter therefore skips the Appearance, whose lazy creation would happen before
                // the control is ready.
                Reset();

                //inputMask is left as null initially.
                inputMask = null;

                this.SetStyle(MonoControlStyles.SupportsTransparentBackColor, true);
                // The SupportsTransparentBackColor style is enabled on the line above, before
                // BackColor is assigned.
                this.BackColor = System.Drawing.SystemColors.Window;

                // The entry shows the text and takes the typing: typed text becomes the control's
                // text and raises TextChanged and ValueChanged, as an edit does.
                this.entry.Changed += (o, e) =>
                {
                    if (this.entry.Text == this.Text)
                        return;
                    this.origText = this.entry.Text;
                    this.origData = null;
                    this.OnTextChanged(e);
                    this.OnValueChanged(e);
                };
                this.entry.KeyPressEvent += EntryKeyPressEvent;
                this.Add(this.entry);
            }
            finally
            {
                this.isInitializing = false;
            }
        }

        #endregion //Constructor

        #region Private Vars

        /// <summary>
        /// Only one instance at a time can be marked as the one whose leave was rejected for failed
        /// validation. Disposal and the timer clear the mark.
        /// </summary>
        private static MonoMaskedEdit _maskedEditCurrentlyBeingValidated = null;

        private readonly Gtk.Entry entry = new Gtk.Entry { HasFrame = false };

        #endregion //Private Vars

        #region Constants

        internal static readonly System.Drawing.Color SELECTED_TEXT_BACKCOLOR = System.Drawing.Color.Empty;
        internal static readonly System.Drawing.Color SELECTED_TEXT_FORECOLOR = System.Drawing.Color.Empty;
        internal const int DEFAULT_PADDING = 1;
        internal const char DEFAULT_PROMPT_CHAR = '_';
        internal const char DEFAULT_PAD_CHAR = ' ';
        internal const MonoMaskMode DEFAULT_DISPLAY_MODE = MonoMaskMode.IncludeBoth;
        internal const MonoMaskMode DEFAULT_DATA_MODE = MonoMaskMode.IncludeLiterals;
        internal const MonoMaskMode DEFAULT_CLIP_MODE = MonoMaskMode.IncludeLiterals;

        #endregion //Constants

        #region Member Variables
        
        private MonoEditorWithMask		externalEditor;
		private MonoEditorWithMask		internalEditor;
		private bool				        autoSize = true;
		private char				        promptChar = '_';
		private MonoUIElementBorderStyle	        borderStyle;
		private char				        padChar = ' ';
		private MonoMaskMode			displayMode = MonoMaskMode.IncludeBoth;
		private MonoMaskMode			dataMode = MonoMaskMode.IncludeLiterals;
		private MonoMaskMode			clipMode = MonoMaskMode.IncludeLiterals;
		private MonoAppearanceHolder		appearanceHolder;
		private MonoAppearanceHolder		maskLiteralsAppearanceHolder;
		private MonoAppearanceHolder		promptCharacterAppearanceHolder;
		private MonoEventManager			_EventManager;
		private CultureInfo			cultureInfo;
		private string				formatString = null;
		private string				inputMask;
		private MonoEditAsType				_EditAs;
		private MonoEditAsType				cachedAutoSensedType;
		private object				origData;
		private string				origText;
		private bool				textModifiedFlag;
		private bool				nullable = true;
		/// <summary>
		/// The timer is created on the first rejected leave and reused afterwards.
		/// </summary>
		private System.Timers.Timer		lostFocusTimer;
		private bool				readOnly = false;
		private bool				ignoreOnLeave;
		private Allabex.Core.MonoControls.Shared.SubObjectPropChangeEventHandler subObjectPropChangeHandler;
		private bool				selectAllInGotFocus = true;
		private MonoEmbeddableElementDisplayStyle	     displayStyle;
		private int				padding = 1;
		private MonoMaskedEditTabNavigation	tabNavigation = MonoMaskedEditTabNavigation.NextSection;
		private System.Drawing.Color			backColorInternal = System.Drawing.Color.Empty;
		private MonoUIElementButtonStyle        spinButtonStyle;
		private object				minValue = null, maxValue = null;
		private System.Type				currentDataType = null;
        private string                          nullText               = null;
        private object element = null;
        private bool                            inMouseDown;
        private bool                            isInitializing;
        private bool                            designMode;
		#endregion Member Variables

        #region Dispose
        protected override void Dispose(bool disposing)
		{	

			if (disposing)
			{
				if (this.internalEditor != null)
				{
					// The editor leaves edit mode before it is unsubscribed and disposed. The exit
					// call gets true then false, so any value change from the exit still reaches
					// these handlers.
					if (this.internalEditor.IsInEditMode)
						internalEditor.ExitEditMode(true, false);

					this.internalEditor.InvalidChar -= new MonoEditorWithMask.InvalidCharEventHandler(this.MaskEditor_OnInvalidChar);
					this.internalEditor.InvalidOperation -= new MonoEditorWithMask.InvalidOperationEventHandler(this.MaskEditor_OnInvalidOperation);
					this.internalEditor.ValueChanged -= new EventHandler(this.MaskEditor_OnTextChanged);				

					this.internalEditor.Dispose();
				}
				this.internalEditor = null;
				
				if (this.externalEditor != null)
					this.externalEditor.Dispose();
				this.externalEditor = null;

				// The static marker is cleared so it does not keep this disposed control reachable
				// or block leave handling of other controls.
				if (_maskedEditCurrentlyBeingValidated == this)
					_maskedEditCurrentlyBeingValidated = null;

				if (lostFocusTimer != null)
				{
					// The timer is unhooked before it is disposed, so a pending Elapsed on a pool
					// thread does not run the handler after disposal.
					lostFocusTimer.Elapsed -= new System.Timers.ElapsedEventHandler(LostFocusTimerTick);
					lostFocusTimer.Dispose();
					lostFocusTimer = null;
				}

				if (appearanceHolder != null)
				{
					// The handler is removed before the holder is reset, so Reset does not call
					// SetIdealHeight on a control that is being disposed.
					appearanceHolder.SubObjectPropChanged -= SubObjectPropChangeHandler;
					appearanceHolder.Reset();
					appearanceHolder = null;
				}

				if (maskLiteralsAppearanceHolder != null)
				{
					maskLiteralsAppearanceHolder.SubObjectPropChanged -= SubObjectPropChangeHandler;
					maskLiteralsAppearanceHolder.Reset();
					maskLiteralsAppearanceHolder = null;
				}

				if (promptCharacterAppearanceHolder != null)
				{
					promptCharacterAppearanceHolder.SubObjectPropChanged -= SubObjectPropChangeHandler;
					promptCharacterAppearanceHolder.Reset();
					promptCharacterAppearanceHolder = null;
				}
			}

			// Let base clean up (and call Dispose on any components contained in this instance).
			//
			base.Dispose(disposing);
		}
        #endregion Dispose

        #region Mask editor event handlers

        private void MaskEditor_OnTextChanged(object sender, EventArgs e)
        {
            // The flag is set before the events are raised, so handlers reading Text or Value see
            // the edited content rather than the cached original.
            this.textModifiedFlag = true;
            this.OnTextChanged(e);
            this.OnValueChanged(e);
        }

        private void MaskEditor_OnInvalidChar(object sender, InvalidCharEventArgs e)
        {
            this.OnInvalidChar(e);
        }

        private void MaskEditor_OnInvalidOperation(object sender, MonoInvalidOperationEventArgs e)
        {
            this.OnInvalidOperation(e);
        }

        #endregion Mask editor event handlers

        #region EventRaising methods
        protected virtual void OnMaskValidationError(MonoMaskValidationErrorEventArgs e)
		{
			MaskValidationErrorEventHandler eventDelegate = (MaskValidationErrorEventHandler)Events[EVENT_MASKVALIDATIONERROR];          

			if (eventDelegate == null)
				return;

            // Avoid firing the event while it is already being fired (prevents recursion).
            if (!EventManager.CanFireEvent(MonoEventIds.MaskValidationError))
                return;

            EventManager.IncrementInProgress(MonoEventIds.MaskValidationError);
			// The previous ignoreOnLeave is saved and restored rather than cleared, so a nested
			// raise cannot switch leave handling back on early. While the handler runs, OnLeave
			// skips validation, so a handler that shows a dialog does not start a second
			// validation.
			bool oldIgnoreOnLeave = this.ignoreOnLeave;
			this.ignoreOnLeave = true;
			try
			{
				eventDelegate(this, e);
			}
			finally
			{
                EventManager.DecrementInProgress(MonoEventIds.MaskValidationError);
				this.ignoreOnLeave = oldIgnoreOnLeave;
			}
		}

		/// <summary>
		/// Fires the ValueChanged event.
		/// </summary>
		/// <param name="e">EventArgs instance containing data relating to the event.</param>
		protected virtual void OnValueChanged( EventArgs e )
		{
			EventHandler eventDelegate = (EventHandler)this.Events[ EVENT_VALUECHANGED ]; 

			if ( eventDelegate == null )
				return;

            // Don't fire the event recursively, since it can lead to a stack overflow.
            //
            if (!EventManager.CanFireEvent(MonoEventIds.LastEventId))
                return;

			EventManager.IncrementInProgress( MonoEventIds.LastEventId );
			try
			{
				eventDelegate( this, e );
			}
			finally
			{
				EventManager.DecrementInProgress( MonoEventIds.LastEventId );
			}
		}

        /// <summary>
		/// Fires the InvalidOperation event.
		/// </summary>
		/// <param name="e">MonoInvalidOperationEventArgs instance containing data relating to the event</param>
		protected virtual void OnInvalidOperation(MonoInvalidOperationEventArgs e)
		{
			// Generate the event
			//
			InvalidOperationEventHandler eventDelegate = (InvalidOperationEventHandler)Events[EVENT_INVALIDOPERATION];
			if (null != eventDelegate)
			{
				if ( EventManager.CanFireEvent( MonoEventIds.InvalidOperation ) )
				{
					EventManager.IncrementInProgress( MonoEventIds.InvalidOperation );

					try
					{
						eventDelegate( this, e );
					}
					finally
					{
						EventManager.DecrementInProgress( MonoEventIds.InvalidOperation );
					}
				}
			}
		}

		/// <summary>
		/// Fires the InvalidChar event.
		/// </summary>
		/// <param name="e">InvalidCharEventArgs instance containing data relating to the event</param>
		protected virtual void OnInvalidChar(InvalidCharEventArgs e)
		{
			// Generate the event
			//
			InvalidCharEventHandler eventDelegate = (InvalidCharEventHandler)Events[EVENT_INVALIDCHAR];
			if (null != eventDelegate)
			{
				if ( EventManager.CanFireEvent( MonoEventIds.InvalidChar ) )
				{
					EventManager.IncrementInProgress( MonoEventIds.InvalidChar );

					try
					{
						eventDelegate( this, e );
					}
					finally
					{
						EventManager.DecrementInProgress( MonoEventIds.InvalidChar );
					}
				}
			}
		}

		/// <summary>
		/// Fires the MaskChanged event.
		/// </summary>
		/// <param name="e">MonoMaskChangedEventArgs instance containing data relating to the event</param>
		protected virtual void OnMaskChanged( MonoMaskChangedEventArgs e )
		{
			// Generate the event
			//
			MonoMaskedEdit.MaskChangedEventHandler eventDelegate = (MonoMaskedEdit.MaskChangedEventHandler)this.Events[EVENT_MASKCHANGED];
			if (null != eventDelegate)
			{
				if ( EventManager.CanFireEvent( MonoEventIds.MaskChanged ) )
				{
					EventManager.IncrementInProgress( MonoEventIds.MaskChanged );

					try
					{
						eventDelegate( this, e );
					}
					finally
					{
						EventManager.DecrementInProgress( MonoEventIds.MaskChanged );
					}
				}
			}
		}

        /// <summary>
		/// Fires the DataTypeChanged event.
		/// </summary>
		/// <param name="e">MonoDataTypeChangedEventArgs instance containing data relating to the event</param>
		protected virtual void OnDataTypeChanged(MonoDataTypeChangedEventArgs e)
		{
			DataTypeChangedEventHandler eventDelegate = (DataTypeChangedEventHandler)Events[EVENT_DATATYPECHANGED];
			if (null != eventDelegate)
			{
                if (EventManager.CanFireEvent(MonoEventIds.DataTypeChanged))
				{
                    EventManager.IncrementInProgress(MonoEventIds.DataTypeChanged);

					try
					{
						eventDelegate( this, e );
					}
					finally
					{
                        EventManager.DecrementInProgress(MonoEventIds.DataTypeChanged);
					}
				}
			}
		}
        #endregion EventRaising methods

        #region Properties

        #region Public

        System.Type IMonoEditType.EditType
        {
            get
            {
                return this.GetDataType();
            }
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Browsable(false)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public override System.Drawing.Color BackColor
        {
            get
            {
                return base.BackColor;
            }
            set
            {
                base.BackColor = value;

                // During Initialize only the base color is set. Afterwards every assignment is
                // copied to Appearance, which creates the appearance holder on first use.
                if (this.isInitializing)
                    return;

                this.Appearance.BackColor = value;
            }
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Browsable(false)]
        public override System.Drawing.Color ForeColor
        {
            get
            {
                return base.ForeColor;
            }
            set
            {
                base.ForeColor = value;
                this.Appearance.ForeColor = value;
            }
        }

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public override System.Drawing.Image BackgroundImage
        {
            get
            {
                return base.BackgroundImage;
            }
            set
            {
                base.BackgroundImage = value;
                this.Appearance.ImageBackground = value;
            }
        }

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public override MonoCursor Cursor
        {
            get
            {
                return base.Cursor;
            }
            set
            {
                base.Cursor = value;
                this.Appearance.Cursor = value;
            }
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Browsable(false)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public override System.Drawing.Font Font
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

        /// <summary>
        /// Returns the external editor, cloning it from the internal mask editor when first accessed.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public object Editor
        {
            get
            {
                // The external editor is cloned from the internal one on first access. Properties
                // set before that reach it through the clone, and later setters forward to both
                // editors.
                if (this.externalEditor == null)
                {
                    this.externalEditor = this.MaskEditor.Clone(this.EditorOwnerInfo) as MonoEditorWithMask;
                }

                return this.externalEditor;
            }
        }

        internal MonoEmbeddableEditorOwnerBase EditorOwnerInfo
        {
            get
            {
                return null;
            }
        }

        internal MonoEditorWithMask MaskEditor
        {
            get
            {
                // The internal editor is created lazily, and its three events are subscribed only
                // here. Dispose removes exactly these handlers.
                if (this.internalEditor == null)
                {
                    this.internalEditor = new MonoEditorWithMask();
                    this.internalEditor.InvalidChar += new MonoEditorWithMask.InvalidCharEventHandler(this.MaskEditor_OnInvalidChar);
                    this.internalEditor.InvalidOperation += new MonoEditorWithMask.InvalidOperationEventHandler(this.MaskEditor_OnInvalidOperation);
                    this.internalEditor.ValueChanged += new EventHandler(this.MaskEditor_OnTextChanged);
                    this.internalEditor.DisplayNullTextWhenNotFocused = true;
                    this.internalEditor.DisplayFormattedTextWhenNotFocused = true;
                }

                return this.internalEditor;
            }
        }

        [EditorBrowsable(EditorBrowsableState.Advanced)]
		public bool ShouldSerializeMaskLiteralsAppearance()
		{
			return false;
		}

		/// <summary>
		/// Resets the MaskLiteralsAppearance property to its default values
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Advanced)]
		public void ResetMaskLiteralsAppearance()
		{
			if (!this.HasMaskLiteralsAppearance)
				return;

			this.maskLiteralsAppearanceHolder.Reset();
			SetIdealHeight();
		}

		[EditorBrowsable(EditorBrowsableState.Advanced)]
		public bool ShouldSerializePromptCharacterAppearance()
		{
			return false;
		}

		/// <summary>
		/// Resets the PromptCharacterAppearance property to its default values
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Advanced)]
		public void ResetPromptCharacterAppearance()
		{
			if (!this.HasPromptCharacterAppearance)
				return;

			this.promptCharacterAppearanceHolder.Reset();
			SetIdealHeight();
		}

		[EditorBrowsable(EditorBrowsableState.Advanced)]
		public bool ShouldSerializeAppearance()
		{
			return false;
		}

		/// <summary>
		/// Resets the Appearance property to its default values
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Advanced)]
		public void ResetAppearance()
		{
			if (!this.HasAppearance)
				return;

			this.appearanceHolder.Reset();
			SetIdealHeight();
		}

		/// <summary>
		/// The appearance used to draw the borders, images and other non-textual aspects of the associated element
		/// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
		public MonoAppearanceBase Appearance
		{
			get
			{
				if (this.appearanceHolder == null)
				{
					this.appearanceHolder = new MonoAppearanceHolder();
					this.appearanceHolder.SubObjectPropChanged += new SubObjectPropChangeEventHandler(this.SubObjectPropChangeHandler);
				}
				// The collection is reassigned on every get so the holder always resolves against
				// the current Appearances.
				this.appearanceHolder.Collection = this.Appearances;

				return this.appearanceHolder.Appearance;
			}

			set
			{
				// Assigning the appearance already held does nothing. A holder with no appearance
				// yet still accepts it.
				if (this.appearanceHolder != null && this.appearanceHolder.HasAppearance && value == this.appearanceHolder.Appearance)
					return;

				if ( this.appearanceHolder == null )
				{
					this.appearanceHolder = new MonoAppearanceHolder();
					this.appearanceHolder.SubObjectPropChanged += new SubObjectPropChangeEventHandler( this.SubObjectPropChangeHandler );
				}
				this.appearanceHolder.Collection = this.Appearances;
				this.appearanceHolder.Appearance = value;
			}
		}

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
		public MonoAppearanceBase MaskLiteralsAppearance
		{
			get
			{
				if (this.maskLiteralsAppearanceHolder == null)
				{
					this.maskLiteralsAppearanceHolder = new MonoAppearanceHolder();
					this.maskLiteralsAppearanceHolder.SubObjectPropChanged += new SubObjectPropChangeEventHandler(this.SubObjectPropChangeHandler);
				}
				this.maskLiteralsAppearanceHolder.Collection = this.Appearances;

				return this.maskLiteralsAppearanceHolder.Appearance;
			}

			set
			{
				if (this.maskLiteralsAppearanceHolder!=null && this.maskLiteralsAppearanceHolder.HasAppearance && value==this.maskLiteralsAppearanceHolder.Appearance)
					return;

				if ( this.maskLiteralsAppearanceHolder == null )
				{
					this.maskLiteralsAppearanceHolder = new MonoAppearanceHolder();
					this.maskLiteralsAppearanceHolder.SubObjectPropChanged += new SubObjectPropChangeEventHandler( this.SubObjectPropChangeHandler );
				}
				this.maskLiteralsAppearanceHolder.Collection = this.Appearances;
				this.maskLiteralsAppearanceHolder.Appearance = value;
			}
		}

		/// <summary>
		/// Indicates if the MaskLiteralsAppearance property has been set
		/// </summary>
        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public bool HasMaskLiteralsAppearance
		{
			get
			{
				return null != this.maskLiteralsAppearanceHolder && this.maskLiteralsAppearanceHolder.HasAppearance;
			}
		}

		/// <summary>
		/// The appearance used to draw the prompt characters
		/// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
		public MonoAppearanceBase PromptCharacterAppearance
		{
			get
			{
				if (this.promptCharacterAppearanceHolder == null)
				{
					this.promptCharacterAppearanceHolder = new MonoAppearanceHolder();
					this.promptCharacterAppearanceHolder.SubObjectPropChanged += new SubObjectPropChangeEventHandler(this.SubObjectPropChangeHandler);
				}
				promptCharacterAppearanceHolder.Collection = this.Appearances;

				return this.promptCharacterAppearanceHolder.Appearance;
			}

			set
			{
				if (this.promptCharacterAppearanceHolder !=null && this.promptCharacterAppearanceHolder.HasAppearance && value == this.promptCharacterAppearanceHolder.Appearance)
					return;

				if (this.promptCharacterAppearanceHolder == null)
				{
					this.promptCharacterAppearanceHolder = new MonoAppearanceHolder();
					this.promptCharacterAppearanceHolder.SubObjectPropChanged += new SubObjectPropChangeEventHandler(this.SubObjectPropChangeHandler);
				}
				promptCharacterAppearanceHolder.Collection = this.Appearances;
				promptCharacterAppearanceHolder.Appearance = value;
			}
		}

		/// <summary>
		/// Indicates if the PromptCharacterAppearance property has been set
		/// </summary>
        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public bool HasPromptCharacterAppearance
		{
			get
			{
				return null != this.promptCharacterAppearanceHolder && this.promptCharacterAppearanceHolder.HasAppearance;
			}
		}

		/// <summary>
		/// Indicator if the associated Appearance has been set
		/// </summary>
        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public bool HasAppearance
		{
			get
			{
				return null != this.appearanceHolder &&	this.appearanceHolder.HasAppearance;
			}
		}

		/// <summary>
		/// Display style of the spin button.
		/// </summary>
		public MonoSpinButtonDisplayStyle SpinButtonDisplayStyle
		{
			get
			{
				return MaskEditor.SpinButtonDisplayStyle;
			}
			set
			{
				MaskEditor.SpinButtonDisplayStyle = value;
				// Reading Editor would create the external editor, so it is only touched once one
				// exists.
				if (this.externalEditor != null)
					((MonoEditorWithMask)this.Editor).SpinButtonDisplayStyle = value;
			}
		}

		/// <summary>
		/// Style of the spin buttons
		/// </summary>
        public MonoUIElementButtonStyle SpinButtonStyle
		{
			get
			{
				return this.spinButtonStyle;
			}
			set
			{
				if (this.spinButtonStyle == value)
					return;
				this.spinButtonStyle = value;
			}
		}

		internal MonoUIElementButtonStyle SpinButtonStyleResolved
		{
			get
			{
				return MonoUIElementButtonStyle.Default;
			}
		}

		/// <summary>
		/// Specifies if the spin button is wrapped.
		/// </summary>
		[DefaultValue(false)]
		public bool SpinWrap
		{
			get
			{
				return this.MaskEditor.SpinWrap;
			}
			set
			{
				if (value == this.SpinWrap)
					return;

				this.MaskEditor.SpinWrap = value;
				if (this.externalEditor != null)
					((MonoEditorWithMask)this.Editor).SpinWrap = value;
			}
		}

		/// <summary>
		/// Specifies the display style of the mask edit and how it renders itself within and outside it's buttons.
		/// </summary>
		public MonoEmbeddableElementDisplayStyle DisplayStyle
		{
			get
			{
				return this.displayStyle;
			}
			set
			{
				if (value == this.displayStyle)
					return;

				this.displayStyle = value;

				// The height is only recomputed once a UI element exists. The element field is
				// never assigned here, so this branch does not run.
				if (this.UIElement != null)
				{
					this.SetIdealHeight();
				}
			}
		}

		internal MonoEmbeddableElementDisplayStyle DisplayStyleResolved
		{
			get
			{
                return MonoEmbeddableElementDisplayStyle.Default;
			}
		}

        /// <summary>
		/// Border style of the control.
		/// </summary>
        public MonoUIElementBorderStyle BorderStyle
		{
			get
			{
				return this.borderStyle;
			}
			set
			{
				// The value is checked against the enum before the equality check, so an undefined
				// value throws even when nothing would change.
				if (!Enum.IsDefined(typeof(MonoUIElementBorderStyle), value))
					throw new System.ComponentModel.InvalidEnumArgumentException("LER_Exception_28", (int)value, typeof(MonoUIElementBorderStyle));

				if (value == this.borderStyle)
					return;
				
				this.borderStyle = value;
				
				SetIdealHeight();
			}
		}

		internal MonoUIElementBorderStyle BorderStyleResolved
		{
			get
			{
				return MonoUIElementBorderStyle.Default;
			}
		}

		/// <summary>
		/// Specifies the data type that edit control is expecting to receive as its data value.
		/// </summary>
		public MonoEditAsType EditAs
		{
			get
			{
				return this._EditAs;
			}
			set
			{
				if (!Enum.IsDefined(typeof(MonoEditAsType), value))
					throw new System.ComponentModel.InvalidEnumArgumentException("LER_Exception_27", (int)value, typeof(MonoEditAsType));

				if (value == this._EditAs)
					return;

				switch ( value )
				{
					case MonoEditAsType.UseSpecifiedMask:
						break;
					case MonoEditAsType.AutoSense:
						break;
					default:
						// Switching to a concrete type is refused when the current non-empty mask
						// is not valid for it. The mask is left unchanged and ArgumentException is
						// thrown.
						if ( null != this.InputMask && !string.Empty.Equals( this.InputMask ) && 
							! this.IsMaskValidForEditAsType( value, this.InputMask ) )
						{
							throw new ArgumentException( "LER_ArgumentException1" );
						}
						break;
				}

				this._EditAs                 = value; 
			}
		}

        /// <summary>
		/// Provides access to list of events.
		/// </summary>
        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public MonoEventManager EventManager
		{
			get
			{
				if ( null == this._EventManager )
					this._EventManager = new MonoEventManager( this );

				return this._EventManager;
			}
		}

		/// <summary>
		/// Returns the mask used by the MaskedEdit control
		/// </summary>
		public string InputMask
		{
			get
			{
				return this.inputMask;
			}

			set
			{
				// string.Equals treats two nulls as equal, but null and the empty string as
				// different.
				if (string.Equals(value, this.inputMask))
					return;

				// A mask that conflicts with a concrete EditAs is rejected before it is stored, so
				// a failed assignment leaves the old mask in place.
				if ( null != value && ! string.Empty.Equals( value ) && 
					this.EditAs != MonoEditAsType.UseSpecifiedMask && this.EditAs != MonoEditAsType.AutoSense &&				
					!this.IsMaskValidForEditAsType( this.EditAs, value ) )
				{
					throw new ArgumentException( "LER_ArgumentException2" );
				}

				this.inputMask = value;

				// Setting a non-empty mask while in AutoSense pins the mode to UseSpecifiedMask.
				// The field is written directly, so no validation runs for this change.
				if ( null != this.inputMask && ! string.Empty.Equals( this.inputMask ) &&
					this._EditAs == MonoEditAsType.AutoSense )
				{
					this._EditAs = MonoEditAsType.UseSpecifiedMask;
				}
			}
		}

		/// <summary>
		/// Specifies the culture information that is to be used when formatting text.
		/// </summary>
        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public CultureInfo CultureInfo
		{
			get
			{
				// If the culture has not been specified, use the current one.
				return null != this.cultureInfo ? this.cultureInfo : CultureInfo.CurrentCulture;
			}
			set
			{
				if (value == this.cultureInfo)
					return;

				this.cultureInfo = value;
			}
		}

		/// <summary>
		/// Formatting string to be used for formatting displayed text.
		/// </summary>
        public string FormatString
		{
			get
			{
				return this.formatString;
			}
			set
			{
				if (this.formatString == value)
					return;

				this.formatString = value;
			}
		}

		internal bool IsTextModified
		{
			get
			{
				return textModifiedFlag;
			}
		}

		/// <summary>
		/// Returns or sets the embeded editor's text
		/// </summary>
		public override string Text
		{
			get
			{
				string text;

				// The cached text is returned only while it is unmodified and was set through
				// Text. Once the user edits, or when Value was assigned last, the text is read
				// from the editor using DataMode.
				if (IsTextModified || null == this.origText)
				{
					try
					{
					    text = this.GetText(this.DataMode);
					}
					catch (Exception)
					{
						// If the editor throws while producing text, the last assigned text is
						// returned, or an empty string when there is none. The getter never
						// throws.
						text = (null != this.origText) ? origText : "";
					}
				}
				else
				{
					text = this.origText;
				}

				return text;
			}
			set
			{
				try
				{
					// The caches are updated before SetText. If the editor rejects the text, the
					// exception is swallowed, and the getter keeps returning the assigned string
					// until the user edits.
					bool changed = value != this.Text;
					this.origText = value;
					this.origData = null;
					this.textModifiedFlag = false;
					this.selectAllInGotFocus = true;

					this.entry.Text = value ?? string.Empty;
					if (changed)
						this.OnTextChanged(EventArgs.Empty);
					MaskEditor.SetText(value);
				}
				catch (Exception)
				{
				}
			}
		}

		/// <summary>
		/// A readonly property that returns the current mask.
		/// </summary>
		internal string ResolvedInputMask
		{
			get
			{
				string mask = this.InputMask;
				if (mask == null || mask.Length == 0)
				{
					// With UseSpecifiedMask and no explicit mask, every character of the original
					// value is escaped and becomes a literal. For example "AB" becomes the mask
					// "\A\B".
					if (this.EditAs == MonoEditAsType.UseSpecifiedMask && this.origData != null)
						mask = MonoMaskedEdit.AddSlashes(this.origData.ToString());

					MonoEditAsType _EditAs = this.EditAs;
					// In AutoSense mode, the type sensed from the last Value is used. While
					// cachedAutoSensedType is still AutoSense, no date or time mask is produced.
					if (this.EditAs == MonoEditAsType.AutoSense && this.cachedAutoSensedType != MonoEditAsType.AutoSense)
						_EditAs = this.cachedAutoSensedType;

					// These assignments replace the literal mask built above. Only string-like
					// kinds keep a null, empty or literal mask here.
					if (_EditAs == MonoEditAsType.Date)
						mask = MaskEditor.CalcDefaultDateMask(this.CultureInfo);
					else if (_EditAs == MonoEditAsType.Time)
						mask = MaskEditor.CalcDefaultTimeMask(this.CultureInfo);
					else if (_EditAs == MonoEditAsType.DateTime)
						mask = MaskEditor.CalcDefaultDateMask(this.CultureInfo) + " " + MaskEditor.CalcDefaultTimeMask(this.CultureInfo);
				}
				return mask;
			}
		}

		/// <summary>
		/// Gets or sets the actual data value of the edit control.
		/// </summary>
        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[ Bindable( true ) ]
		public object Value
		{
			get
			{
				// Until the user edits, the value that was assigned is returned as is, with its
				// original type. The editor's parsed value is read only after a change.
				if (!IsTextModified && null != origData)
					return origData;

				// If the editor cannot produce a value, for example for text the mask cannot
				// parse, the original value converted to the current data type is returned. DBNull
				// is returned when there is none.
				try
				{
					return MaskEditor.Value;
				}
				catch (Exception)
				{
				}

				object retValue = GetOriginalValue();
				return null != retValue ? retValue : System.DBNull.Value;
			}
			set
			{
				// Assigning Value replaces any earlier Text assignment. origText is cleared, so
				// the Text getter reads from the editor from now on.
				origData = value;
				origText = null;
				textModifiedFlag = false;
				selectAllInGotFocus = true;

				MaskEditor.Value = value;

				MonoEditAsType newEditAs;
				// The mask is only re-derived when EditAs is AutoSense. With any other EditAs the
				// assigned value goes to the editor and the current mask is kept.
				if (MonoEditAsType.AutoSense == this.EditAs 
					&& AutoSense(this.origData, out newEditAs ))
				{
					// currentDataType keeps the exact runtime type, for example UInt16, even
					// though AutoSense maps it to Integer. GetDataType then returns that exact
					// type.
					this.currentDataType = this.origData.GetType();
					this.cachedAutoSensedType = newEditAs;

					string newMask = null;
					// In case of DateTime edit as, we
					// don't want to clear the mask.
					//
					if (MonoEditAsType.DateTime != newEditAs)
						newMask = MaskEditor.GetMaskForType(this.currentDataType, this.CultureInfo);

					if (null == newMask || 0 == newMask.Length)
						newMask = GetMaskForEditAsType(newEditAs);

					// The event passes the new mask to handlers, but this setter does not assign
					// InputMask itself.
					this.OnDataTypeChanged(new MonoDataTypeChangedEventArgs(this.currentDataType, newEditAs, newMask));
				}
			}
		}

		/// <summary>
		/// Indicates whether the control's value can be null or DBNull. If set to false, the control will not stop the user from leaving the field empty but will set the underlying value to empty string instead of null or DBNull.
		/// </summary>
		public bool Nullable
		{
			get
			{
				return this.nullable;
			}
			set
			{
				if (value==this.nullable)
					return;
					
				this.nullable = value;
			}
		}

		/// <summary>
		/// Text to display when value is null.
		/// </summary>
		public string NullText
		{
			get
			{
				return this.nullText;
			}
			set
			{
				if (this.nullText == value)
					return;

				this.nullText = value;
			}
		}

		/// <summary>
		/// The character to display when a field does not contain an assigned value.
		/// </summary>
        public char PromptChar
		{
			get
			{
				return this.promptChar;
			}
			set
			{
				if (value == this.promptChar)
					return;

				// A zero char is turned into a space before validation, so assigning '\0' gives a
				// space prompt instead of an error. Only after that substitution is the value
				// checked by IsValidPromptChar.
				if (0 == value)
					value = ' ';

				if (!MonoEditorWithMask.IsValidPromptChar(value))
					throw new Exception("LE_V2_Exception_39");

				this.promptChar = value;
			}
		}

		/// <summary>
		/// Specifies the background color of the selected items.
		/// </summary>
		public System.Drawing.Color SelectedTextBackColor
		{
			get
			{
				return this.MaskEditor.SelectedTextBackColor;
			}
			set
			{
				this.MaskEditor.SelectedTextBackColor = value;

				if (this.externalEditor == null)
					return;

				((MonoEditorWithMask)this.Editor).SelectedTextBackColor = value;
			}
		}

		/// <summary>
		/// Specifies the foreground color of the selected items.
		/// </summary>
		public System.Drawing.Color SelectedTextForeColor
		{
			get
			{
				return this.MaskEditor.SelectedTextForeColor;
			}
			set
			{
				this.MaskEditor.SelectedTextForeColor = value;

				if (this.externalEditor == null)
					return;

				((MonoEditorWithMask)this.Editor).SelectedTextForeColor = value;
			}
		}

		/// <summary>
		/// A character used to pad unspecified character positions in a masked field.
		/// </summary>
		public char PadChar
		{
			get
			{
				return this.padChar;
			}
			set
			{
				if (value == this.padChar)
					return;

				if (0 == value)
					throw new Exception("LE_Exception_5" );

				if (-1 != "\b\t\u0013".IndexOf(value))
					throw new Exception("LE_Exception_6" );

				this.padChar = value;
			}
		}

		/// <summary>
		/// Amount of space between borders and text.
		/// </summary>
		public int Padding
		{
			get
			{
				return this.padding;
			}
			set
			{
				if (value == this.padding)
					return;

				// Zero is allowed and negative values throw. For example, -1 throws
				// ArgumentOutOfRangeException and the padding stays unchanged.
				if (value<0)
					throw new ArgumentOutOfRangeException("LER_Exception_29", (object)value, "LER_Exception_30");

				this.padding = value;

				SetIdealHeight();
			}
		}

		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public object Sections
		{
			get
			{
				return this.MaskEditor.Sections;
			}
		}

		[ Browsable( false ), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden) ]
		public object DisplayChars
		{
			get
			{
				// In design mode the display chars are not needed; computing them is expensive.
				//
				return this.DesignMode ? null : this.MaskEditor.DisplayChars;
			}
		}

		internal bool DesignMode
		{
			get
			{
				return this.designMode;
			}
			set
			{
				this.designMode = value;
			}
		}

		/// <summary>
		/// Specifies if user input is prohibited. When set to true, a user can still tab through the control but will not be allowed to edit it.
		/// </summary>
        [DefaultValue(false)]
		public bool ReadOnly
		{
			get
			{
				return this.readOnly;
			}
			set
			{
				if (this.readOnly == value)
					return;

				this.readOnly = value;
				this.entry.IsEditable = !value;
			}
		}

		/// <summary>
		/// A property used to determine how the control displays text.
		/// </summary>
		public MonoMaskMode DisplayMode
		{
			get
			{
				return this.displayMode;
			}
			set
			{
				if (!Enum.IsDefined(typeof(MonoMaskMode), value))
					throw new System.ComponentModel.InvalidEnumArgumentException("LER_Exception_31", (int)value, typeof(MonoMaskMode));

				if (value == this.displayMode)
					return;

				this.displayMode = value;
			}
		}

		/// <summary>
		/// A property used to determine if the mask's literals and prompt characters are returned for the value property.
		/// </summary>
		public MonoMaskMode DataMode
		{
			get
			{
				return this.dataMode;
			}
			set
			{
				if (!Enum.IsDefined(typeof(MonoMaskMode), value))
					throw new System.ComponentModel.InvalidEnumArgumentException("LER_Exception_32", (int)value, typeof(MonoMaskMode));

				if (value == this.dataMode)
					return;

				this.dataMode = value;
			}
		}
		/// <summary>
		/// A property used to determine if the mask's literals and prompt characters are included when copying to the clipboard.
		/// </summary>
		public MonoMaskMode ClipMode
		{
			get
			{
				return this.clipMode;
			}
			set
			{
				if (!Enum.IsDefined(typeof(MonoMaskMode), value))
					throw new System.ComponentModel.InvalidEnumArgumentException("LER_Exception_33", (int)value, typeof(MonoMaskMode));

				if (value == this.clipMode)
					return;

				this.clipMode = value;
			}
		}

        /// <summary>
		/// Indicates the current state of the control.
		/// </summary>
        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public MonoMaskedEditState CurrentState
		{
			get
			{
				return MaskEditor.CurrentState;
			}
		}

        /// <summary>
        /// An object that represents the current keyaction mappings.
        /// </summary>
        [Browsable( false ), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public object KeyActionMappings
		{
			get
			{
				return MaskEditor.KeyActionMappings;
			}
		}

		[ DefaultValue( true ) ]
		public bool AllowShiftingAcrossSections
		{
			get
			{
				return MaskEditor.AllowShiftingAcrossSections;
			}
			set
			{
				// Set the value on the external editor if any as well.
				//
				if ( null != this.externalEditor )
					this.externalEditor.AllowShiftingAcrossSections = value;

				if ( this.MaskEditor.AllowShiftingAcrossSections == value )
					return;

				this.MaskEditor.AllowShiftingAcrossSections = value;
			}
		}

		/// <summary>
		/// returns true if the entire mask has been input
		/// </summary>
        [Browsable( false ), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public bool IsFullyInput
		{
			get
			{
				return MaskEditor.IsValid;
			}
		}

		/// <summary>
		/// The insert mode for the control. When false, text is overwritten as characters are added.
		/// </summary>
        [Browsable( false ), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public bool InsertMode
		{
			get
			{
				return MaskEditor.InsertMode;
			}
			set
			{
				MaskEditor.InsertMode = value;
			}
		}

        /// <summary>
        /// Returns the embeddable element associated with the control
        /// </summary>
        [Browsable( false ), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        protected object ControlUIElement
		{
			get
			{
                return this.element;
			}
		}

        /// <summary>
        /// Provides access to the element associated with the control. Primarily useful if you are creating a derived control and want to customize the behavior.
        /// </summary>
        [Browsable( false ), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public object UIElement
		{
			get
			{
                return this.element;
			}
		}

        [Browsable( false ), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public bool IsInitialized
		{
			get
			{
                return false;
			}
		}

		/// <summary>
		/// Sets the position and number of characters selected.
		/// </summary>
        [Browsable( false ), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public int SelectionStart
		{
			get
			{
				return MaskEditor.SelectionStart;
			}
			set
			{
				// Any explicit change to the selection stops the select-all on the next Enter, so
				// a caret position set in code is kept.
				if (this.MaskEditor.SelectionStart != value)
					this.selectAllInGotFocus = false;
				
				this.MaskEditor.SelectionStart = value;
			}
		}

		/// <summary>
		/// Sets the number of characters selected.
		/// </summary>
        [Browsable( false ), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public int SelectionLength
		{
			get
			{
				return MaskEditor.SelectionLength;
			}
			set
			{
				if (this.MaskEditor.SelectionLength != value)
					this.selectAllInGotFocus = false;

				this.MaskEditor.SelectionLength = value;
			}
		}

		/// <summary>
		/// Sets the currently selected text in the control.
		/// </summary>
        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public string SelectedText
		{
			get
			{
				return MaskEditor.SelectedText;
			}
			set
			{
				MaskEditor.SelectedText = value;
			}
		}
        #endregion Public

        #region Protected
        /// <summary>
        /// Returns the default size of the control.
        /// </summary>
        protected override System.Drawing.Size DefaultSize
		{
			get
			{
				// The default width is a fixed 100. The height follows the measured ideal height.
				return new Size(100, IdealHeight);
			}
		}

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        [Browsable(true)]
        [DefaultValue(true)]
		public override bool AutoSize
		{
			get
			{
				return this.autoSize;
			}
			set
			{
				if ( value == this.autoSize )
					return;

				// Turning AutoSize on resizes immediately. Turning it off keeps the current
				// height.
				this.autoSize = value;
				if ( this.autoSize )
					this.SetIdealHeight( );

				this.OnAutoSizeChanged( EventArgs.Empty );
			}
		}

		/// <summary>
		/// Returns the ideal height
		/// </summary>
		private int IdealHeight
		{
			get
			{
				// The height is measured by the mask editor with no owner. It depends on the font,
				// border and padding of the editor.
				return this.MaskEditor.GetSize( this.EditorOwnerInfo,
					null, true, false, true ).Height;
			}
		}

		private static readonly object EVENT_DATATYPECHANGED = new object();
		private static readonly object EVENT_MASKCHANGED = new object();
		private static readonly object EVENT_INVALIDOPERATION = new object();
		private static readonly object EVENT_INVALIDCHAR = new object();
		private static readonly object EVENT_MASKVALIDATIONERROR = new object();
		private static readonly object EVENT_VALUECHANGED = new object();

        protected Allabex.Core.MonoControls.Shared.SubObjectPropChangeEventHandler SubObjectPropChangeHandler
		{
			get
			{
				if (null == this.subObjectPropChangeHandler)
				{
					this.subObjectPropChangeHandler = new Allabex.Core.MonoControls.Shared.SubObjectPropChangeEventHandler( this.OnSubObjectPropChanged );
				}

				return this.subObjectPropChangeHandler;
			}
		}

		/// <summary>
		/// Specifies the min value to go by when spinning.
		/// </summary>
		public object MinValue
		{
			get
			{
				return this.minValue;
			}
			set
			{
				if (this.minValue == value)
					return;
				
				this.minValue = value;
			}
		}

		/// <summary>
		/// Specifies the max value to go by when spinning.
		/// </summary>
		public object MaxValue
		{
			get
			{
				return this.maxValue;
			}
			set
			{
				if (this.maxValue == value)
					return;
				
				this.maxValue = value;
			}
		}

        internal bool IsShowingNullText
        {
            get
            {
                return true;
            }
        }

        internal bool ThemesBeingUsed
        {
            get
            {
                return false;
            }
        }
		
		/// <summary>
		/// Provides access to the internal editor object, if any.
		/// </summary>
		protected Allabex.Core.MonoControls.MonoGtkEditors.MonoEmbeddableEditorButtonBase InternalEditor
		{
			get
			{
				return this.MaskEditor;
			}
		}

		/// <summary>
		/// Returns true if internal editor has been created.
		/// </summary>
		protected bool HasInternalEditor
		{
			get
			{
				return null != this.internalEditor;
			}
		}

		/// <summary>
		/// Provides access the external editor object if any. 
		/// </summary>
        protected Allabex.Core.MonoControls.MonoGtkEditors.MonoEmbeddableEditorButtonBase ExternalEditor
		{
			get
			{
				return this.Editor as Allabex.Core.MonoControls.MonoGtkEditors.MonoEmbeddableEditorButtonBase;
			}
		}

		/// <summary>
		/// Indicates whether the external editor has been created.
		/// </summary>
		protected bool HasExternalEditor
		{
			get
			{
				return null != this.externalEditor;
			}
		}

		protected MonoEmbeddableEditorOwnerBase EditorOwner
		{
			get
			{
				return this.EditorOwnerInfo;
			}
		}

		/// <summary>
		/// Returns the default setting for TabNavigation property. The default tab navigation is NextSection but it can be overriden to provide different defaults.
		/// </summary>
		protected virtual MonoMaskedEditTabNavigation DefaultTabNavigation
		{
			get
			{
				return MonoMaskedEditTabNavigation.NextSection;
			}
		}

		/// <summary>
		/// Specifies if tab and shift-tab keys tab navigate to next or previous masked sections within the control.
		/// </summary>
        public MonoMaskedEditTabNavigation TabNavigation
		{
			get
			{
				return this.tabNavigation;
			}
			set
			{
				if (this.tabNavigation == value)
					return;

				this.tabNavigation = value;

				// A value set before the internal editor exists is stored only in the field. It is
				// not applied when the editor is created later.
				if (this.HasInternalEditor)
					this.internalEditor.TabNavigation = value;
            }
		}

		protected bool SupportsEditorWithMask
		{
			get
			{
				return true;
			}
		}

		/// <summary>
		/// Specifies what happens when the edit gets focus or when SelectAll method is called.
		/// </summary>
		public MonoMaskSelectAllBehavior SelectAllBehavior
		{
			get
			{
				return (MonoMaskSelectAllBehavior)this.MaskEditor.SelectAllBehavior;
			}
			// The external editor always gets the value. The internal one is set only when it
			// differs.
			set
			{
				// Set the value on the external editor if any as well.
				//
				if ( null != this.externalEditor )
					this.externalEditor.SelectAllBehavior = value;

				if ( value == (MonoMaskSelectAllBehavior)this.MaskEditor.SelectAllBehavior )
					return;

				this.MaskEditor.SelectAllBehavior = value;
			}
		}

		/// <summary>
		/// Specifies the rules on how the date values entered are auto filled to resolve partial dates.
		/// </summary>
		public MonoAutoFillDate AutoFillDate
		{
			get
			{
				return this.MaskEditor.AutoFillDate;
			}
			set
			{
				// The equality check comes first, so an undefined value equal to the current one
				// returns without throwing.
				if (this.MaskEditor.AutoFillDate == value)
					return;

				// Validate the value.
				//
				if ( ! Enum.IsDefined( typeof( MonoAutoFillDate ), value ) )
					throw new InvalidEnumArgumentException( "AutoFillDate", (int)value, typeof( MonoAutoFillDate ) ); 

				this.MaskEditor.AutoFillDate = value;

				// Also apply the setting to external editor if any.
				//
				if ( null != this.externalEditor )
					this.externalEditor.AutoFillDate = value;
			}
		}		

		/// <summary>
		/// Specifies the back color of the text area.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never),
		 DesignerSerializationVisibility(DesignerSerializationVisibility.Visible),
		 DefaultValue(typeof(Color), ""),
         Browsable(false)]
		public System.Drawing.Color BackColorInternal
		{
			get
			{
				return this.backColorInternal;
			}
			set
			{
				// The new color is stored and SyncBackColor runs only when the value differs.
				// SyncBackColor ignores the stored color.
				if (!(value != this.backColorInternal))
					return;

				this.backColorInternal = value;

				SyncBackColor();
			}
		}
		
		/// <summary>
		/// Specifies how much to increment and decrement numeric values when user spins an item using arrow up and arrow down keys or spin buttons.
		/// </summary>
		[ DefaultValue( null ) ]
		public object SpinIncrement
		{
			get
			{
				return this.MaskEditor.SpinIncrement;
			}
			set
			{
				MonoEditorWithMask maskEditor = this.MaskEditor;
				if (value == maskEditor.SpinIncrement)
					return;

				maskEditor.SpinIncrement = value;
				// HasExternalEditor is checked first because reading Editor would otherwise create
				// the clone just to set one property.
				if (this.HasExternalEditor)
					((MonoEditorWithMask)this.Editor).SpinIncrement = value;
			}
		}
 
        #region Event: DataTypeChanged
        /// <summary>
        /// Called when the data type of a value is changed (auto sensed).
        /// </summary>
        public event DataTypeChangedEventHandler DataTypeChanged
        {
            add
            {
                this.Events.AddHandler(EVENT_DATATYPECHANGED, value);
            }

            remove
            {
                this.Events.RemoveHandler(EVENT_DATATYPECHANGED, value);
            }
        }
        #endregion Event: DataTypeChanged

        #region Event: MaskChanged
        /// <summary>
		/// Occurs after the InputMask property has been modified and after the underlying mask engine has recalculated the editable areas.
		/// </summary>
		public event MaskChangedEventHandler MaskChanged
		{
			add
			{
				this.Events.AddHandler(EVENT_MASKCHANGED, value);
			}

			remove
			{
				this.Events.RemoveHandler(EVENT_MASKCHANGED, value);
			}
		}
		#endregion //MaskChanged

		#region Event: InvalidOperation
		/// <summary>
		/// Occurs when an attempt is made to modify the value of the control before it has been fully initialized.
		/// </summary>
		public event InvalidOperationEventHandler InvalidOperation
		{
			add
			{
				this.Events.AddHandler(EVENT_INVALIDOPERATION, value);
			}

			remove
			{
				this.Events.RemoveHandler(EVENT_INVALIDOPERATION, value);
			}
		}
		#endregion //InvalidOperation

		#region Event: InvalidChar
		/// <summary>
		/// Occurs when an attempt is made to input an invalid character according to the input mask.
		/// </summary>
		public event InvalidCharEventHandler InvalidChar
		{
			add
			{
				this.Events.AddHandler(EVENT_INVALIDCHAR, value);
			}
			remove
			{
				this.Events.RemoveHandler(EVENT_INVALIDCHAR, value);
			}
		}
		#endregion //InvalidChar
        #region Event: MaskValidationError
        /// <summary>
		/// Called when the mask is done processing but has not understood the input.
		/// </summary>
		 public event MaskValidationErrorEventHandler MaskValidationError
		{
			add
			{
				this.Events.AddHandler(EVENT_MASKVALIDATIONERROR, value);
			}

			remove
			{
				this.Events.RemoveHandler(EVENT_MASKVALIDATIONERROR, value);
			}
		}
		#endregion //MaskValidationError

		#region Event: ValueChanged

		/// <summary>
		/// Occurs after the value of the control has changed.
		/// </summary>
		public event EventHandler ValueChanged
		{
			add
			{
				this.Events.AddHandler( EVENT_VALUECHANGED, value );
			}
			remove
			{
				this.Events.RemoveHandler( EVENT_VALUECHANGED, value );
			}
		}
		#endregion //ValueChanged
		
        #endregion Protected

        #endregion Properties

        #region Methods

        #region Public

        #region ToggleInsertMode

        /// <summary>
		/// Toggles the insert mode.
		/// </summary>
		public void ToggleInsertMode()
		{
			MaskEditor.ToggleInsertMode();
		}
        #endregion //ToggleInsertMode

        #region ShouldSerialize

		/// <summary>
		/// Returns if the object's properties have been changed to non default values requiring serialization.
		/// </summary>
		/// <returns></returns>
		public bool ShouldSerialize()
		{
			// ShouldSerializePromptChar is listed twice, and the three appearance checks always
			// return false here.
			return ShouldSerializeAppearance( ) || ShouldSerializeMaskLiteralsAppearance( ) ||
				ShouldSerializePromptCharacterAppearance( ) || ShouldSerializeBorderStyle() || 
				ShouldSerializeClipMode() || ShouldSerializeDataMode() || ShouldSerializeDisplayMode() ||
				ShouldSerializeEditAs() || ShouldSerializePadChar() || ShouldSerializePromptChar() ||
				ShouldSerializePromptChar() || ShouldSerializeSelectedTextBackColor() ||
				ShouldSerializeSelectedTextForeColor();
		}

		/// <summary>
		/// Resets the object to default values
		/// </summary>
		public void Reset()
		{
			// The resets run in this order. Each appearance reset only calls SetIdealHeight when
			// that appearance was set.
			this.ResetAppearance();
			ResetMaskLiteralsAppearance();
			ResetPromptCharacterAppearance();
			ResetBorderStyle();
			ResetClipMode();
			ResetDataMode();
			ResetDisplayMode();
			ResetEditAs();
			ResetInputMask();
			ResetPadChar();
			ResetPromptChar();
			ResetSelectedTextBackColor();
			ResetSelectedTextForeColor();
		}
        #endregion //ShouldSerialize

        #region ResolveAppearance

        /// <summary>
		/// Resolves the appearance.
		/// </summary>
		/// <param name="appData">The app data.</param>
		/// <param name="requestedProps">The requested props.</param>
		public void ResolveAppearance(ref MonoAppearanceData appData, ref MonoAppearancePropFlags requestedProps)
		{
		}
        #endregion //ResolveAppearance

		#region Reset & ShouldSerialize for Non-Appearance properties

		/// <summary>
		/// Determines if the SpinButtonStyle property should be serialized by a designer.
		/// </summary>
		public bool ShouldSerializeSpinButtonStyle()
		{
			return MonoUIElementButtonStyle.Default != this.SpinButtonStyle;
		}

		/// <summary>
		/// Resets SpinButtonStyle back to its default value.
		/// </summary>
		public void ResetSpinButtonStyle()
		{
			this.SpinButtonStyle = MonoUIElementButtonStyle.Default;
		}

		/// <summary>
		/// Determines if the SpinButtonDisplayStyle property should be serialized by a designer.
		/// </summary>
		public bool ShouldSerializeSpinButtonDisplayStyle()
		{
			return MonoSpinButtonDisplayStyle.None != this.SpinButtonDisplayStyle;
		}

		/// <summary>
		/// Resets SpinButtonDisplayStyle back to its default value.
		/// </summary>
		public void ResetSpinButtonDisplayStyle()
		{
			this.SpinButtonDisplayStyle = MonoSpinButtonDisplayStyle.None;
		}

		/// <summary>
		/// Determines if the DisplayStyle property should be serialized by a designer.
		/// </summary>
        public bool ShouldSerializeDisplayStyle()
		{
			return MonoEmbeddableElementDisplayStyle.Default != this.displayStyle;
		}

		/// <summary>
		/// Resets the DisplayStyle to its default value.
		/// </summary>
		public void ResetDisplayStyle()
		{
			this.DisplayStyle = MonoEmbeddableElementDisplayStyle.Default;
		}

		/// <summary>
		/// Determines if BorderStyle should be serialized by a designer.
		/// </summary>
		public bool ShouldSerializeBorderStyle()
		{
			return MonoUIElementBorderStyle.Default != this.borderStyle;
		}

		/// <summary>
		/// Resets the property to its default value
		/// </summary>
		public void ResetBorderStyle()
		{
			this.borderStyle = MonoUIElementBorderStyle.Default;
		}

		/// <summary>
		/// Determines if EditAs should be serialized by a designer.
		/// </summary>
		public bool ShouldSerializeEditAs()
		{
			return MonoEditAsType.AutoSense != this._EditAs;
		}

		/// <summary>
		/// Resets the property to its default value
		/// </summary>
		public void ResetEditAs()
		{
			// The field is set directly: going through the EditAs setter would validate
			// the current InputMask against the auto sensed mask.
			//
			this._EditAs = MonoEditAsType.AutoSense;
		}

		/// <summary>
		/// Determines if InputMask should be serialized by a designer.
		/// </summary>
		public bool ShouldSerializeInputMask()
		{
			return null != this.InputMask && !string.Empty.Equals( this.InputMask );
		}
		
		/// <summary>
		/// Resets the property to its default value
		/// </summary>
		public void ResetInputMask()
		{
			// The field is cleared directly, which bypasses the setter's validation and its switch
			// of EditAs from AutoSense.
			this.inputMask = null;
		}

		/// <summary>
		/// Determines if FormatString should be serialized by a designer.
		/// </summary>
		public bool ShouldSerializeFormatString()
		{
			return null != this.formatString && this.formatString.Length > 0;
		}

		/// <summary>
		/// Resets the property to its default value
		/// </summary>
		public void ResetFormatString()
		{
			this.FormatString = null;
		}

		/// <summary>
		/// Returns the masked text for the specified mask mode.
		/// </summary>
		/// <param name="maskMode">MonoMaskMode.IncludeLiterals - includes the masked literals in the returned text;  MonoMaskMode.ExcludeLiterals exludes the masked literals from the returned text.</param>
		/// <returns>A string that contains text in MonoMaskMode.</returns>
		public string GetText(MonoMaskMode maskMode)
		{
			return this.MaskEditor.GetText(maskMode);
		}

        #endregion //Reset & ShouldSerialize for Non-Appearance properties

        #endregion //Public

        #region Private

		/// <summary>
		/// backslashes characters
		/// </summary>
		internal static string AddSlashes(string str)
		{
			// Each character gets one backslash in front of it, so the output is exactly twice as
			// long as the input: "12" becomes "\1\2". A null input throws NullReferenceException.
			System.Text.StringBuilder sb = new System.Text.StringBuilder( 1 + str.Length  );
			int length = str.Length;
			for (int ctr = 0; ctr < length ; ctr ++)
			{
				sb.Append( '\\');
				sb.Append( str[ctr] );
			}
			return sb.ToString();
		}

		/// <summary>
		/// Checks to see if the mask specified is valid for the edit as type.
		/// </summary>
		/// <param name="_EditAs"></param>
		/// <param name="mask"></param>
		/// <returns></returns>
		internal bool IsMaskValidForEditAsType( MonoEditAsType _EditAs, string mask )
		{
			// AutoSense and UseSpecifiedMask never validate a mask through this method, so it
			// returns false for them. Callers branch on these two kinds before calling.
			if ( MonoEditAsType.AutoSense == _EditAs || MonoEditAsType.UseSpecifiedMask == _EditAs )
				return false;

			return MonoEditorWithMask.IsMaskValidForDataType( this.GetDataTypeFor( _EditAs ), mask, this.CultureInfo );
		}

		/// <summary>
		/// Auto senses the data.
		/// </summary>
		/// <param name="data"></param>
		/// <param name="_EditAs"></param>
		/// <returns></returns>
		internal bool AutoSense( object data, out MonoEditAsType _EditAs )
		{
			_EditAs = MonoEditAsType.UseSpecifiedMask;

			if ( null == data )
				return false;

			if ( data is DateTime )
			{
				_EditAs = MonoEditAsType.Date;
				DateTime dt = (DateTime)data;

				// A DateTime with a non-zero time of day is treated as DateTime rather than Date.
				// For example 2:30 PM gives DateTime, while midnight gives Date.
				if ( dt.Date != dt )
					_EditAs = MonoEditAsType.DateTime;
			}
			else if ( data is System.Int16 || data is System.UInt16 )
				_EditAs = MonoEditAsType.Integer;
			else if ( data is System.Int32 || data is System.UInt32 )
				_EditAs = MonoEditAsType.Integer;
			else if ( data is System.Int64 || data is System.UInt64 )
				_EditAs = MonoEditAsType.Long;
			else if ( data is System.Byte || data is System.SByte )
				_EditAs = MonoEditAsType.Integer;
			else if ( data is System.Decimal )
				_EditAs = MonoEditAsType.Currency;
			else if ( data is string )
			{
				_EditAs = MonoEditAsType.String;
			}
			else if ( data is double )
			{
				_EditAs = MonoEditAsType.Double;
			}
			else
				return false;

			return true;
		}

		/// <summary>
		/// Returns the original value of the control.
		/// </summary>
		/// <returns></returns>
		internal object GetValue( )
		{
			return this.origData;
		}

		/// <summary>
		/// GetOriginalValue
		/// </summary>
		/// <returns></returns>
		internal object GetOriginalValue()
		{
			if (null != this.origData)
			{
				System.Type dataType = this.GetDataType();

				// Conversion is tried only when the stored type differs from the current data
				// type. A failed Convert.ChangeType is swallowed and the value is returned
				// unconverted.
				if (this.origData.GetType() != dataType)
				{
					try
					{
						object changedData = Convert.ChangeType(this.origData, dataType);
						if (null != changedData)
							return changedData;
					}
					catch (Exception)
					{
					}
				}
			}

			return this.origData;
		}

		/// <summary>
		/// Returns the mask for the specified edit as type.
		/// </summary>
		/// <param name="_EditAs"></param>
		/// <returns></returns>
		internal string GetMaskForEditAsType( MonoEditAsType _EditAs )
		{
			string newMask;

			switch ( _EditAs )
			{
				case MonoEditAsType.Date:
					newMask = this.MaskEditor.CalcDefaultDateMask( this.CultureInfo );
					break;
				case MonoEditAsType.Time:
					newMask = this.MaskEditor.CalcDefaultTimeMask( this.CultureInfo );
					break;
				case MonoEditAsType.DateTime:
					newMask = this.MaskEditor.CalcDefaultDateMask( this.CultureInfo ) + " " + this.MaskEditor.CalcDefaultTimeMask( this.CultureInfo );
					break;
				default:
					newMask = this.MaskEditor.GetMaskForType( this.GetDataTypeFor( _EditAs ), this.CultureInfo );
					break;
			}
			return newMask;
		}

		private System.Type GetDataTypeFor(MonoEditAsType _EditAs)
		{
			switch (_EditAs)
			{
				case MonoEditAsType.Currency:
					return typeof(decimal);
				case MonoEditAsType.Date:
				case MonoEditAsType.DateTime:
				case MonoEditAsType.Time:
					return typeof(DateTime);
				case MonoEditAsType.Integer:
					return typeof(int);
				case MonoEditAsType.String:
					return typeof(string);
				case MonoEditAsType.Double:
					return typeof(Double);
				case MonoEditAsType.Long:
					return typeof(long);
				// UseSpecifiedMask and AutoSense return null. Callers that pass them on, such as
				// GetMaskForEditAsType, hand a null type to the editor.
				default:
					return null;
			}
		}

		/// <summary>
		/// Returns the data type currently in use.
		/// </summary>
		/// <returns></returns>
		internal System.Type GetDataType()
		{
			// The order of checks matters. An explicit EditAs wins. Only in AutoSense are the last
			// sensed type, then a sense of origData, and finally string tried.
			if (this.EditAs == MonoEditAsType.UseSpecifiedMask)
				return typeof(string);

			if (this.EditAs != MonoEditAsType.AutoSense)
				return this.GetDataTypeFor(this.EditAs);

			if (null != this.currentDataType)
				return this.currentDataType;

			MonoEditAsType autoSensedType;
			if (AutoSense(this.origData, out autoSensedType))
				return this.GetDataTypeFor(autoSensedType);

			return typeof(string);
		}

		#region Nested ShouldSerialize & Reset code

		/// <summary>
		/// Returns if the Nullable property needs to be serialized.
		/// </summary>
		/// <returns></returns>
		protected bool ShouldSerializeNullable( )
		{
			return ! this.nullable;
		}

		/// <summary>
		/// Resets the Nullable property to its default value.
		/// </summary>
		public void ResetNullable( )
		{
			this.nullable = true;
		}

		/// <summary>
		/// Determines if NullText should be serialized by a designer.
		/// </summary>
		public bool ShouldSerializeNullText()
		{
			return null != this.nullText;
		}

		/// <summary>
		/// Resets the property to its default value
		/// </summary>
		public void ResetNullText()
		{
			this.NullText = null;
		}

		/// <summary>
		/// Determines if PromptChar should be serialized by a designer.
		/// </summary>
		public bool ShouldSerializePromptChar()
		{
			return '_' != this.promptChar;
		}

		/// <summary>
		/// Resets the property to its default value
		/// </summary>
		public void ResetPromptChar()
		{
			this.promptChar = '_';
		}

		/// <summary>
		/// Determines if the property should be serialized by a designer.
		/// </summary>
		public bool ShouldSerializeSelectedTextBackColor()
		{
			// Serialization compares against system highlight colors, but Reset assigns
			// Color.Empty. Whether these match depends on what the editor returns for Empty.
			return System.Drawing.SystemColors.Highlight != this.SelectedTextBackColor;
		}

		/// <summary>
		/// Resets the property to its default value
		/// </summary>
		public void ResetSelectedTextBackColor()
		{
			this.SelectedTextBackColor = MonoMaskedEdit.SELECTED_TEXT_BACKCOLOR;
		}

		/// <summary>
		/// Determines if the property should be serialized by a designer.
		/// </summary>
		public bool ShouldSerializeSelectedTextForeColor()
		{
			return System.Drawing.SystemColors.HighlightText != this.SelectedTextForeColor;
		}

		/// <summary>
		/// Resets the property to its default value
		/// </summary>
		public void ResetSelectedTextForeColor()
		{
			SelectedTextForeColor = MonoMaskedEdit.SELECTED_TEXT_FORECOLOR;
		}

		/// <summary>
		/// Determines if the property should be serialized by a designer.
		/// </summary>
		public bool ShouldSerializePadding()
		{
			return 1 != this.padding;
		}

		/// <summary>
		/// Resets Padding to its default value
		/// </summary>
		public void ResetPadding()
		{
			this.padding = 1;
		}

		/// <summary>
		/// Determines if PadChar should be serialized by a designer.
		/// </summary>
		public bool ShouldSerializePadChar()
		{
			return ' ' != this.padChar;
		}

		/// <summary>
		/// Resets PadChar to its default value
		/// </summary>
		public void ResetPadChar()
		{
			this.padChar = ' ';
		}

		/// <summary>
		/// Determines if DisplayMode should be serialized by a designer.
		/// </summary>
		public bool ShouldSerializeDisplayMode()
		{
			return MonoMaskMode.IncludeBoth != this.displayMode;
		}

		/// <summary>
		/// Resets DisplayMode to its default value
		/// </summary>
		public void ResetDisplayMode()
		{
			this.displayMode = MonoMaskMode.IncludeBoth;
		}

		/// <summary>
		/// Determines if DataMode should be serialized by a designer.
		/// </summary>
		public bool ShouldSerializeDataMode()
		{
			return MonoMaskMode.IncludeLiterals != this.dataMode;
		}

		/// <summary>
		/// Resets DataMode to its default value
		/// </summary>
		public void ResetDataMode()
		{
			this.dataMode = MonoMaskMode.IncludeLiterals;
		}

		/// <summary>
		/// Determines if ClipMode should be serialized by a designer.
		/// </summary>
		public bool ShouldSerializeClipMode()
		{
			return MonoMaskMode.IncludeLiterals != this.clipMode;
		}

		/// <summary>
		/// Resets ClipMode to its default value
		/// </summary>
		public void ResetClipMode()
		{
			this.clipMode = MonoMaskMode.IncludeLiterals;
		}
		#endregion //Nested ShouldSerialize & Reset code
		#endregion Private

		#region PerformAction

		/// <summary>
		/// Performs the specified action on the mask editor.
		/// </summary>
		public virtual bool PerformAction(MonoMaskedEditAction actionCode, bool shift, bool control)
		{
			return this.MaskEditor.PerformAction(actionCode, shift, control);
		}
		#endregion //PerformAction

		#region OnVisibleChanged

		protected override void OnVisibleChanged(EventArgs e)
		{
			base.OnVisibleChanged(e);

			if (this.IsDisposed || this.Disposing)
				return;

			// Becoming visible arms select-all again. When already editing, the caret is moved to
			// the start and the first filled character is scrolled into view.
			this.selectAllInGotFocus = true;

			if (!this.MaskEditor.IsInEditMode)
				return;

			this.MaskEditor.SelectionStart = 0;
			this.MaskEditor.SelectionLength = 0;
			this.MaskEditor.EnsureCaretPositionForNumericSections();
			this.MaskEditor.ScrollFirstFilledCharacterIntoView();
		}
		#endregion //OnVisibleChanged

		#region Beep
		
		/// <summary>
		/// Generates a system beep. <br/>This is used when the user tries to input an invalid character or when the mask fails validation.
		/// </summary>
		internal void Beep()
		{
			MaskEditor.Beep();
		}
		#endregion //Beep

		#region StartLossFocusTimer

        /// <summary>
        /// LostFocusTimer event handler
        /// </summary>
        private void LostFocusTimerTick(object sender, EventArgs e)
        {
            // This runs on a System.Timers thread pool thread, not the UI thread. It only clears
            // the static marker and touches no control state.
            _maskedEditCurrentlyBeingValidated = null;
        }

        internal void StartLostFocusTimer()
		{
			if (null == this.lostFocusTimer)
			{
				this.lostFocusTimer = new System.Timers.Timer();
                // The interval is 5 ms, so the marker only lives long enough to cover the focus
                // events that follow a rejected leave.
                this.lostFocusTimer.Interval = 5;
                this.lostFocusTimer.AutoReset = false;
				
                this.lostFocusTimer.Elapsed += new System.Timers.ElapsedEventHandler(LostFocusTimerTick);
			}
			
			// The static marker is set before the timer starts, so it is already in place when the
			// timer fires and clears it. It is shared by every MonoMaskedEdit in the process.
			_maskedEditCurrentlyBeingValidated = this;
            lostFocusTimer.Start();
		}
		#endregion //StartLossFocusTimer
   
		#region Overrides

        #region OnEnter
        /// <summary>
        /// Invoked when the control is entered.
        /// </summary>
        /// <param name="e">EventArgs instance</param>
        protected override void OnEnter( EventArgs e )
        {
            // A focus change caused by a mouse click does not select all, so the caret lands where
            // the user clicked.
            if ( this.selectAllInGotFocus && ! this.inMouseDown )
                this.SelectAll( );

            // Select-all happens once per arming. Text, Value and visibility changes arm it again.
            this.selectAllInGotFocus = false;
            
            base.OnEnter( e );
        }
        #endregion // OnEnter

		#region OnLeave

        protected override void OnLeave(EventArgs e)
        {
            // Leave handling is skipped while a MaskValidationError handler runs (ignoreOnLeave),
            // in design mode, and while a different control is the one being validated. The last
            // case stops two masked edits from both claiming focus when focus moves from one to
            // the other.
            if (this.ignoreOnLeave || this.DesignMode || (MonoMaskedEdit._maskedEditCurrentlyBeingValidated != null && this != MonoMaskedEdit._maskedEditCurrentlyBeingValidated))
            {
                base.OnLeave(e);
            }
            else if (this.IsInitialized &&
                      !this.IsFullyInput &&
                      this.ValidationFailedHelper(this.GetValidationFailureMessage()).RetainFocus)
            {
                // Focus is retained here: base.OnLeave is not called, and the static marker plus
                // the short timer record this control as the one being validated.
                this.StartLostFocusTimer();
            }
            else
                base.OnLeave(e);
        }

		#endregion //OnLeave
        #region OnCreateControl

        protected override void OnCreateControl()
		{
			base.OnCreateControl();
	
			this.SyncBackColor();
		}
        #endregion //OnCreateControl

		#region OnKeyDown

		/// <summary>
		/// Invoked when an keydown event occurs.
		/// </summary>
		/// <param name="e">KeyEventArgs instance containing the event data.</param>
        protected override void OnKeyDown(MonoKeyEventArgs e)
		{
			base.OnKeyDown(e);

			if (e.Handled)
				return;

			// Keys go to the owner only when there is one and the editor treats the key as input.
			// EditorOwnerInfo is always null here, so nothing is forwarded.
			if (MaskEditor.IsInputKey(e.KeyData) && EditorOwnerInfo != null)
			{
				EditorOwnerInfo.RaiseKeyDown(e);
			}
		}

		#endregion //OnKeyDown

		#region OnKeyUp

		/// <summary>
		/// Invoked when an keyup event occurs.
		/// </summary>
		/// <param name="e">KeyEventArgs instance containing the event data.</param>
        protected override void OnKeyUp(MonoKeyEventArgs e)
		{
			base.OnKeyUp(e);

			if (e.Handled)
				return;

			if (MaskEditor.IsInputKey(e.KeyData) && EditorOwnerInfo != null)
			{
				EditorOwnerInfo.RaiseKeyUp(e);
			}
		}

		#endregion //OnKeyUp

		#region OnKeyPress

		/// <summary>
		/// Invoked when a keypress event occurs.
		/// </summary>
		/// <param name="e">KeyPressEventArgs instance containing event data.</param>
        protected override void OnKeyPress(MonoKeyPressEventArgs e)
		{
			base.OnKeyPress(e);

			// A key press already handled by the base class is not passed on.
			if (e.Handled || EditorOwnerInfo == null)
				return;

			EditorOwnerInfo.RaiseKeyPress(e);
		}
		#endregion //OnKeyPress

		#region InputChar and InputKeys
		/// <summary>
		/// Indicates whether the specified character is a regular input character or a special character that requires preprocessing.
		/// </summary>
		/// <param name="charCode">Indicates the character to process.</param>
		/// <returns><b>true</b> if the specified key is a regular input character, otherwise <b>false</b> when it's a special character that requires preprocessing.</returns>
	    protected bool IsInputChar( char charCode)
		{
			// The mask will check for this.
			return true;
		}

		/// <summary>
		/// Indicates whether the specified key is a regular input key or a special key that requires preprocessing.
		/// </summary>
		/// <param name="keyData">Value that represents the key to be processed.</param>
		/// <returns><b>true</b> if the specified key is a regular input key, otherwise <b>false</b> when the key is a special key that requires preprocessing.</returns>
        protected bool IsInputKey(MonoKeys keyData)
		{
			return MaskEditor.IsInputKey(keyData);
		}
		#endregion InputChar and InputKeys
		#endregion Overrides

		#region Public

		#region Delete

		/// <summary>
		/// Deletes text in the control.
		/// </summary>
		public virtual bool Delete()
		{
		    return MaskEditor.Delete();
		}

		#endregion //Delete

		#region Cut

		/// <summary>
		/// Copies the current selection in the text box to the Clipboard, if any. Then removes the selection from the text box.
		/// </summary>
		public void Cut()
		{
			PerformAction(MonoMaskedEditAction.Cut, false, false);
		}
		#endregion //Cut

		#region Paste

		/// <summary>
		/// Inserts the contents of the Clipboard at the insertion point, replacing any selection
		/// </summary>
		public void Paste()
		{
			PerformAction(MonoMaskedEditAction.Paste, false, false);
		}
		#endregion //Paste

		#region SelectAll

		/// <summary>
		/// Selects all valid editable characters in the control.
		/// </summary>
		public void SelectAll()
		{
			MaskEditor.SelectAll();
		}
		#endregion //SelectAll

		#region Select

		/// <summary>
		/// Selects a range of characters in the control.
		/// </summary>
		public void Select( int start, int length)
		{
			this.SelectionStart = start;
			this.SelectionLength = length;
		}

		#endregion //Select

		#region Copy

		/// <summary>
		/// Copies the current selection in the text box to the Clipboard
		/// </summary>
		public void Copy()
		{
			this.PerformAction(MonoMaskedEditAction.Copy, false, false);
		}

		#endregion //Copy

		#endregion //Public

		#region Protected

		#region SetIdealHeight
		/// <summary>
		/// Resizes the MaskedEdit to the IdealHeight
		/// </summary>
		private void SetIdealHeight()
		{
			if ( ! this.AutoSize )
				return;

			// Setting Height raises a resize, which calls back into this method. The second pass
			// assigns the same height.
			this.Height = this.IdealHeight;
		}
		#endregion //SetIdealHeight

        #region ShouldSerializeAutoSize
        /// <summary>
		/// Determines if we should serialize the autosize property.
		/// </summary>
		/// <returns>True if autosize is false</returns>
		public bool ShouldSerializeAutoSize()
		{
			return !this.autoSize;
		}
		#endregion //ShouldSerializeAutoSize 

		#region ResetAutoSize
		/// <summary>
		/// Resets the AutoSize property to its default state.
		/// </summary>
		/// <returns>The default value for AutoSize</returns>
		public bool ResetAutoSize()
		{
            // Unlike the AutoSize setter, this writes the field directly, so no resize and no
            // AutoSizeChanged event happen. It returns true.
            return this.autoSize = true;
		}
		#endregion //ResetAutoSize

		#region SectionPropChanged
		internal void SectionPropChanged(PropChangeInfo info)
		{
			// Re-calculate sizes as section flags may have changed.
			//
			SetIdealHeight();
        }
		#endregion //SectionPropChanged

        #region OnSubObjectPropChanged
        internal void OnSubObjectPropChanged(PropChangeInfo info)
        {
            this.SetIdealHeight();
        }
        #endregion //OnSubObjectPropChanged

		#region OnFontChanged
		/// <summary>
		/// Overridden. Listens to the FontChanged event of the base class.
		/// </summary>
		/// <param name="e"></param>
        protected override void OnFontChanged( EventArgs e )
		{
			base.OnFontChanged( e );
			
			// Update the ideal height of the control
			//
			this.SetIdealHeight( );
		}
		#endregion //OnFontChanged

		#region OnResize
		/// <summary>
		/// Overridden. Listens to the resize event.
		/// </summary>
		/// <param name="e"></param>
        protected override void OnResize( EventArgs e )
		{
			// With AutoSize on, every resize snaps the height back to IdealHeight before the base
			// handler runs, so only the width can be changed by the user.
			this.SetIdealHeight( );

			base.OnResize( e );
		}

        #endregion //OnResize

		#region OnValidating
		
        /// <summary>
		/// Raises the Validating event
		/// </summary>
		/// <param name="e"></param>
        protected override void OnValidating(System.ComponentModel.CancelEventArgs e)
		{
			// Avoid raising the validating event for the mask validation while the
			// lost focus timer is active.
			if (null != this.lostFocusTimer && this.lostFocusTimer.Enabled)
			{
				// The marker is cleared only when it still points at this control, so another
				// control's pending validation is left alone.
				if ((null != lostFocusTimer) && (this == _maskedEditCurrentlyBeingValidated))
					_maskedEditCurrentlyBeingValidated = null;	

				if (lostFocusTimer != null)
					lostFocusTimer.Stop();
				// Validation is cancelled without raising the error again, which keeps focus on
				// this control.
				e.Cancel = true;
			}
			else if (this.IsInitialized && !this.IsFullyInput && this.ValidationFailedHelper(this.GetValidationFailureMessage()).RetainFocus)
				e.Cancel = true;
            else
                base.OnValidating(e);
		}
		#endregion //Validating

		#region Reset and ShouldSerialize for MinValue/MaxValue

		/// <summary>
		/// Determines if MinValue should be serialized by a designer.
		/// </summary>
		public bool ShouldSerializeMinValue()
		{
			return null != this.minValue;
		}

		/// <summary>
		/// Determines if MaxValue should be serialized by a designer.
		/// </summary>
		public bool ShouldSerializeMaxValue()
		{
			return null != this.maxValue;
		}

		/// <summary>
		/// Resets the property to its default value
		/// </summary>
		public void ResetMinValue()
		{
			this.MinValue = null;
		}

		/// <summary>
		/// Resets the property to its default value
		/// </summary>
		public void ResetMaxValue()
		{
			this.MaxValue = null;
		}

		#endregion //Reset and ShouldSerialize for MinValue/MaxValue

		#region OnMouseDown
		/// <summary>
		/// Overridden. Overridden to set focus to the text editor when it is clicked.
		/// </summary>
		/// <param name="e"></param>
        protected override void OnMouseDown(MonoMouseEventArgs e)
		{
			try
			{
				// The flag is set for the whole base handling, including the Focus call. OnEnter
				// reads it and skips select-all. The finally block clears it even when a handler
				// throws.
				this.inMouseDown = true;

				if (this.IsShowingNullText)
				{
                    base.OnMouseDown(e);

					// Always focus the control when user clicks on it.
					//
					this.Focus();
					// The method returns early when there is no UI element. The finally block
					// still clears inMouseDown.
					if (this.UIElement == null)
					{
						return;
					}
				}
				else
					base.OnMouseDown(e);
			}
			finally
			{
				this.inMouseDown = false;
			}
		}
		#endregion //OnMouseDown

		#region OnLostFocus
        /// <summary>
		/// Overridden. Calls base.OnLostFocus(e);
		/// </summary>
		/// <param name="e"></param>
        protected override void OnLostFocus(EventArgs e)
		{
			// Call the base class
			//
			base.OnLostFocus(e);
		}
        #endregion //OnLostFocus

		#region OnGotFocus
        /// <summary>
        /// Overridden. Calls base.OnGotFocus(e);
		/// </summary>
		/// <param name="e"></param>
        protected override void OnGotFocus(EventArgs e)
		{
			// When the control gets focus while showing the null text, setting the
			// selection start to 0 puts it into edit mode.
			//
			if ( this.IsShowingNullText )
				this.SelectionStart = 0;

			base.OnGotFocus(e);
		}

		#endregion //OnGotFocus

		#endregion //Protected

		#region TabNavigation, SelectAllBehavior and AutoFillDate serialization

		/// <summary>
		/// Resets TabNavigation to its default value.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Advanced)]
		public void ResetTabNavigation()
		{
			// Resetting goes through the setter, so an internal editor that already exists is
			// updated too.
			this.TabNavigation = this.DefaultTabNavigation;
		}

		/// <summary>
		/// Determines if TabNavigation should be serialized by a designer.
		/// </summary>
		protected bool ShouldSerializeTabNavigation()
		{
			return this.TabNavigation != this.DefaultTabNavigation;
		}

		/// <summary>
		/// Determines if SelectAllBehavior should be serialized by a designer.
		/// </summary>
		public bool ShouldSerializeSelectAllBehavior()
		{
			return false;
		}

		/// <summary>
		/// Resets SelectAllBehavior to its default value.
		/// </summary>
		public void ResetSelectAllBehavior()
		{
			this.SelectAllBehavior = MonoMaskSelectAllBehavior.SelectAllCharacters;
		}

		protected object CreateComponentRole()
		{
			return null;
		}

		/// <summary>
		/// Determines if AutoFillDate should be serialized by a designer.
		/// </summary>
		protected bool ShouldSerializeAutoFillDate()
		{
			return this.AutoFillDate != MonoAutoFillDate.None;
		}

		/// <summary>
		/// Resets AutoFillDate to its default value.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Advanced)]
		public void ResetAutoFillDate()
		{
			this.AutoFillDate = MonoAutoFillDate.None;
		}

		#endregion //TabNavigation, SelectAllBehavior and AutoFillDate serialization

		#region SyncBackColor

		private void SyncBackColor()
		{
			// The base back color is always forced to white here. BackColorInternal and the
			// current Appearance are not consulted.
			base.BackColor = System.Drawing.Color.White;
		}

		#endregion //SyncBackColor

		#region CreateSubclasser
		/// <summary>
		/// For internal use only.
		/// </summary>
		private void CreateSubclasserUnsafe()
		{
		}
		#endregion //CreateSubclasser

		#region GetValidationFailureMessage
		/// <summary>
		/// Gets the failure message
		/// </summary>
		/// <returns></returns>
		private string GetValidationFailureMessage()
		{
            string errorMsg = null;

            bool funcResult = true;
            try
            {
            }
            catch (Exception ex)
            {
                funcResult = false;

                errorMsg = string.Concat( "LDR_InvalidTextForMask", "\n", ex.Message );
            }

            // A message is produced whenever the mask is not fully input. Otherwise null is
            // returned.
            if (funcResult && !this.IsFullyInput )
            {
				if ( null == errorMsg )
                    errorMsg = "LDR_InvalidTextForMask";
            }

            return errorMsg;
		}
		#endregion //GetValidationFailureMessage
 
		#region ValidationFailedHelper
		/// <summary>
		/// Raises the MaskValidationError event and applies its beep and revert settings.
		/// </summary>
		/// <param name="failureMessage"></param>
		/// <returns></returns>
		private MonoMaskValidationErrorEventArgs ValidationFailedHelper(string failureMessage)
		{
			MonoMaskValidationErrorEventArgs e = new MonoMaskValidationErrorEventArgs(failureMessage);
			this.OnMaskValidationError(e);

			// A handler can turn off the beep by clearing e.Beep.
			if (e.Beep)
				this.Beep();

			// Revert prefers the original Value over the original Text. Assigning either one
			// clears textModifiedFlag and arms select-all again.
			if (e.Revert)
			{
				// Check the origData because it will be used in the Value property.
				//
				if ( null != this.origData )
					this.Value = this.origData;
                else if (null != this.origText)
					this.Text = this.origText;
			}

			return e;
		}
        #endregion //ValidationFailedHelper
		#endregion //Methods

        #region Delegates

        /// <summary>
        ///  Delegate for the DataTypeChanged event.
        /// </summary>
        /// <param name="sender">Object that fired the event</param>
        /// <param name="e">A description DataTypeChangedEventArgs that contains the event data</param>
        public delegate void DataTypeChangedEventHandler(object sender, MonoDataTypeChangedEventArgs e);

        /// <summary>
        /// Delegate for events involving an input error
        /// </summary>
        /// <param name="sender">Object that fired the event</param>
        /// <param name="e">InvalidCharEventArgs that contains the event data</param>
        public delegate void InvalidCharEventHandler(object sender, InvalidCharEventArgs e);

        /// <summary>
        /// Delegate for the MonoMaskedEdit.InvalidOperation events.
        /// </summary>
        /// <param name="sender">Object that fired the event</param>
        /// <param name="e">MonoInvalidOperationEventArgs that contains the event data</param>
        public delegate void InvalidOperationEventHandler(object sender, MonoInvalidOperationEventArgs e);

        /// <summary>
        /// Delegate for the MonoMaskedEdit.MaskChanged events.
        /// </summary>
        /// <param name="sender">Object that fired the event</param>
        /// <param name="e">MonoMaskChangedEventArgs that contains the event data</param>
        public delegate void MaskChangedEventHandler(object sender, MonoMaskChangedEventArgs e);

        /// <summary>
        /// Delegate for the MonoMaskedEdit.MaskValidationError events.
        /// </summary>
        /// <param name="sender">Object that fired the event</param>
        /// <param name="e">MonoMaskValidationErrorEventArgs that contains the event data</param>
        public delegate void MaskValidationErrorEventHandler(object sender, MonoMaskValidationErrorEventArgs e);
        #endregion Delegates
	}
}
