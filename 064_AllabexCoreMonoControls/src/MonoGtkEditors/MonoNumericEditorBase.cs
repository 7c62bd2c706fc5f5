#region Using directives

using Allabex.Core.MonoControls;
using Allabex.Core.MonoControls.MonoWinMaskedEdit;
using System;


using Allabex.Core.MonoControls.Shared;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Design;
using System.Runtime.InteropServices;


#endregion Using directives




namespace Allabex.Core.MonoControls.MonoGtkEditors
{
	/// <summary>
	/// Base class for exposing numeric editors.
	/// </summary>
	[ToolboxItem(false)]
	public class MonoNumericEditorBase : MonoGtkEditorMaskedControlBase, IMonoProvidesEmbeddableEditor
	{
		#region Private Vars

        private static readonly object EVENT_VALUECHANGED			   = new object();
        private static readonly object EVENT_BEFOREENTEREDITMODE	   = new object();
        private static readonly object EVENT_BEFOREEXITEDITMODE		   = new object();
        private static readonly object EVENT_AFTERENTEREDITMODE		   = new object();
        private static readonly object EVENT_AFTEREXITEDITMODE		   = new object();
		internal const int defaultTextPadding = 4;

		protected MonoUIElement						mainElement;
		protected object							embeddableOwner;
        private MonoUIElementBorderStyle			borderStyle;
		private SubObjectPropChangeEventHandler		subObjectPropChangeHandler;
		private PropertyChangedEventHandler			propChangedEventHandler;
		private MonoEmbeddableElementDisplayStyle	displayStyle;
        private MonoButtonAlignment					spinButtonAlignment;
		private MonoButtonDisplayStyle				spinButtonDisplayStyle;
		/// <summary>
		/// These start values match the Reset and ShouldSerialize methods below, so a new control
		/// serializes none of them.
		/// </summary>
		private MonoMaskMode						displayMode													= MonoMaskMode.IncludeBoth;
		private MonoMaskMode						clipMode													= MonoMaskMode.IncludeLiterals;
		private MonoMaskMode						dataMode;
		private string								inputMask;
		private IFormatProvider						formatProvider;
		private string								formatString;
		/// <summary>
		/// The value starts as a boxed int 0; derived classes that compare it with typed bounds
		/// depend on InternalValue holding the right type.
		/// </summary>
		protected object							editorValue													= 0;
		protected object							lastValidValue												= 0;
		private MonoAppearanceHolder				controlAppearance;
		private MonoAppearanceHolder				buttonAppearance;
        private MonoUIElementButtonStyle			buttonStyle;
		private char								promptChar													= '_';
        internal bool								isProcessingEditorValueChanged;
        internal bool								isMinValueExplicitlySet;
		private bool								firstDraw													= true;
		protected MonoEmbeddableEditorBase			embeddableEditor;
		protected MonoEmbeddableEditorBase			embeddableEditorCopy;
		private EventHandler						valueChangedEventHandler;
		private CancelEventHandler					beforeEnterEditModeEventHandler;
		private BeforeExitEditModeEventHandler		beforeExitEditModeEventHandler;
		private EventHandler						afterEnterEditModeEventHandler;
		private EventHandler						afterExitEditModeEventHandler;
		#endregion Private Vars

		#region Constructor

		[ToolboxItem(false)]
		public MonoNumericEditorBase() : base()
		{
			// Derived classes set up their owner here before the handlers below are attached; this
			// runs from the base constructor, before any derived constructor body.
			CreateEmbeddableEditorOwner();

			// Editor events are relayed through the cached delegates, so later unsubscribing with
			// the same properties removes exactly these handlers.
			this.Editor.ValueChanged += this.ValueChangedEventHandler;
			this.Editor.BeforeEnterEditMode += this.BeforeEnterEditModeEventHandler;
			this.Editor.BeforeExitEditMode += this.BeforeExitEditModeEventHandler;
			this.Editor.AfterEnterEditMode += this.AfterEnterEditModeEventHandler;
			this.Editor.AfterExitEditMode += this.AfterExitEditModeEventHandler;

		
		}

		#endregion Constructor

#region Base Class Overrides
		#region Embeddable editor related
		/// <summary>
		/// Owners get the cloned editor rather than the internal one, so they can still read its
		/// Value, for example in an ExitEditMode handler.
		/// </summary>
		object IMonoProvidesEmbeddableEditor.Editor
		{
			// We return our external embeddable editor instance, so that our owner can use its Value
			// property for example in its ExitEditMode event handler.
			//
			get { return this.EditorCopy; }
		}


		protected object ControlUIElement
		{
			get { return this.mainElement; }
		}


		protected internal virtual MonoEditorWithMask EditorCopy
		{
			get 
			{ 
				// While disposing no copy is created or returned, so callers must handle null
				// here.
				if (this.Disposing) return null;

				if (this.embeddableEditorCopy == null)
				{
					// The copy is made once from the internal editor and cached; later calls
					// return the same instance until embeddableEditorCopy is cleared.
					embeddableEditorCopy = this.Editor.Clone( this.Owner );
				}
				// If the clone is not a MonoEditorWithMask the cast yields null rather than
				// throwing.
				return embeddableEditorCopy as MonoEditorWithMask; 
			}
		}

		protected internal virtual object Owner
		{
			get { return null; }
		}

		protected internal override MonoEmbeddableEditorOwnerBase GetOwner()
		{
			// The cast throws if a derived Owner returns something other than a
			// MonoEmbeddableEditorOwnerBase; null passes through.
			return (MonoEmbeddableEditorOwnerBase)this.Owner;
		}


		internal object ControlElement
		{
			get { return this.mainElement; }
		}

		protected internal virtual object InternalValue
		{
			get { return this.editorValue; }
			set { this.editorValue = value; }		
		}
		
		protected internal virtual object InternalMinValue
		{
			get { return null; }
		}

		protected internal virtual object InternalMaxValue
		{
			get { return null; }
		}

		#endregion
#endregion Base Class Overrides

		#region Public Properties

		#region Behavior
		#region MaskDataMode
		/// <summary>
		///  Obsolete. Not used.
		/// </summary>
		[Obsolete("This property is no longer supported and will be removed in a future version of control.")]
		[DesignerSerializationVisibility( DesignerSerializationVisibility.Hidden )]
		[EditorBrowsable( EditorBrowsableState.Never ), Browsable( false )]
		public MonoMaskMode MaskDataMode
		{
		  get	{ return this.dataMode; }
		  set 
			{
			  if ( this.dataMode == value )
				return;

			  this.dataMode = value;
			}
		}		
		#endregion MaskDataMode

		#region MaskDisplayMode
		/// <summary>
		/// Indicates how the value displayed in the masked-edit area.
		/// </summary>
		public MonoMaskMode MaskDisplayMode
		{
			get { return this.displayMode; }
			set 
			{
				if ( this.displayMode == value )
					return;

				this.displayMode = value;
			}
		}
		#endregion MaskDisplayMode

		#region MaskClipMode
		/// <summary>
		/// Specifies how to clip the incoming input.
		/// </summary>
		public MonoMaskMode MaskClipMode
		{
			get { return this.clipMode; }
			set 
			{
				if ( this.clipMode == value )
					return;

				this.clipMode = value;
			}
		}
		#endregion MaskClipMode

		#region FormatProvider
		/// <summary>
		/// Used to specify culture-specific details when the control is converting values to strings.
		/// </summary>
		public IFormatProvider FormatProvider
		{
			get { return this.formatProvider; }
			set 
			{
				if ( this.formatProvider == value )
					return;

				this.formatProvider = value;
			}
		}
		#endregion FormatProvider

		#region FormatString
		/// <summary>
		/// Used to specify the format string.
		/// </summary>
		public string FormatString
		{
			get { return this.formatString; }
			set 
			{
				if ( this.formatString == value )
					return;

				this.formatString = value;
			}
		}
		#endregion FormatString

		#region DefaultSize
		[Browsable( false )]
		protected override Size DefaultSize
		{
			get { return new Size( 100, 20 ); }
		}
		#endregion DefaultSize

		#region PromptChar
		/// <summary>
		/// Indicates the prompt character.
		/// </summary>
		public char PromptChar
		{
			get { return this.promptChar;}
			set
			{
				// The check runs before the '\0' mapping, so setting '\0' while the prompt is
				// already a space still stores the space again.
				if ( value == this.promptChar )
					return;

				// A '\0' prompt character is replaced with a space.
				//
				if ( value == 0 )
					value = ' ';

				this.promptChar = value;
			}
		}
		#endregion PromptChar

		#region IsInEditMode
		/// <summary>
		/// Indicates whether the control is in edit mode.
		/// </summary>
		[Browsable(false)]
		[DesignerSerializationVisibility( DesignerSerializationVisibility.Hidden )]
		public bool IsInEditMode
		{
			get { return this.Editor.IsInEditMode; }
		}
		#endregion IsInEditMode

		#region Editor
		/// <summary>
		/// Indicates the editor that is being used by this control.
		/// </summary>
		[Browsable( false )]
		[DesignerSerializationVisibility( DesignerSerializationVisibility.Hidden )]
		public virtual MonoEmbeddableEditorBase Editor
		{
			get 
			{ 
				// The editor is created lazily on first access, but never while disposing, so
				// during disposal this can return null.
				if ( this.embeddableEditor == null && ! this.Disposing )
				{
					this.embeddableEditor = new MonoEditorWithMask();
				}
				// The backing field is typed as the base editor class; anything that is not a
				// MonoEditorWithMask comes back as null.
				return this.embeddableEditor as MonoEditorWithMask; 
			}
		}
		#endregion Editor
		#endregion Behavior

		#region Appearance
		#region BorderStyle
		/// <summary>
		/// Determines the border style applied to the element(s).
		/// </summary>
		public MonoUIElementBorderStyle BorderStyle
		{
			get { return this.borderStyle; }
			set
			{
				if ( value == this.borderStyle ) return;

				this.borderStyle = value; 
			}
		}

		internal MonoUIElementBorderStyle BorderStyleResolved
		{
			get 
			{
				return MonoUIElementBorderStyle.Default;
			}
		}

		internal MonoUIElementButtonStyle ButtonStyleResolved
		{
			get 
			{
				return MonoUIElementButtonStyle.Default;
			}
		}

		internal MonoEmbeddableElementDisplayStyle DisplayStyleResolved
		{
			get 
			{
				return MonoEmbeddableElementDisplayStyle.Default;
			}
		}

		#endregion BorderStyle

		#region DisplayStyle
		public MonoEmbeddableElementDisplayStyle DisplayStyle
		{
			get { return this.displayStyle; }
			set
			{
				if ( value == this.displayStyle ) return;

				this.displayStyle = value; 
			}
		}
		#endregion DisplayStyle

		#region SpinButton...
		#region SpinButtonDisplayStyle
		/// <summary>
		/// Determines when the spin buttons are displayed.
		/// </summary>
		public MonoButtonDisplayStyle SpinButtonDisplayStyle
		{
			get { return this.spinButtonDisplayStyle; }
			set 
			{ 
				if ( this.spinButtonDisplayStyle == value )
					return;

				// The editor is updated before the local field, and
				// ResetEditorSpinButtonDisplayStyle then runs with both already changed.
				this.editor.SpinButtonDisplayStyle = value;
				this.spinButtonDisplayStyle = value;
				this.ResetEditorSpinButtonDisplayStyle();
			}
		}
		#endregion SpinButtonDisplayStyle

		#region ButtonStyle
		/// <summary>
		/// Specifies the style with which the buttons are rendered.
		/// </summary>
		public MonoUIElementButtonStyle ButtonStyle
		{
			get { return this.buttonStyle; }
			set
			{
				if ( value == this.buttonStyle ) return;

				this.buttonStyle = value; 
			}
		}
		#endregion ButtonStyle

		#region SpinButtonAlignment
		/// <summary>
		/// Returns the position of the spin buttons within the control.
		/// </summary>
		public MonoButtonAlignment SpinButtonAlignment
		{
			get { return this.spinButtonAlignment;}
			set
			{
				if ( this.spinButtonAlignment == value )
					return;

				this.spinButtonAlignment = value;

				this.ResetEditorSpinButtonDisplayStyle();
			}
		}
		#endregion SpinButtonAlignment
		#endregion Spin Button...

		#region Enabled
		/// <summary>
		/// Indicates whether the control is displayed in an enabled state.
		/// </summary>
		public override bool Enabled
		{
			get { return base.Enabled; }
			set
			{
				base.Enabled = value;

				// The base setter runs first, so OnEnabledChanged may already have pushed the same
				// value to the editor; setting it again here is harmless.
				this.editor.Enabled = value;
			}
		}
		#endregion Enabled

		#region Appearance
		/// <summary>
		/// Returns or sets the appearance of the control.
		/// </summary>
		[DesignerSerializationVisibility( DesignerSerializationVisibility.Visible )]
		public MonoAppearanceBase Appearance
		{
			get
			{
				if ( this.controlAppearance == null )
				{
					this.controlAppearance = new MonoAppearanceHolder();
					this.controlAppearance.SubObjectPropChanged += this.SubObjectPropChangeHandler;
				}

				return this.controlAppearance.Appearance;
			}
			set
			{
				// Assigning the same appearance again is skipped only once the holder actually has
				// one, so the first assignment always goes through.
				if ( this.controlAppearance != null && this.controlAppearance.HasAppearance && value == this.controlAppearance.Appearance )
					return;

				if ( this.controlAppearance == null )
				{
					// The change handler is attached only when the holder is created, so it is
					// never subscribed twice.
					this.controlAppearance = new MonoAppearanceHolder();
					this.controlAppearance.SubObjectPropChanged += this.SubObjectPropChangeHandler;
				}

				this.controlAppearance.Appearance = value;
				// mainElement is invalidated only when it has been assigned; nothing in this class
				// assigns it.
				if ( this.mainElement != null )
					this.mainElement.Invalidate();
			}
		}

		/// <summary>
		/// Indicates whether an appearance holder has been created for the control.
		/// </summary>
		[Browsable( false )]
		[DesignerSerializationVisibility( DesignerSerializationVisibility.Hidden )]
		public bool HasAppearance
		{
			get { return this.controlAppearance != null; }
		}

		protected SubObjectPropChangeEventHandler SubObjectPropChangeHandler
		{
			get
			{
				if ( this.subObjectPropChangeHandler == null )
					this.subObjectPropChangeHandler = new SubObjectPropChangeEventHandler( this.OnSubObjectPropChanged );

				return this.subObjectPropChangeHandler;
			}
		}
		#endregion Appearance

		#region ButtonAppearance
		/// <summary>
		/// Returns or sets the appearance of the buttons.
		/// </summary>
		[DesignerSerializationVisibility( DesignerSerializationVisibility.Visible )]
		public MonoAppearanceBase ButtonAppearance
		{
			get
			{
				if ( this.buttonAppearance == null )
				{
					this.buttonAppearance = new MonoAppearanceHolder();
					this.buttonAppearance.SubObjectPropChanged += this.SubObjectPropChangeHandler;
				}

				return this.buttonAppearance.Appearance;
			}
			set
			{
				if ( this.buttonAppearance != null && this.buttonAppearance.HasAppearance && value == this.buttonAppearance.Appearance )
					return;

				if ( this.buttonAppearance == null )
				{
					// Same lazy creation as for the control appearance; the handler is attached
					// once, when the holder is created.
					this.buttonAppearance = new MonoAppearanceHolder();
					this.buttonAppearance.SubObjectPropChanged += this.SubObjectPropChangeHandler;
				}

				this.buttonAppearance.Appearance = value;
				// As with Appearance, mainElement is invalidated only when it has been assigned.
				if ( this.mainElement != null )
					this.mainElement.Invalidate();
			}
		}

		/// <summary>
		/// Indicates whether an appearance holder has been created for the buttons.
		/// </summary>
		[Browsable( false )]
		[DesignerSerializationVisibility( DesignerSerializationVisibility.Hidden )]
		public bool HasButtonAppearance
		{
			get { return this.buttonAppearance != null; }
		}
		#endregion ButtonAppearance
		#endregion Appearance
		#endregion Public Properties

		#region Private Properties

		#region PropertyChangedEventHandler
		protected PropertyChangedEventHandler PropertyChangedHandler
		{
			get 
			{
				if ( this.propChangedEventHandler == null )
					this.propChangedEventHandler = new PropertyChangedEventHandler( this.OnPropChanged );

				return this.propChangedEventHandler; 
			}
		}
		#endregion PropertyChangedEvent

		#region ValueChangedEventHandler
		protected EventHandler ValueChangedEventHandler
		{
			get 
			{
				if ( this.valueChangedEventHandler == null )
					this.valueChangedEventHandler = new EventHandler(this.OnValueChanged);

				return this.valueChangedEventHandler; 
			}
		}
		#endregion ValueChangedEventHandler
		#region BeforeEnterEditModeEventHandler
		protected CancelEventHandler BeforeEnterEditModeEventHandler
		{
			get 
			{
				if ( this.beforeEnterEditModeEventHandler == null )
					this.beforeEnterEditModeEventHandler = new CancelEventHandler(this.OnBeforeEnterEditMode);

				return this.beforeEnterEditModeEventHandler; 
			}
		}
		#endregion BeforeEnterEditModeEventHandler
		#region BeforeExitEditModeEventHandler
		protected BeforeExitEditModeEventHandler BeforeExitEditModeEventHandler
		{
			get 
			{
				if ( this.beforeExitEditModeEventHandler == null )
					this.beforeExitEditModeEventHandler = new BeforeExitEditModeEventHandler(this.OnBeforeExitEditMode);

				return this.beforeExitEditModeEventHandler; 
			}
		}
		#endregion BeforeEnterEditModeEventHandler
		#region AfterEnterEditModeEventHandler
		protected EventHandler AfterEnterEditModeEventHandler
		{
			get 
			{
				if ( this.afterEnterEditModeEventHandler == null )
					this.afterEnterEditModeEventHandler = new EventHandler(this.OnAfterEnterEditMode);

				return this.afterEnterEditModeEventHandler; 
			}
		}
		#endregion AfterEnterEditModeEventHandler
		#region AfterExitEditModeEventHandler
		protected EventHandler AfterExitEditModeEventHandler
		{
			get 
			{
				if ( this.afterExitEditModeEventHandler == null )
					this.afterExitEditModeEventHandler = new EventHandler(this.OnAfterExitEditMode);

				return this.afterExitEditModeEventHandler; 
			}
		}
		#endregion AfterExitEditModeEventHandler
		#endregion Private Properties

		#region Public Methods

		#region Reset Methods

		#region Appearance
		#region BorderStyle
		/// <summary>
		/// Resets BorderStyle property to its default value.
		/// </summary>
		[EditorBrowsable( EditorBrowsableState.Advanced )]
		public void ResetBorderStyle()
		{
			this.borderStyle = MonoUIElementBorderStyle.Default;
		}
		#endregion BorderStyle

		#region DisplayStyle
		[EditorBrowsable( EditorBrowsableState.Advanced )]
		public void ResetDisplayStyle()
		{
			this.displayStyle = MonoEmbeddableElementDisplayStyle.Default;
		}
		#endregion DisplayStyle

		#region SpinButton...
		#region SpinButtonDisplayStyle
		/// <summary>
		/// Resets SpinButtonDisplayStyle property to its default value.
		/// </summary>
		[EditorBrowsable( EditorBrowsableState.Advanced )]
		public void ResetSpinButtonDisplayStyle()
		{
			// Never is the default here, matching ShouldSerializeSpinButtonDisplayStyle; the
			// editor is not updated with the new value.
			this.spinButtonDisplayStyle = MonoButtonDisplayStyle.Never;
			this.ResetEditorSpinButtonDisplayStyle();
		}
		#endregion SpinButtonDisplayStyle

		#region ButtonStyle
		/// <summary>
		/// Resets ButtonStyle property to its default value.
		/// </summary>
		[EditorBrowsable( EditorBrowsableState.Advanced )]
		public void ResetButtonStyle()
		{
			this.buttonStyle = MonoUIElementButtonStyle.Default;
		}
		#endregion ButtonStyle

		#region SpinButtonAlignment
		/// <summary>
		/// Resets SpinButtonAlignment property to its default value.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Advanced)]
		public void ResetSpinButtonAlignment()
		{
			// Right is the default, matching ShouldSerializeSpinButtonAlignment.
			this.spinButtonAlignment = MonoButtonAlignment.Right;
			this.ResetEditorSpinButtonDisplayStyle();
		}
		#endregion SpinButtonAlignment
		#endregion Spin Button...
		#endregion Appearance

		#region Behavior
		#region MaskInput
		/// <summary>
		/// Resets the InputMask to its default state.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Advanced)]
		public void ResetMaskInput()
		{
			this.inputMask = null;
		}
		#endregion MaskInput

		#region MaskDataMode
		/// <summary>
		/// Resets the DataMode to its default state.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Advanced)]
		public void ResetMaskDataMode()
		{
			// Raw is the default, matching ShouldSerializeMaskDataMode, although the field itself
			// starts at the enum's zero value.
			this.dataMode = MonoMaskMode.Raw;
		}
		#endregion MaskDataMode

		#region MaskDisplayMode
		/// <summary>
		/// Resets the DisplayMode to its default state.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Advanced)]
		public void ResetMaskDisplayMode()
		{
			this.displayMode = MonoMaskMode.IncludeBoth;
		}
		#endregion MaskDisplayMode

		#region MaskClipMode
		/// <summary>
		/// Resets the ClipMode to its default state.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Advanced)]
		public void ResetMaskClipMode()
		{
			this.clipMode = MonoMaskMode.IncludeLiterals;
		}
		#endregion MaskClipMode

		#region FormatProvider
		/// <summary>
		/// Resets the FormatProvider to its default state.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Advanced)]
		public void ResetFormatProvider()
		{
			this.formatProvider = null;
		}
		#endregion FormatProvider

		#region FormatString
		/// <summary>
		/// Resets the format string.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Advanced)]
		public void ResetFormatString()
		{
			this.formatString = null;
		}
		#endregion FormatString

		#region PromptChar
		/// <summary>
		/// Returns property value to its default.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Advanced)]
		public void ResetPromptChar()
		{
			this.promptChar = '_';
		}
		#endregion PromptChar
		#endregion Behavior
		#endregion Reset Methods

		#region ShouldSerialize Methods

		#region Appearance
		#region BorderStyle
		/// <summary>
		/// This method is used by Visual Studio's Property Window to determine if the BorderStyle property should be persisted in the control's serialized code.
		/// </summary>
		/// <returns>Returns true if BorderStyle  has a value other than MonoUIElementBorderStyle.Default, or false if the value is set to MonoUIElementBorderStyle.Default.</returns>
		protected bool ShouldSerializeBorderStyle()
		{
			return this.borderStyle != MonoUIElementBorderStyle.Default;
		}
		#endregion BorderStyle

		#region DisplayStyle
		/// <summary>
		/// This method is used by Visual Studio's Property Window to determine if the DisplayStyle property should be persisted in the control's serialized code.
		/// </summary>
		/// <returns>Returns true if DisplayStyle has a value other than MonoEmbeddableElementDisplayStyle.Default, or false if the value is set to MonoEmbeddableElementDisplayStyle.Default.</returns>
		protected bool ShouldSerializeDisplayStyle()
		{
			return this.displayStyle != MonoEmbeddableElementDisplayStyle.Default;
		}
		#endregion DisplayStyle

		#region SpinButton...
		#region SpinButtonDisplayStyle
		/// <summary>
		/// Returns whether the SpinButtonDisplayStyle property should be serialized.
		/// </summary>
		protected bool ShouldSerializeSpinButtonDisplayStyle()
		{
			return this.spinButtonDisplayStyle != MonoButtonDisplayStyle.Never;
		}
		#endregion SpinButtonDisplayStyle

		#region ButtonStyle
		/// <summary>
		/// This method is used by Visual Studio's Property Window to determine if the ButtonStyle property should be persisted in the control's serialized code.
		/// </summary>
		protected bool ShouldSerializeButtonStyle()
		{
			return this.buttonStyle != MonoUIElementButtonStyle.Default;
		}
		#endregion ButtonStyle

		#region SpinButtonAlignment
		/// <summary>
		/// Returns whether the SpinButtonAlignment property should be serialized or not.
		/// </summary>
		protected bool ShouldSerializeSpinButtonAlignment()
		{
            return this.spinButtonAlignment != MonoButtonAlignment.Right;
		}
		#endregion SpinButtonAlignment
		#endregion Spin Button...



		#endregion Appearance


		#region Behavior
		#region MaskInput
		/// <summary>
		/// Returns whether the InputMask property should be serialized or not.
		/// </summary>
		protected bool ShouldSerializeMaskInput()
		{
			return this.inputMask != null;
		}
		#endregion MaskInput

		#region MaskDataMode
		/// <summary>
		/// Returns whether the DataMode property should be serialized or not.
		/// </summary>
		protected bool ShouldSerializeMaskDataMode()
		{
			return this.dataMode != MonoMaskMode.Raw;
		}
		#endregion MaskDataMode

		#region MaskDisplayMode
		/// <summary>
		/// Returns whether the DisplayMode property should be serialized or not.
		/// </summary>
		protected bool ShouldSerializeMaskDisplayMode()
		{
			return this.displayMode != MonoMaskMode.IncludeBoth;
		}
		#endregion MaskDisplayMode

		#region MaskClipMode
		/// <summary>
		/// Returns whether the ClipMode property should be serialized or not.
		/// </summary>
		protected bool ShouldSerializeMaskClipMode()
		{
			return this.clipMode != MonoMaskMode.IncludeLiterals;
		}
		#endregion MaskClipMode

		#region FormatProvider
		/// <summary>
		/// Returns whether the FormatProvider property should be serialized or not.
		/// </summary>
		protected bool ShouldSerializeFormatProvider()
		{
			return this.formatProvider != null;
		}
		#endregion FormatProvider

		#region FormatString
		/// <summary>
		/// Returns whether the FormatString property should be serialized or not.
		/// </summary>
		protected bool ShouldSerializeFormatString()
		{
			return this.formatString != null;
		}
		#endregion FormatString

		#region PromptChar
		/// <summary>
		/// Returns whether the PromptChar property should be serialized or not.
		/// </summary>
		protected bool ShouldSerializePromptChar()
		{
			// This compares against '_', the same default that ResetPromptChar restores.
			return this.PromptChar != '_';
		}
		#endregion PromptChar
		#endregion Behavior

		#endregion ShouldSerialize Methods

		#region OnCreateControl
		protected override void OnCreateControl()
		{
			this.AutoSizeControl( );

            this.HookParentForm();

			base.OnCreateControl();
			// The back colour is forced after base creation, so it overrides whatever
			// base.OnCreateControl set.
			this.SyncBackColor();
		}
		#endregion OnCreateControl

		#region Dispose( bool disposing )
		protected override void Dispose( bool disposing )
		{
			// Only explicit disposal releases the editor and element; a finalizer call returns at
			// once and skips base.Dispose as well.
			if ( disposing == false )
				return;

            this.UnhookParentForm();

			// The editor is disposed only if it was created and is not already disposed, so
			// calling Dispose twice does not dispose it twice.
			if ( ( this.embeddableEditor != null ) && ( this.embeddableEditor.Disposed == false ) )
				this.embeddableEditor.Dispose();

			// Like the editor, mainElement is disposed only if it was assigned and is not already disposed.
			if ( ( this.mainElement != null ) && !this.mainElement.Disposed )
				this.mainElement.Dispose();

			this.propChangedEventHandler = null;

			base.Dispose( disposing );
		}
		#endregion Dispose( bool disposing )



#region Paint





		protected override void OnPaint( PaintEventArgs e )
		{
			base.OnPaint( e );
            
			// On the first draw, enter edit mode if the control is always in edit mode.
			//
			if ( this.firstDraw )
			{
				// The flag is cleared before edit mode is entered, so a repaint triggered by
				// entering edit mode cannot enter it a second time.
				this.firstDraw = false;

				// In this class EnterEditMode always returns false, so this step does something
				// only where a derived class overrides it.
				if ( this.AlwaysInEditMode )
				{
					if ( ! this.Editor.IsInEditMode ) 
						this.EnterEditMode( );
				}
			}
		}
#endregion Paint




		#region IsInputKey
		protected bool IsInputKey(MonoKeys keyData)
		{
			return this.Editor.IsInputKey(keyData);
		}


		protected bool IsInputChar( char charCode )
		{
			return true;
		}
		#endregion IsInputKey

		#region OnEnabledChanged
		protected override void OnEnabledChanged(EventArgs e)
		{
			// The editor is updated before base.OnEnabledChanged, so handlers of the base event
			// see the editor already in step.
			this.editor.Enabled = this.Enabled;

			base.OnEnabledChanged(e);
		}
		#endregion OnEnabledChanged

		#region OnKeyDown
		protected override void OnKeyDown(MonoKeyEventArgs e)
		{
			base.OnKeyDown(e);
			if ( e.Handled || ! this.IsInputKey(e.KeyData) )
				return;
		}
		#endregion OnKeyDown

		#region OnKeyUp
		protected override void OnKeyUp(MonoKeyEventArgs e)
		{
			base.OnKeyUp( e );

			if ( ! this.IsInputKey(e.KeyData) )
				return;
		}
		#endregion OnKeyUp

		#region OnKeyPress
		protected override void OnKeyPress(MonoKeyPressEventArgs e)
		{
			base.OnKeyPress(e);
			if ( e.Handled )
				return;
		}
		#endregion OnKeyPress

		#region EnterEditMode
		internal override bool EnterEditMode( )
		{
            return false;
		}
		#endregion EnterEditMode

		#region OnAppStyleChanged
		internal void OnAppStyleChanged()
		{
			this.SyncBackColor();
		}
		#endregion OnAppStyleChanged

		#region SyncBackColor
		private void SyncBackColor()
		{
			// This always writes white through base.BackColor, skipping the override below, so the
			// appearance back colour is left alone.
			base.BackColor = Color.White;
		}
		#endregion SyncBackColor

		#region ResetEditorSpinButtonDisplayStyle
		internal void ResetEditorSpinButtonDisplayStyle()
		{
		}
		#endregion ResetEditorSpinButtonDisplayStyle

		#region IsValueWithinMinMaxRange
		protected internal virtual bool IsValueWithinMinMaxRange( object val )
		{
			// A bound that is null or not IComparable counts as no limit on that side.
			IComparable min = this.InternalMinValue as IComparable;
			IComparable max = this.InternalMaxValue as IComparable;
			// A null or non-comparable value is always out of range, even when neither bound is
			// set.
			IComparable c   = val as IComparable;

			// Both bounds are inclusive: with min 1 and max 10, values 1 and 10 pass while 0 and
			// 11 fail.
			return null != c 
				&& ( null == min || c.CompareTo( min ) >= 0 ) 
				&& ( null == max || c.CompareTo( max ) <= 0 );
		}
		#endregion IsValueWithinMinMaxRange

		
		#region ConvertStringToNumericValue
		protected internal virtual bool ConvertStringToNumericValue( string stringVal, out object objectValue ) 
		{
			objectValue = null;
			return false;
		}
		#endregion ConvertStringToNumericValue


		#region CreateEmbeddableEditorOwner
		protected internal virtual void CreateEmbeddableEditorOwner()
		{
		}
		#endregion CreateEmbeddableEditorOwner

		#region OnFormActivate
		protected internal void OnFormActivate( EventArgs e )
		{
			if (this.mainElement == null)
				return;
		}
		#endregion OnFormActivate

		#region OnFormDeactivate
		protected internal void OnFormDeactivate( EventArgs e )
		{
			if (this.mainElement == null)
				return;
		}
		#endregion OnFormDeactivate
		#endregion Public Methods

		#region Internal Methods

		#region Appearance

		#region ShouldAutoSize
		internal override bool ShouldAutoSizeHeight( out int height )
		{
			height = 0;
			return false;
		}
		#endregion ShouldAutoSize
		#endregion Appearance
		#endregion Internal Methods

		#region Appearance
		#region Shared Props

		#region ShouldSerializeAppearance
		/// <summary>
		/// Returns whether the Appearance property has been set to some value.
		/// </summary>
		protected bool ShouldSerializeAppearance( )
		{
			return false;
		}
		#endregion ShouldSerializeAppearance

		#region ResetAppearance
		/// <summary>
		/// Resets the appearance.
		/// </summary>
		[EditorBrowsable( EditorBrowsableState.Advanced )]
		public void ResetAppearance( )
		{
			// With no appearance holder yet there is nothing to reset, and reading Appearance here
			// would create one.
			if ( ! this.HasAppearance )
			{
				return;
			}

			// In case image is set or font has been explicitly set, then autosize the
			// control. Otherwise the control is not going to get autosized.
			//
			bool autoSize = this.Appearance.ShouldSerializeFontData( ) || this.Appearance.Image != null;

			this.controlAppearance.Reset( );

			if ( autoSize )
				this.AutoSizeControl( );
		}
		#endregion ResetAppearance

		#region ResolveButtonAppearance
		public void ResolveButtonAppearance( ref MonoAppearanceData appearance, 
			ref MonoAppearancePropFlags requestedProps )
		{
		}
		#endregion ResolveButtonAppearance

		#region ResolveAppearance
		/// <summary>
		/// Called to resolve custom appearance.
		/// </summary>
		/// <param name="appearance">Resolved appearance data.</param>
		/// <param name="requestedProps">Specifies properties that are being requested.</param>
		public void ResolveAppearance( ref MonoAppearanceData appearance, ref MonoAppearancePropFlags requestedProps )
		{
		}
		#endregion ResolveAppearance

		#region ResolveRemainingFontSettings
		internal void ResolveRemainingFontSettings(ref MonoAppearanceData appData, ref MonoAppearancePropFlags requestedProps)
		{
		}
		#endregion ResolveRemainingFontSettings

		#region ResolveControlAppearance
		internal void ResolveControlAppearance(ref MonoAppearanceData appData,
			ref MonoAppearancePropFlags requestedProps)
		{
		} 
		#endregion ResolveControlAppearance
		#endregion Shared Props
		#endregion Appearance

		#region Shared Button Props

		#region ShouldSerializeButtonAppearance
		/// <summary>
		/// Returns whether the button's appearance property has been set to some value.
		/// </summary>
		protected bool ShouldSerializeButtonAppearance( )
		{
			return false;
		}
		#endregion ShouldSerializeButtonAppearance

		#region ResetButtonAppearance
		/// <summary>
		/// Resets the button's appearance.
		/// </summary>
		[EditorBrowsable( EditorBrowsableState.Advanced )]
		public void ResetButtonAppearance( )
		{
			if ( ! this.HasButtonAppearance )
				return;

			this.buttonAppearance.Reset( );
		}
		#endregion ResetButtonAppearance

		#endregion Shared Button Props

		#region Base Class Overrides
		#region OnSubObjectPropChanged
		protected virtual void OnSubObjectPropChanged(PropChangeInfo propChangeInfo)
		{
		}
		#endregion OnSubObjectPropChanged
		#region OnPropChanged
		private void OnPropChanged( object sender, PropertyChangedEventArgs args )
		{
			this.OnPropChanged( args );
		}

		protected virtual void OnPropChanged( PropertyChangedEventArgs args )
		{
		}
		#endregion OnPropChanged

		#region OnValueChanged
		private void OnValueChanged( object sender, EventArgs args )
		{
			this.OnValueChanged( args );
		}
		#endregion OnValueChanged
		#region OnBeforeEnterEditMode
		private void OnBeforeEnterEditMode( object sender, CancelEventArgs args )
		{
			this.OnBeforeEnterEditMode( args );
		}
		#endregion OnBeforeEnterEditMode
		#region OnBeforeExitEditMode
		private void OnBeforeExitEditMode( object sender, BeforeExitEditModeEventArgs args )
		{
			// Derived code runs first and may set Cancel; the cached text selection is applied
			// only when the exit is allowed to go ahead.
			this.OnBeforeExitEditMode( args );

			// Only save the selection if the embeddable editor is leaving edit mode. We don't want
			// to save the selection when it's cancelled.
			//
			if ( args.Cancel )
				return;
			
			this.ApplyCachedTextSelection( sender as MonoEmbeddableEditorBase, false  );
		}
		#endregion OnBeforeExitEditMode
		#region OnAfterEnterEditMode
		private void OnAfterEnterEditMode( object sender, EventArgs args )
		{
			// The cached selection is applied before AfterEnterEditMode fires, so handlers of that
			// event see the selection already in place.
			this.ApplyCachedTextSelection( sender as MonoEmbeddableEditorBase, true );
			this.OnAfterEnterEditMode( args );
		}
		#endregion OnAfterEnterEditMode
		#region OnAfterExitEditMode
		private void OnAfterExitEditMode( object sender, EventArgs args )
		{
			this.OnAfterExitEditMode( args );
		}
		#endregion OnAfterExitEditMode
		#endregion Base Class Overrides
		#region BackColor

		#region Source - XamEditors


		// If the back color is changed then the appearance's back color is updated as well.
		//
		[Browsable(false), EditorBrowsable(EditorBrowsableState.Never)]
		public override System.Drawing.Color BackColor 
		{
			get { return base.BackColor; }
			set 
			{
				// The base colour and the appearance colour are set together so they stay in step;
				// reading Appearance creates the holder if it does not exist.
				base.BackColor = value; 
				Appearance.BackColor = value;
			}
		}



		[Browsable(false), EditorBrowsable(EditorBrowsableState.Never)]
		public override Image BackgroundImage
		{
			get { return base.BackgroundImage; }
			set 
			{
				base.BackgroundImage = value; 
				// Reading Appearance creates the appearance holder if needed, so setting this
				// property always leaves HasAppearance true.
				Appearance.ImageBackground = value;
			}
		}

		[Browsable(false), EditorBrowsable(EditorBrowsableState.Never)]
		public override System.Drawing.Color ForeColor 
		{
			get { return base.ForeColor; }
			set 
			{
				base.ForeColor = value; 
				this.Appearance.ForeColor = value;
			}
		}

		[Browsable(false), EditorBrowsable(EditorBrowsableState.Never)]
		public override MonoCursor Cursor 
		{
			get { return base.Cursor; }
			set 
			{
				base.Cursor = value; 
				Appearance.Cursor = value;
			}
		}

		#endregion

		#endregion BackColor

		/// <summary>
		/// Indicates whether the control has created its internal embeddable editor.
		/// </summary>
		protected bool HasInternalEditor
		{
			// This checks the field directly, so unlike Editor it never creates the editor.
			get { return this.embeddableEditor != null; }
		}


		protected MonoEmbeddableEditorButtonBase ExternalEditor
		{
			// Reading this creates the cloned editor if it does not exist, whereas
			// HasExternalEditor only checks for it.
			get { return this.EditorCopy; }
		}


		protected bool HasExternalEditor
		{
			get { return this.embeddableEditorCopy != null; }
		}


#region Event Declarations

		#region ValueChanged
		/// <summary>
		/// Occurs when the value of the editor has changed.
		/// </summary>
		public event EventHandler ValueChanged
		{
			// Every edit-mode and value event is stored in the shared Events list under its own
			// static key rather than in a field.
			add    { this.Events.AddHandler(EVENT_VALUECHANGED, value); }
			remove { this.Events.RemoveHandler(EVENT_VALUECHANGED, value); }
		}
		#endregion ValueChanged
		#region BeforeEnterEditMode
		/// <summary>
		/// Occurs before the control enters edit mode.
		/// </summary>
		public event CancelEventHandler BeforeEnterEditMode
		{
			add    { this.Events.AddHandler(EVENT_BEFOREENTEREDITMODE, value); }
			remove { this.Events.RemoveHandler(EVENT_BEFOREENTEREDITMODE, value); }
		}
		#endregion BeforeEnterEditMode
		#region BeforeExitEditMode
		/// <summary>
		/// Occurs before the control exits edit mode.
		/// </summary>
		public event BeforeExitEditModeEventHandler BeforeExitEditMode
		{
			add		{ this.Events.AddHandler( EVENT_BEFOREEXITEDITMODE, value ); }
			remove	{ this.Events.RemoveHandler( EVENT_BEFOREEXITEDITMODE, value ); }
		}
		#endregion BeforeExitEditMode
		#region AfterEnterEditMode
		/// <summary>
		/// Occurs after the control has entered edit mode.
		/// </summary>
		public event EventHandler AfterEnterEditMode
		{
			add    { this.Events.AddHandler(EVENT_AFTERENTEREDITMODE, value); }
			remove { this.Events.RemoveHandler(EVENT_AFTERENTEREDITMODE, value); }
		}
		#endregion AfterEnterEditMode
		#region AfterExitEditMode
		/// <summary>
		/// Occurs after the control has exited edit mode.
		/// </summary>
		public event EventHandler AfterExitEditMode
		{
			add		{ this.Events.AddHandler( EVENT_AFTEREXITEDITMODE, value ); }
			remove	{ this.Events.RemoveHandler( EVENT_AFTEREXITEDITMODE, value ); }
		}
		#endregion AfterExitEditMode

		#region TextChanged
		[Browsable(false), EditorBrowsable(EditorBrowsableState.Never)]
		public new event EventHandler TextChanged
		{
			// This hides the base event but forwards to it unchanged, so subscribers still receive
			// the text-changed notifications raised in OnValueChanged.
			add  { base.TextChanged += value; }
			remove { base.TextChanged -= value; }
		}
		#endregion TextChanged

#endregion Event Declarations



        #region OnValueChanged



		/// <summary>
		/// Called to notify when the editor's value has changed.
		/// </summary>
		/// <param name="args">EventArgs that contains the event data.</param>
		protected virtual void OnValueChanged( EventArgs args )
		{
			try
			{
				// The flag stays set for the whole notification, and the finally block clears it
				// even when a handler throws or the early return for an invalid value is taken.
				this.isProcessingEditorValueChanged = true;

				// Notify the text changed event.
				this.OnTextChanged( new EventArgs( ) );

				// An invalid editor value still raises the text-changed notification above, but it
				// is never copied into InternalValue and ValueChanged is not fired, so the last
				// stored value is kept.
				if ( !this.Editor.IsValid )
					return;

				// The stored value is updated before FireValueChanged, so handlers that read the
				// control's value see the new one.
				this.InternalValue = this.Editor.Value;

				// Fire the event for any user-code handlers.
				this.FireValueChanged( args );

			}
			finally
			{
				this.isProcessingEditorValueChanged = false;
			}
		}

		/// <summary>
		/// Fires the ValueChanged event.
		/// </summary>
		/// <param name="e">EventArgs that contains the event data.</param>
		protected internal virtual void FireValueChanged( EventArgs e )
		{
			// Handlers live in the Events list keyed by the private static objects, so a null
			// lookup means nobody subscribed and the event is skipped without error.
			EventHandler eh = (EventHandler)this.Events[ EVENT_VALUECHANGED ];
			if ( null != eh )
				eh( this, e );
		}



#endregion OnValueChanged


#region OnBeforeEnterEditMode


		/// <summary>
		/// Called to notify when the control is entering the edit mode.
		/// </summary>
		/// <param name="args"><see cref="CancelEventArgs"/> that contains the event data.</param>
		protected virtual void OnBeforeEnterEditMode( CancelEventArgs args )
		{
            this.FireBeforeEnterEditMode(args);
		}

		/// <summary>
		///		Called when the control is about to exit edit mode. Cancels the exit when the control
		///		is always in edit mode.
		/// </summary>
		protected virtual void OnBeforeExitEditMode( BeforeExitEditModeEventArgs args )
		{
			// When the control is always in edit mode the exit is cancelled and
			// FireBeforeExitEditMode is not called, so user handlers never see the attempt.
			if ( this.AlwaysInEditMode )
                args.Cancel = true;
			else
				this.FireBeforeExitEditMode( args );
		}

		/// <summary>
		///		Called after the <see cref="MonoNumericEditorBase.AfterEnterEditMode"/> event is generated.
		///		This method also provides a means for handling this event without attaching
		///		a delegate.
		/// </summary>
		/// <param name="args"><see cref="EventArgs"/> associated with the event.</param>
		protected virtual void OnAfterEnterEditMode( EventArgs args )
		{
			this.FireAfterEnterEditMode( args );
		}

		/// <summary>
		///		Called after the <see cref="MonoNumericEditorBase.AfterExitEditMode"/> event is generated.
		///		This method also provides a means for handling this event without attaching
		///		a delegate.
		/// </summary>
		/// <param name="args"><see cref="EventArgs"/> associated with the event.</param>
		protected virtual void OnAfterExitEditMode( EventArgs args )
		{
			this.FireAfterExitEditMode( args );
		}


		#region Fire methods ( BeforeEnterEditMode, BeforeExitEditMode, AfterEnterEditMode, AfterExitEditMode )
		#region FireBeforeEnterEditMode
		/// <summary>
		/// Calls the <see cref = "MonoNumericEditorBase.BeforeEnterEditMode">BeforeEnterEditMode</see> delegate for this instance.
		/// </summary>
		protected internal virtual void FireBeforeEnterEditMode( CancelEventArgs e )
		{
			CancelEventHandler eh	= (CancelEventHandler)this.Events[EVENT_BEFOREENTEREDITMODE];
			if ( null != eh )
				eh( this, e );
		}
		#endregion FireBeforeEnterEditMode
		#region FireBeforeExitEditMode
		/// <summary>
		/// Fires nothing here; derived classes decide when to fire the BeforeExitEditMode event.
		/// </summary>
		protected internal virtual void FireBeforeExitEditMode( BeforeExitEditModeEventArgs e )
		{
		}
		#endregion FireBeforeExitEditMode
		#region FireAfterEnterEditMode
		/// <summary>
		/// Calls the <see cref = "MonoNumericEditorBase.AfterEnterEditMode">AfterEnterEditMode</see> delegate for this instance.
		/// </summary>
		protected internal virtual void FireAfterEnterEditMode( EventArgs e )
		{
			EventHandler eh	= (EventHandler)this.Events[EVENT_AFTERENTEREDITMODE];
			if ( null != eh )
				eh( this, e );
		}
		#endregion FireAfterEnterEditMode
		#region FireAfterExitEditMode
		/// <summary>
		/// Calls the <see cref = "MonoNumericEditorBase.AfterExitEditMode">AfterExitEditMode</see> delegate for this instance.
		/// </summary>
		protected internal virtual void FireAfterExitEditMode( EventArgs e )
		{
			EventHandler eh	= (EventHandler)this.Events[EVENT_AFTEREXITEDITMODE];
			if ( null != eh )
				eh( this, e );
		}
		#endregion FireAfterExitEditMode
		#endregion Fire methods ( BeforeEnterEditMode, BeforeExitEditMode, AfterEnterEditMode, AfterExitEditMode )
#endregion OnBeforeEnterEditMode


        #region IMonoEdit Members

        protected internal override MonoEditorWithMask GetEditor()
        {
            // Returns null when the editor is not a MonoEditorWithMask or when the control is
            // disposing.
            return this.EditorWithMask;
        }

        protected internal override MonoMaskMode GetMaskDisplayMode()
        {
            return this.MaskDisplayMode;
        }

        protected internal override bool GetNullable()
        {
            return false;
        }

        protected internal override string GetNullText()
        {
            return string.Empty;
        }

        protected internal override object GetValue()
        {
            return this.InternalValue;
        }

        protected internal override void SetValue(string newVal)
        {
            // The string is stored as it is, with no conversion, so after this call InternalValue
            // holds a string rather than a number.
            this.InternalValue = newVal;
        }

        protected internal override MonoUIElement GetUIElement()
        {
            // The cast throws if mainElement holds something that is not a MonoUIElement; a null
            // value passes through as null.
            return (MonoUIElement)this.UIElement;
        }

        #endregion
        internal MonoEditorWithMask EditorWithMask
        {
            get
            {
                return this.Editor as MonoEditorWithMask;
            }
        }

        #region UIElement
        /// <summary>
        /// UIElement property..
        /// </summary>
        [Browsable(false)]
        public object UIElement
        {
            get
            {
                return this.mainElement;
            }
        }
        #endregion UIElement



        private void HookParentForm()
        {
        }

        private void UnhookParentForm()
        {
        }
    }
}
