using System.Runtime.CompilerServices;
using System.Text;
using Allabex.Core.MonoControls.MonoWinMaskedEdit;
using System.Globalization;
using System.Security;
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Drawing;
using Allabex.Core.MonoControls.MonoGtkEditors;
using Allabex.Core.MonoControls.Shared;

namespace Allabex.Core.MonoControls
{
	/// <summary>
	/// Input Editor for a MonoEDIT with a mask.
	/// </summary>
	public class MonoEditorWithMask : MonoEmbeddableEditorButtonBase, System.ICloneable
	{
		internal static int DEFAULT_PADDING;
		internal static int DEFAULT_CARET_WIDTH_IN_INSERT_MODE;
		internal static int DEFAULT_CARET_INTERVAL; /* in msec */
		internal static char DEFAULT_PROMPT_CHAR;
		internal static char DEFAULT_PAD_CHAR;
		internal static MonoMaskMode DEFAULT_DISPLAY_MODE;
		internal static MonoMaskMode DEFAULT_DATA_MODE;
		internal static MonoMaskMode DEFAULT_CLIP_MODE;

		/// <summary>
		/// This is used as an escape sequence to determine if text should be localized.
		/// </summary>
		internal static string LOCALIZED_ESCAPE_SEQUENCE;

		internal const string AppStylingSelectedTextForeColor = "SelectedTextForeColor";
		internal const string AppStylingSelectedTextBackColor = "SelectedTextBackColor";
		private Color selectedTextBackColor;
		private Color selectedTextForeColor;
		MonoSpinButtonDisplayStyle _monoSpinButtonDisplayStyle;
		bool spinWrap;
		MonoMaskedEditTabNavigation tabNavigation;
		bool allowShiftingAcrossSections;
		object selectAllBehavior;
		MonoAutoFillDate _monoAutoFillDate;
		MonoAutoFillTime _AutoFillTime;
		private InvalidOperationEventHandler invalidOperation;
		Dictionary<MaskCache, object> parsedMaskHash;
		Type expectedType;
		private event InvalidCharEventHandler invalidChar;
		private object editorValue;
		private int _tempSelectionLength;
		private int _tempSelectionStart;
		private string _tempSelectedText;
		private bool _inTheMiddleOfMouseDown;
		private bool _showHideCaretFlag;
		private MonoSpinButtonDisplayStyle spinButtonDisplayStyle;
		private bool _DisplayNullTextWhenNotFocused;
		private bool _displayFormattedTextWhenNotFocused;
		private object showInkButton;
		private object selectAllBehaviorValue;

		/// <summary>
		/// MonoEditorWithMaskInfo instance that holds all the parsed mask information.
		/// </summary>
		private object editInfo = null;

		// SpinIncrement is an object to match the ui editors
		internal object spinIncrement = 1;

		#region CachedStyleProperties enum

		internal enum CachedStyleProperties
		{
			SelectedTextForeColor,
			SelectedTextBackColor,
		}
		#endregion

		#region MaskCache
		/// <summary>
		/// Key for the parsed mask cache: the same mask under an equal format provider reuses one
		/// parse.
		/// </summary>
		internal class MaskCache
		{
			readonly string mask;
			readonly IFormatProvider formatProvider;

			internal MaskCache(string mask, IFormatProvider formatProvider)
			{
				// A null mask is refused because Equals and GetHashCode both dereference it.
				if (mask == null) throw new ArgumentNullException("mask");
				this.mask = mask;
				this.formatProvider = formatProvider;
			}

			public override bool Equals(object obj)
			{
				MaskCache cache = obj as MaskCache;
				if (cache != null && cache.mask.Equals(this.mask))
				{
					// Two null providers, or the same instance twice, count as equal. When only
					// one side is null the keys differ.
					if (this.formatProvider == cache.formatProvider)
						return true;
					else if (this.formatProvider != null && cache.formatProvider != null)
						return this.formatProvider.Equals(cache.formatProvider);
				}
				return false;
			}

			/// <summary>
			/// Hashing the mask alone keeps the hash consistent with Equals. Keys that differ only
			/// by provider fall into the same bucket and are told apart by Equals.
			/// </summary>
			public override int GetHashCode()
			{
				return this.mask.GetHashCode();
			}
		}
		#endregion // MaskCache

		#region AccessibleTextManager
		/// <summary>
		/// Manages editors and native window 
		/// Note, this class uses security sensitive code to do some 
		/// of its operations.
		/// </summary>
		internal class AccessibleTextManager
		{
			private ListDictionary editorList;
			private ListDictionary controlList;
			private ListDictionary subclassList;
			private ListDictionary pendingHandleCreationList;
			private static AccessibleTextManager instance;
			/// <summary>
			/// A lazily created singleton with no locking, meant to be used from the UI thread.
			/// </summary>
			private static AccessibleTextManager Instance
			{
				get
				{
					if (instance == null)
						instance = new AccessibleTextManager();
					return instance;
				}
			}

			private ListDictionary EditorList
			{
				get
				{
					if (editorList == null)
						editorList = new ListDictionary();
					return editorList;
				}
			}

			private ListDictionary ControlList
			{
				get
				{
					if (controlList == null)
						controlList = new ListDictionary();
					return controlList;
				}
			}

			private ListDictionary SubclassList
			{
				get
				{
					if (subclassList == null)
						subclassList = new ListDictionary();
					return subclassList;
				}
			}

			private ListDictionary PendingHandleCreationList
			{
				get
				{
					if (pendingHandleCreationList == null)
						pendingHandleCreationList = new ListDictionary();
					return pendingHandleCreationList;
				}
			}

			private AccessibleTextManager() { }

			internal static void OnEnterEditMode(MonoEditorWithMask Editor)
			{
				// SecurityException is swallowed so that entering edit mode never fails because of
				// interop permissions.
				try
				{
					Instance.EnterEditMode(Editor);
				}
				catch (SecurityException)
				{
				}
			}

			internal static void OnExitEditMode(MonoEditorWithMask Editor)
			{
				Instance.ExitEditMode(Editor);
			}

			/// <summary>
			/// Controls whose handle is not created yet are skipped. Subclassing needs a native
			/// handle.
			/// </summary>
			internal static void VerifyNativeWindowWasCreated(MonoControl control)
			{
				if (!control.IsHandleCreated)
					return;

				// wrap this call in a try/catch block to prevent SecurityExceptions
				// from blowing this up. We don't want the act of creating the editor
				// to cause a problem
				try
				{
					Instance.CreateSubclasser(control);
					// Handler removal in OnControlDisposed works by delegate equality, so the same
					// method has to be attached here.
					control.Disposed += new EventHandler(Instance.OnControlDisposed);
				}
				catch (SecurityException)
				{
				}
			}

			private void EnterEditMode(MonoEditorWithMask Editor)
			{
			}

			private void CreateSubclasser(MonoControl control)
			{
				// At most one subclasser is created per control.
				if (SubclassList[control] != null)
					return;

				// wrap this in a try/catch block because we may get security
				// exceptions from interop code
				//
				try
				{
					CreateSubclasserUnsafe(control);
				}
				catch (SecurityException)
				{
				}
			}

			/// <summary>
			/// Note, this method does some security sensitive actions 
			/// so it has been isolated into its own method to allow us to easily wrap 
			/// it in a try/catch block
			/// </summary>
			private void CreateSubclasserUnsafe(MonoControl control)
			{
			}

			/// <summary>
			/// Called if we tried to wait for the control to get created to 
			/// subclass it but the control is getting disposed.
			/// </summary>
			private void RemoveWaitForHandleCreated( MonoControl control )
			{
				// Removing a handler that was never added does nothing, so this can be called
				// whether or not a wait was pending.
				control.HandleCreated -= new EventHandler(OnControlHandleCreated);

				if ( PendingHandleCreationList.Contains(control) )
					PendingHandleCreationList.Remove(control);
			}

			/// <summary>
			/// Called if we tried to wait for the control to get created before
			/// subclassing code. At this point we should be able to subclass it.
			/// </summary>
			/// <param name="sender"></param>
			/// <param name="e"></param>
			private void OnControlHandleCreated(object sender, EventArgs e)
			{
				RemoveWaitForHandleCreated(sender as MonoControl);
				this.CreateSubclasser(sender as MonoControl);
			}
		
			private void ExitEditMode(MonoEditorWithMask Editor)
			{
				// Editors that never entered edit mode have no mapped control and nothing to clean
				// up.
				MonoControl control = ControlList[Editor] as MonoControl;

				if ( control == null )
					return;

				if ( control != null && EditorList.Contains(control) )
					EditorList.Remove(control);

				if ( Editor != null && ControlList.Contains(Editor) )
					ControlList.Remove(Editor);

				if ( PendingHandleCreationList[control] != null )
					RemoveWaitForHandleCreated(control);
			}

			/// <summary>
			/// Clears every entry for the disposed control and detaches this handler, so the
			/// manager holds no reference to it afterward.
			/// </summary>
			private void OnControlDisposed(object sender, EventArgs e)
			{
				RemoveWaitForHandleCreated(sender as MonoControl);
				
				SubclassList.Remove(sender);

				if (sender is MonoControl)
					((MonoControl)sender).Disposed -= new EventHandler(OnControlDisposed);
			}
		}
		#endregion // AccessibleTextManager

		#region EditorWithMaskAccessibleObject
		protected class EditorWithMaskAccessibleObject
		{
			public MonoAccessibleRole Role
			{
				get
				{
					return MonoAccessibleRole.Text;
				}
			}

			public EditorWithMaskAccessibleObject(object parent, MonoEditorWithMask Editor, object owner, object ownerContext)
			{
			}

			public object GetChild(int index)
			{
				return null;
			}
		
			public int GetChildCount()
			{
				return 0;
			}

			protected internal MonoUIElement GetChildUIElement(object child)
			{
				return null;
			}

			/// <summary>
			/// Retrieves the currently selected child
			/// </summary>
			/// <returns></returns>
			public object GetSelected()
			{
				return null;
			}

			protected class EditorWithMaskSpinButtonAccessibleObject
			{
				/// <summary>
				/// Constructor
				/// </summary>
				public EditorWithMaskSpinButtonAccessibleObject(object parent)
				{

				}

				/// <summary>
				/// Commands the spin button to do its default action
				///</summary>
				protected internal void DoDefaultAction( bool increment )
				{
				}

				/// <summary>
				/// Tests to see whether or not the spin button can
				/// do a particular action
				/// </summary>
				/// <param name="increment">If true, tests for ability to increment. If false, tests for ability to decrement.</param>
				/// <returns></returns>
				protected internal bool CanSpin( bool increment )
				{
					return false;
				}

				/// <summary>
				/// Retrieves the UI element for a particular spin button
				/// </summary>
				/// <param name="increment">if true, retrieves the up button. If false, retrieves the down button</param>
				/// <returns></returns>
				protected internal MonoUIElement GetSpinElement( bool increment )
				{
					return null;
				}
			}

			protected class MaskEditAreaAccessibleObject
			{
				private string _value;
				private string _name;

			public MonoAccessibleRole Role
			{
				get
				{
					return MonoAccessibleRole.Text;
				}
			}

			/// <summary>
			/// Constructor
			/// </summary>
			public MaskEditAreaAccessibleObject( object parent )
			{
			}

			/// <summary>
			/// Retrieves child data such as SelectedText and DisplayCharacters.
			/// </summary>
			/// <param name="index">Position of the child to return</param>
			/// <returns>Always null.</returns>
			public object GetChild( int index )
			{
				return null;
			}

			/// <summary>
			/// Retrieves the number of children
			/// </summary>
			/// <returns></returns>
			public int GetChildCount()
			{
				return 0;
			}

			/// <summary>
			/// Retrieves the currently selected child
			/// </summary>
			/// <returns>Always null.</returns>
			public object GetSelected()
			{
						return null;
			}

			/// <summary>
			/// Gets or sets the value of the editor area (AccessibleProperties.Value)
			/// </summary>
			public string Value 
			{
				get 
				{
					return _value; 
				}
				set 
				{
					_value = value;
				}
			}

			/// <summary>
			/// Retrieves the state of the editor area. Currently no state is defined for this element so it will always return AccessibleProperties.AccessibleStates.None
			/// </summary>
			public MonoAccessibleStates State
			{
				get
				{
					return MonoAccessibleStates.None;
				}
			}

			/// <summary>
			/// Gets or sets the name of the editor area (AccessibleProperties.Name)
			/// </summary>
			public string Name
			{
				get
				{
					return _name;
				}
				set
				{
					_name = value;
				}
			}

			/// <summary>
			/// Represents a single character in the display text
			/// </summary>
			protected class DisplayCharacterAccessibleObject
			{
				private int index;
				private MaskEditAreaAccessibleObject parent;
				private string _value;
				private string _name;

				public MonoAccessibleRole Role
				{
					get
					{
						return MonoAccessibleRole.Text;
					}
				}

				public string Value
				{
					get
					{
						return _value;
					}
					set
					{
						_value = value;
					}
				}

				public MonoAccessibleStates State
				{
					get
					{
						return MonoAccessibleStates.None;
					}
				}

				public Rectangle Bounds
				{
					get
					{
						return Rectangle.Empty;
					}
				}

				public object Parent
				{
					get
					{
						return null;
					}
				}

				public string Name
				{
					get
					{
						return _name;
					}
					set
					{
						_name = value;
					}
				}

				public DisplayCharacterAccessibleObject( MaskEditAreaAccessibleObject parent, int index )
				{
					this.parent = parent;
					this.index = index;
				}

				protected MonoControl GetMarshallingControl()
				{
					return null;
				}

				public object Navigate( MonoAccessibleNavigation navdir )
				{
					return null;
				}

				public void Select( MonoAccessibleSelection flags )
				{
				}
			}

			/// <summary>
			/// Represents the text that is currently selected (if any)
			/// </summary>
			protected class SelectedTextAccessibleObject
			{
				private MaskEditAreaAccessibleObject	parent;
				private string _name;

				# region properties

				/// <summary>
				/// Role of this object. 
				/// </summary>
				public MonoAccessibleRole Role
				{
					get
					{
						return MonoAccessibleRole.Text;
					}
				}

				public object Parent
				{
					get
					{
						return null;
					}
				}

				/// <summary>
				/// Gets or sets the name of the selected object (AccessibleProperties.Name)
				/// </summary>
				public string Name
				{
					get
					{
						return _name;
					}
					set
					{
						_name = value;
					}
				}

				/// <summary>
				/// State of this object. Indicates whether or not this object can be selected.
				/// </summary>
				public MonoAccessibleStates State
				{
					get
					{
						return MonoAccessibleStates.Selected | MonoAccessibleStates.Selectable;

					}
				}

				/// <summary>
				/// Bounds of this object. 
				/// </summary>
				public Rectangle Bounds
				{
					get
					{
						return Rectangle.Empty;
					}
				}
				#endregion

				#region Constructor
				/// <summary>
				/// Constructor
				/// </summary>
				/// <param name="parent"></param>
				public SelectedTextAccessibleObject( MaskEditAreaAccessibleObject parent )
				{
					this.parent = parent;
				}
				#endregion

				#region Methods

				/// <summary>
				/// Gets a reference to the marshalling control
				/// </summary>
				/// <returns></returns>
				protected MonoControl  GetMarshallingControl()
				{
					return null;
				}

				/// <summary>
				/// Selects the selected text within the edit control.
				/// </summary>
				/// <param name="flags"></param>
				public void  Select( MonoAccessibleSelection flags )
				{
					if ( 0 == (flags & MonoAccessibleSelection.RemoveSelection) )
					{
					}
				}

				/// <summary>
				/// Provides navigation to edit control's children
				/// </summary>
				/// <param name="navdir"></param>
				/// <returns></returns>
				public object Navigate( MonoAccessibleNavigation navdir )
				{
					return null;
				}

				#endregion
			}

			}

		}
		#endregion // EditorWithMaskAccessibleObject

		/// <summary>
		/// Describes the .NET framework data type expected by the <see cref="MonoEditorWithMask"/>
		/// </summary>
		/// <returns>
		/// One of the System.Type objects that are supported by the MaskedEdit.
		/// </returns>
		public override Type ExpectedType
		{
			get
			{
				return expectedType;
			}
			set
			{
				expectedType = value;
			}
		}

		#region Constructors

		/// <summary>
		/// Constructs a new instance of the <see cref="MonoEditorWithMask" /> class.
		/// </summary>
		public MonoEditorWithMask() : this(null)
		{
		}

		/// <summary>
		/// Constructor. 
		/// </summary>
		/// <param name="defaultOwner"></param>
		public MonoEditorWithMask(object defaultOwner)
			: base(defaultOwner)
		{
			this.Reset();
		}
		#endregion // Constructors

		#region Implemented Members

		#region MonoEmbeddableEditorBase

		/// <summary>
		/// Determines if the editor is focusable
		/// </summary>
		public override bool CanFocus
		{
			get
			{
				return false;
			}
		}

		/// <summary>
		///  Specifies that the maskedit is never considered focused.
		/// </summary>
		public override bool Focused
		{
			get
			{
				return false;
			}
		}

		/// <summary>
		/// Returns/sets the value of the editor
		/// </summary>
		public override object Value
		{
			get
			{
				return this.editorValue;
			}
			set
			{
				this.editorValue = value;
			}
		}

		/// <summary>
		/// Returns the edit text from the sections.
		/// </summary>
		[Browsable(false)]
		public override string CurrentEditText
		{
			get
			{
				// Edit mode is ensured before the text is read, so that sections exist when
				// GetText runs.
				EnsureInEditMode();

				return this.GetText(MonoMaskMode.IncludeBoth);
			}
		}

		/// <summary>
		/// Determines if the embeddable editor contains a valid value. 
		/// </summary>
		/// <returns>True if the editor contains a valid value</returns>
		public override bool IsValid
		{
			get
			{
				string message;
				return IsValidValue(out message);
			}
		}

		/// <summary>
		/// Indicates whether the embedabble editor supports MonoTextEmbeddableEditorBase.SelectionStart and MonoTextEmbeddableEditorBase.SelectionLength properties.
		/// </summary>
		public override bool SupportsSelectableText
		{
			get
			{
				return true;
			}
		}
		#endregion

		#region MonoMaskedEdit

		#region SelectionLengthInternal [protected (MonoTextEmbeddableEditorBase)]

		/// <summary>
		/// Specifies the length of text selected within the MonoMaskedEdit.
		/// </summary>
		protected override int SelectionLengthInternal
		{
			get
			{
				return _tempSelectionLength;
			}
			set
			{
				_tempSelectionLength = value;
			}
		}
		#endregion

		#region SelectionStartInternal [protected (MonoTextEmbeddableEditorBase)]

		/// <summary>
		/// Specifies the start of text selected within the MonoMaskedEdit.
		/// </summary>
		protected override int SelectionStartInternal
		{
			get
			{
				return _tempSelectionStart;
			}
			set
			{
				_tempSelectionStart = value;
			}
		}
		#endregion SelectionStartInternal [protected (MonoTextEmbeddableEditorBase)]
		
		#region SelectedTextInternal [protected (MonoTextEmbeddableEditorBase)]

		/// <summary>
		/// Holds the selected text of the MonoMaskedEdit.
		/// </summary>
		protected override string SelectedTextInternal
		{
			get
			{
				return _tempSelectedText;
			}
			set
			{
				_tempSelectedText = value;
			}
		}
		#endregion

        #region TextLengthInternal [protected (MonoTextEmbeddableEditorBase)]

		/// <summary>
		/// MonoMaskedEdit doesnt provide this facility.
		/// </summary>
		protected override int TextLengthInternal
		{
			get
			{
				return 0;
			}
		}
		#endregion

		#region EditInfo [internal]

		/// <summary>
		/// MonoEditorWithMaskInfo instance that holds all the parsed mask information.
		/// </summary>
		internal object EditInfo
		{
			get
			{
				return this.editInfo;
			}
			set
			{
				this.editInfo = value;
			}
		}
		#endregion

		#region HasEditInfo [internal]

		/// <summary>
		/// Returns true it EditInfo is set.
		/// </summary>
		internal bool HasEditInfo
		{
			get
			{
				return null != this.editInfo;
			}
		}
		#endregion

		#region InternalInMouseDownGivingFocusToControl [internal]

		/// <summary>
		/// Used internally
		/// </summary>
		internal bool InternalInMouseDownGivingFocusToControl
		{
			get
			{
				return this._inTheMiddleOfMouseDown;
			}
			set
			{
				this._inTheMiddleOfMouseDown = value;
			}
		}
		#endregion InternalInMouseDownGivingFocusToControl [internal]

		#region ShowHideCaretFlag [internal]

		/// <summary>
		/// Used to identify the current state of control caret. this flag is modified 
		/// by Caret timer elements.
		/// </summary>
		internal bool ShowHideCaretFlag
		{
			get
			{
				return this._showHideCaretFlag;
			}
		private set
			{
				this._showHideCaretFlag = value;
			}
		}
		#endregion
		#endregion // MonoMaskedEdit

		#endregion // Implemented Members

		#region MonoEmbeddableEditorBase

		#region Focus

		/// <summary>
		/// The editor never takes the focus.
		/// </summary>
		/// <returns>Always false.</returns>
		public override bool Focus()
		{
			return false;
		}
		#endregion // Focus

		#region GetSize

		/// <summary>
		/// Retrieve the size of this editor.
		/// </summary>
		/// <returns>Size of editor.</returns>
		protected Size GetSize(ref object sizeInfo)
		{
			return Size.Empty;
		}
		#endregion

		#region GetEmbeddableElement
		/// <summary>
		/// Returns the embeddable element.
		/// </summary>
		/// <remarks>Not implemented.</remarks>
		/// <param name="parentElement">Element to host us</param>
		/// <param name="owner">Owner of the value we are rendering</param>
		/// <param name="ownerContext">The context in which the editor's element will be displayed.</param>
		/// <param name="includeEditElements">If true then include edit elements</param>
		/// <param name="reserveSpaceForEditElements">if true we will always leave space for edit related elements even if they are not
		/// currenlty displayed</param>
		/// <param name="drawOuterBorders">Indicates whether outer borders should be drawn or not.</param>
		/// <param name="isToolTip">Indicates whether the embeddable element should be rendered as a tooltip which means its
		/// render control will not be focusable</param>
		/// <param name="previousElement">For editors like MaskedEdit that support pieces, pass in the previous editor for performance</param>
		/// <returns></returns>
		public override MonoUIElement GetEmbeddableElement(
			MonoUIElement parentElement,
			object owner,
			object ownerContext,
			bool includeEditElements,
			bool reserveSpaceForEditElements,
			bool drawOuterBorders,
			bool isToolTip,
			MonoUIElement previousElement)
		{
			// not yet implemented
			//
			return null;
		}

		/// <summary>
		/// Gets the type of the element used to render this editor
		/// </summary>
		public override Type GetEmbeddableElementType()
		{
			// not yet implemented
			//
			return null;

		}

		/// <summary>
		/// Returns the embeddable element.
		/// </summary>
		/// <remarks>Not implemented.</remarks>
		/// <param name="parentElement">Element to host us</param>
		/// <param name="owner">Owner of the value we are rendering</param>
		/// <param name="ownerContext">The context in which the editor's element will be displayed.</param>
		/// <param name="includeEditElements">If true then include edit elements</param>
		/// <param name="reserveSpaceForEditElements">if true we will always leave space for edit related elements even if they are not
		/// currenlty displayed</param>
		/// <param name="drawOuterBorders">Indicates whether outer borders should be drawn or not.</param>
		/// <param name="isToolTip">Indicates whether the embeddable element should be rendered as a tooltip which means its
		/// render control will not be focusable</param>
		/// <param name="previousElement">For editors like MaskedEdit that support pieces, pass in the previous editor for performance</param>
		/// <returns></returns>
		public object GetEmbeddableElement(
			MonoUIElement parentElement,
			object owner,
			object ownerContext,
			bool includeEditElements,
			bool reserveSpaceForEditElements,
			bool drawOuterBorders,
			bool isToolTip,
			object previousElement)
		{
			// not yet implemented
			//
			return null;
		}

		/// <summary>
		/// Retrieves the size of the editor
		/// </summary>
		/// <param name="sizeInfo"></param>
		protected override Size GetSize(ref MonoEmbeddableEditorBase.EditorSizeInfo sizeInfo)
		{
            // not yet implemented
            //
            return Size.Empty;
		}
		#endregion //GetEmbeddableElement

		#endregion //MonoEmbeddableEditorBase

		#region MonoEmbeddableEditorBase
		/// <summary>
		/// Determines if this editor can edit an instance of the specified type
		/// </summary>
		public override bool CanEditType(Type type)
		{
			return false;
		}

		/// <summary>
		/// Determines if this editor can render an instance of the specified type
		/// </summary>
		public override bool CanRenderType(Type type)
		{
			// Rendering follows editing support, so whatever CanEditType says applies here as
			// well.
			return this.CanEditType(type);
		}
		#endregion //MonoEmbeddableEditorBase

		#region MonoEmbeddableEditorBase

		#region IsInputKey
		/// <summary>
		/// Determines if the specified keyboard event is input key related.
		/// </summary>
		/// <param name="keyDataArg">The key with its modifiers e.g. Alt, Control or Shift.</param>
		/// <returns>Always false.</returns>
		public override bool IsInputKey(MonoKeys keyDataArg)
		{
			return false;
		}
		#endregion //IsInputKey

		#region ResolveShowInkButton
		/// <summary>
		/// Resolves the ShowInkButton value
		/// </summary>
		/// <param name="inkProvider"></param>
		/// <param name="owner">Owner of the value being edited</param>
		/// <param name="ownerContext">The context in which the editor's element will be displayed.</param>
		/// <returns></returns>
		public override bool ResolveShowInkButton(object inkProvider, object owner, object ownerContext)
		{
			return false;
		}
		#endregion //ResolveShowInkButton

		#region IsValidValue
		/// <summary>
		/// Determines whether the editor holds a valid value. Always true.
		/// </summary>
		/// <param name="errorMessage">Error message to assign in case the method returns false</param>
		public override bool IsValidValue(out string errorMessage)
		{
			errorMessage = string.Empty;
			return true;
		}
		#endregion //IsValidValue

		#region OnOwnerKeyDown
		/// <summary>
		/// Ownerkey down doesnt do anything for the MonoMaskedEdit editor.
		/// </summary>
		protected override void OnOwnerKeyDown(MonoKeyEventArgs e)
		{

		}
		#endregion //OnOwnerKeyDown

		#region OnOwnerKeyPress
		/// <summary>
		/// Owner key press doesnt do anything for the MonoMaskedEdit editor.
		/// </summary>
		protected override void OnOwnerKeyPress(MonoKeyPressEventArgs e)
		{
		}
		#endregion // OnOwnerKeyPress

		#region OnOwnerKeyUp
		/// <summary>
		/// Owner key up doesnt do anything for the MonoMaskedEdit editor.
		/// </summary>
		protected override void OnOwnerKeyUp(MonoKeyEventArgs e)
		{
		}
		#endregion // OnOwnerKeyUp

		#endregion //MonoEmbeddableEditorBase

		#region OnDispose
		/// <summary>
		/// Cleanup
		/// </summary>
		protected override void OnDispose()
		{
		}
		#endregion //OnDispose

		#region OnAfterEnterEditMode
		/// <summary>
		/// Called after enter the edit mode.
		/// </summary>
		protected override void OnAfterEnterEditMode()
		{
		}
		#endregion //OnAfterEnterEditMode

		#region OnBeforeExitEditMode
		/// <summary>
		/// Called before exiting the edit mode.
		/// </summary>
		/// <param name="forceExit">True if the edit field needs to be forcefully exited</param>
		/// <param name="cancel">Set it to true to cancel exiting</param>
		protected override void OnBeforeExitEditMode(ref bool cancel, bool forceExit, bool applyChanges)
		{
		}
		#endregion //OnBeforeExitEditMode

		#region OnAfterExitEditMode

		/// <summary>
		/// Called after exiting the edit mode.
		/// </summary>
		protected override void OnAfterExitEditMode()
		{
		}
		#endregion //OnAfterExitEditMode

		#region IsValueValid [internal]

		/// <summary>
		/// Determines if the passed in value is a valid value for this editor.
		/// </summary>
		/// <param name="val"></param>
		/// <param name="message"></param>
		/// <returns></returns>
		internal bool IsValueValid(object val, out string message)
		{
			message = string.Empty;

			return false;
		}

		/// <summary>
		/// Determines if the passed in value is a valid value for this editor.
		/// </summary>
		/// <param name="val"></param>
		/// <param name="message"></param>
		/// <param name="owner"></param>
		/// <param name="ownerContext"></param>
		/// <returns></returns>
		internal bool IsValueValid(object val, out string message, object owner, object ownerContext)
		{
            // not yet implemented
            //
            message = string.Empty;
            return true;
		}
		#endregion //IsValueValid

		#region Reset [internal]

		/// <summary>
		/// Resets the specified editor settings back to their defaults.
		/// </summary>
		internal void Reset()
		{
			// Reset assigns the system highlight colors, which are not Color.Empty. After this the
			// stored colors count as set.
			this.ResetSelectedTextBackColor();
			this.ResetSelectedTextForeColor();
		}
		#endregion Reset [internal]

		#region GetBorderThickness [internal static]
		internal static int GetBorderThickness(MonoUIElementBorderStyle borderStyle)
		{
			return 0;
		}
		#endregion //GetBorderThickness

		#region ClearEditInfo [internal]

		internal void ClearEditInfo()
		{

		}
		#endregion //ClearEditInfo

		#region ResolveInputMask [internal]

		internal bool ResolveInputMask(object owner, object ownerContext, out string inputMask)
		{
			inputMask = string.Empty;

			// not yet implemented
			//
			return false;
		}
		#endregion //ResolveInputMask	

		#region GetBaseFont

		internal static Font GetBaseFont(object owner, object ownerContext)
		{
			// not yet implemented
			//
			return null;
		}
		#endregion //GetBaseFont

		#region GetPadding

		internal static Size GetPadding(object owner, object ownerContext)
		{
			// not yet implemented
			//
			return Size.Empty;
		}
		#endregion //GetPadding

		#region GetMaskForType [MonoMaskedEdit]

		/// <summary>
		/// Returns the default input mask for the dataType based on the formatting provider.
		/// </summary>
		/// <param name="dataType">The .NET Framework data type</param>
		/// <param name="formatProvider">The format provider (NumberFormatInfo) interface.</param>
		/// <returns>A string value that represents the input mask pattern.</returns>
		public string GetMaskForType(Type dataType, IFormatProvider formatProvider)
		{
			// not yet implemented
			//
			return string.Empty;
		}
		#endregion //GetMaskForType

		#region GetNonstandardForeignDateMaskAndPostfixSymbols [MonoMaskedEdit]

		internal static string GetNonstandardForeignDateMaskAndPostfixSymbols(IFormatProvider formatProv, 
			ref Dictionary<Type, char> foreignDateSymbols)
		{
				return string.Empty;
		}
		#endregion // GetNonstandardForeignDateMaskAndPostfixSymbols

		#region IsSectionNumeric

		internal static bool IsSectionNumeric(object section)
		{
			return true;
		}
		#endregion // IsSectionNumeric

		#region ConvertToFourYear [internal]

		/// <summary>
		/// Values of 100 or more are taken to be full years already. Smaller values are expanded by
		/// the current culture's calendar window, for example 5 to 2005 under the common 2029
		/// cutoff. A negative value makes ToFourDigitYear throw.
		/// </summary>
		internal static int ConvertToFourYear(int twoYear)
		{
			return twoYear >= 100 ?
				twoYear :
				CultureInfo.CurrentCulture.Calendar.ToFourDigitYear(twoYear);
		}
		#endregion

		#region GetText [static, internal]

		/// <summary>
		/// Gets the text representation of the MonoMaskedEdit.
		/// </summary>
		/// <param name="sections">Object containing the mask structure.</param>
		/// <param name="MonoMaskMode">Indicates whether data or display data is being exchanged.</param>
		/// <param name="promptChar">Character that appears as a placeholder for missing characters. The default character is the underscore character (_).</param>
		/// <param name="padChar">Character to use in displaying nondata mask literals during data mode. The default character is the space character (' ').</param>
		/// <returns>String containing the object data representation of the <see cref="MonoEditorWithMask"/> object.</returns>
		internal static string GetText(object sections, MonoMaskMode MonoMaskMode, char promptChar, char padChar)
		{
			// not yet implemented
			//
			return string.Empty;
		}

		/// <summary>
		/// Helper method for retrieving the edit text
		/// </summary>
		internal static string GetText(object sections, MonoMaskMode MonoMaskMode, object maskInfo)
		{
			// not yet implemented
			//
			return string.Empty;
		}
		#endregion // GetText

		#region SetText [static, internal]

		public static int SetText(object sections, string text, char promptChar, char padChar)
		{
			// not yet implemented
			//
			return 0;
		}

		internal static int SetText(object sections, string text, object maskInfo)
		{
			// not yet implemented
			//
			return 0;
		}
		#endregion // SetText

		#region EraseAllChars [static, internal]

		internal static void EraseAllChars(object sections)
		{
			// not yet implemented
			//
		}

		#endregion // EraseAllChars

		#region GetDisplayCharAtPosition

		/// <summary>
		/// Returns the display char at the supplied position.
		/// </summary>
		/// <param name="sections">The sections containing the data.</param>
		/// <param name="position">The absolute position of the display char.</param>
		/// <returns>Returns the display char at the supplied position.</returns>
		internal static object GetDisplayCharAtPosition(object sections, int position)
		{
			// not yet implemented
			//
			return null;

		}

		#endregion
		#region GetTotalNumberOfDisplayChars

		/// <summary>
		/// Returns the total number of display chars.
		/// </summary>
		/// <param name="sections"></param>
		/// <returns></returns>
		internal static int GetTotalNumberOfDisplayChars(object sections)
		{
			// not yet implemented
			//
			return 0;
		}

		#endregion
		#region GetDataValue [static, internal]

		internal static object GetDataValue(object maskInfo)
		{
			// not yet implemented
			//
			return null;
		}
		#endregion // GetDataValue

		#region GetSection

		/// <summary>
		/// Helper method to get the section
		/// </summary>
		/// <param name="sections">sections to search in</param>
		/// <param name="sectionType">type of the section to be searched for</param>
		/// <returns></returns>
		internal static object GetSection(object sections, Type sectionType)
		{
			// The index is thrown away, so this overload only returns the first matching section.
			int tempIndex = 0;
			return MonoEditorWithMask.GetSection(sections, sectionType, ref tempIndex);
		}

		/// <summary>
		/// Searches for a section in a series of sections corresponding to a particular data type
		/// </summary>
		/// <param name="sections">sections to search in</param>
		/// <param name="sectionType">type of the section to be searched for</param>
		/// <param name="index">index (absolute index) of the section last found</param>
		/// <returns></returns>
		internal static object GetSection(object sections, Type sectionType, ref int index)
		{
			// not yet implemented
			//
			return null;
		}
		#endregion // GetSection

		#region SetDataValue

		internal static void SetDataValue(object sections, Type dataType, object val, object maskInfo)
		{

		}
		#endregion // SetDataValue

		#region ValidateAllSections

		/// <summary>
		/// Validates all the sections.
		/// </summary>
		/// <param name="sections">The sections collection.</param>
		/// <returns>True if the sections contain valid data.False otherwise.</returns>
		internal static bool ValidateAllSections(object sections)
		{
			// A plain validation, not triggered by losing focus.
			return ValidateAllSections(sections, false);
		}

		internal static bool IsInputValid(object sections, out string MaskValidationErrorMessage)
		{
			MaskValidationErrorMessage = string.Empty;
			// not yet implemented
			//
			return true;
		}

		/// <summary>
		/// Validates all the sections.
		/// </summary>
		/// <param name="sections">The sections collection.</param>
		/// <returns>True if the sections contain valid data.False otherwise.</returns>
		internal static bool ValidateAllSections(object sections, bool loosingFocus)
		{
			// not yet implemented
			//
			return false;
		}
		#endregion // ValidateAllSections

		#region InternalSetShowHideCaretFlag

		/// <summary>
		/// Sets the ShowHideCaretFlag value.
		/// </summary>
		/// <param name="val"></param>
		internal void InternalSetShowHideCaretFlag(bool val)
		{
			this.ShowHideCaretFlag = val;
		}
		#endregion //InternalSetShowHideCaretFlag	

		#region OnInvalidOperation [internal]

		/// <summary>
		/// The delegate is copied from the field only by the null check. A handler removed on
		/// another thread between the check and the call could still make this throw.
		/// </summary>
		internal void OnInvalidOperation(MonoInvalidOperationEventArgs e)
		{
			if (null != this.invalidOperation)
				this.invalidOperation(this, e);
		}
		#endregion

		#region OnInvalidChar [internal]

		internal void OnInvalidChar(InvalidCharEventArgs e)
		{
			if ( null != this.invalidChar )
				this.invalidChar( this, e );
		}
		#endregion // OnInvalidChar	

		#region ResolveMaskLiteralsAppearance [internal]
		
		internal void ResolveMaskLiteralsAppearance(ref MonoAppearanceData appData, ref MonoAppearancePropFlags propFlags,
			object maskedEditEmbeddableElement)
		{
			// Forwards with no owner or context.
			this.ResolveMaskLiteralsAppearance(ref appData, ref propFlags, null, null);
		}

		internal void ResolveMaskLiteralsAppearance(ref MonoAppearanceData appData, ref MonoAppearancePropFlags propFlags,
			object owner, object ownerContext)
		{
			bool dummy;
			this.ResolveMaskLiteralsAppearance(ref appData, ref propFlags, owner, ownerContext, out dummy);
		}

		internal void ResolveMaskLiteralsAppearance(ref MonoAppearanceData appData, ref MonoAppearancePropFlags propFlags,
			object owner, object ownerContext, out bool hasRoleorElementSpecificAppearance)
		{
			// Every render property is reported as requested, while appData is left as the caller
			// passed it.
			propFlags = MonoAppearancePropFlags.AllRender;

			hasRoleorElementSpecificAppearance = false;
		}
        #endregion // ResolveMaskLiteralsAppearance

        #region ResolvePromptCharAppearance [internal]

		internal void ResolvePromptCharAppearance(ref MonoAppearanceData appData, ref MonoAppearancePropFlags propFlags,
			object maskedEditEmbeddableElement)
		{
			this.ResolvePromptCharAppearance(ref appData, ref propFlags, null, null);
		}

		internal void ResolvePromptCharAppearance(ref MonoAppearanceData appData, ref MonoAppearancePropFlags propFlags,
			object owner, object ownerContext)
		{
			bool dummy;
			this.ResolvePromptCharAppearance(ref appData, ref propFlags, owner, ownerContext, out dummy);
		}

		internal void ResolvePromptCharAppearance(ref MonoAppearanceData appData, ref MonoAppearancePropFlags propFlags,
			object owner, object ownerContext, out bool hasRoleorElementSpecificAppearance)
		{
			// Prompt appearance is cleared to the default before the flags are set, unlike the
			// literal appearance.
			appData = default(MonoAppearanceData);
			propFlags = MonoAppearancePropFlags.AllRender;
			hasRoleorElementSpecificAppearance = false;
		}
		#endregion // ResolvePromptCharAppearance

		#region ResolveAppearance [static, internal]

		internal static void ResolveAppearance(ref MonoAppearanceData appData, ref MonoAppearancePropFlags requestedProps,
			object maskedEditEmbeddableElement)
		{
			MonoEditorWithMask.ResolveAppearance(ref appData, ref requestedProps, null, null);
		}

		internal static void ResolveAppearance(ref MonoAppearanceData appData, ref MonoAppearancePropFlags requestedProps,
			object owner, object ownerContext)
		{

		}
		#endregion // ResolveAppearance

		#region EnsureInEditMode [internal]

		internal void EnsureInEditMode()
		{

		}
		#endregion //EnsureInEditMode

		#region GetNumberFormatInfo

		/// <summary>
		/// Resolves in this order: the provider itself, then its GetFormat result, then the current
		/// culture. A provider that returns the wrong type from GetFormat makes this cast throw.
		/// </summary>
		internal static NumberFormatInfo GetNumberFormatInfo(IFormatProvider formatProvider)
		{
			NumberFormatInfo nfi = formatProvider as NumberFormatInfo;
			if (null == nfi && null != formatProvider)
				nfi = (NumberFormatInfo)formatProvider.GetFormat(typeof(NumberFormatInfo));

			if (null == nfi && null != MonoEditorWithMask.DefaultCultureInfo)
				nfi = MonoEditorWithMask.DefaultCultureInfo.NumberFormat;

			return nfi;
		}
		#endregion // GetNumberFormatInfo

		#region GetDateTimeFormatInfo

		/// <summary>
		/// Resolves the same way as GetNumberFormatInfo, with the current culture as the last
		/// fallback.
		/// </summary>
		internal static DateTimeFormatInfo GetDateTimeFormatInfo(IFormatProvider formatProvider)
		{
			DateTimeFormatInfo dtfi = formatProvider as DateTimeFormatInfo;
			if (null == dtfi && null != formatProvider)
				dtfi = (DateTimeFormatInfo)formatProvider.GetFormat(typeof(DateTimeFormatInfo));

			if (null == dtfi && null != MonoEditorWithMask.DefaultCultureInfo)
				dtfi = MonoEditorWithMask.DefaultCultureInfo.DateTimeFormat;

			return dtfi;
		}
		#endregion //GetDateTimeFormatInfo

		#region DefaultCultureInfo [static]

		/// <summary>
		/// Default culture info instance.
		/// </summary>
		private static CultureInfo DefaultCultureInfo
		{
			get
			{
				return System.Globalization.CultureInfo.CurrentCulture;
			}
		}
		#endregion //DefaultCultureInfo	

		#region GetCultureChar

		/// <summary>
		/// Returns the culture specific char.
		/// </summary>
		/// <param name="c"></param>
		/// <param name="formatProvider"></param>
		/// <returns></returns>
		internal static char GetCultureChar( char c, IFormatProvider formatProvider )
		{
			return MonoEditorWithMask.GetCultureChar( c, formatProvider, false );
		}

		internal static char GetCultureChar( char c, object maskInfo )
		{
			return '\0';
		}

		/// <summary>
		/// Maps a neutral mask symbol to the first character of the matching culture string.
		/// Characters that are not mask symbols come back unchanged. Separators that are longer
		/// than one character are cut to their first character.
		/// </summary>
		internal static char GetCultureChar( char c, IFormatProvider formatProvider, bool useCurrencySymbols )
		{
			// nfi and dfi are only null if the provider gives nothing and there is no current
			// culture. The members read below would then throw.
			NumberFormatInfo nfi = MonoEditorWithMask.GetNumberFormatInfo(formatProvider);
			DateTimeFormatInfo dfi = MonoEditorWithMask.GetDateTimeFormatInfo( formatProvider );

			char cultureChar;
			switch (c)
			{
				case '$':
					{
						string s = nfi.CurrencySymbol;
						// An empty currency symbol keeps the '$' itself.
						cultureChar = s.Length > 0 ? s[0] : c;
						break;
					}
				case '+':
					{
						string s = nfi.PositiveSign;
						cultureChar = s.Length > 0 ? s[0] : '+';
						break;
					}
				case ',':
					{
						// useCurrencySymbols chooses currency separators over number separators,
						// since the two can differ within one culture.
						cultureChar = ! useCurrencySymbols ? MonoEditorWithMask.GetChar(nfi.NumberGroupSeparator, 0)
							: MonoEditorWithMask.GetChar(nfi.CurrencyGroupSeparator, 0);
						break;
					}
				case '-':
					{
						string s = nfi.NegativeSign;
						cultureChar = s.Length > 0 ? s[0] : '-';
						break;
					}
				case '.':
					{
						cultureChar = ! useCurrencySymbols ? MonoEditorWithMask.GetChar(nfi.NumberDecimalSeparator, 0)
							: MonoEditorWithMask.GetChar(nfi.CurrencyDecimalSeparator, 0);
						break;
					}
				case '/':
					{
						cultureChar = MonoEditorWithMask.GetChar(dfi.DateSeparator, 0);
						break;
					}
				case ':':
					{
						cultureChar = MonoEditorWithMask.GetChar(dfi.TimeSeparator, 0);
						break;
					}
				default:
					{
						cultureChar = c;
						break;
					}
			}

			// GetChar returns '\0' for an empty or null separator. In that case the neutral symbol
			// is kept, so a mask never holds a '\0'.
			if (cultureChar == '\0')
				cultureChar = c;

			return cultureChar;
		}

		#endregion GetCultureChar

		#region GetChar

		/// <summary>
		/// Returns '\0' rather than throwing when the string is null or too short. GetCultureChar
		/// treats '\0' as "no culture character".
		/// </summary>
		private static char GetChar(string value, int position)
		{
			if ( value == null || value.Length <= position )
				return '\0';

			return value[position];
		}
		#endregion //GetChar	

		#region GetCultureAMPMDesignator [static, internal]
		internal static string GetCultureAMPMDesignator(bool am, IFormatProvider formatProvider)
		{
			DateTimeFormatInfo dtfi = MonoEditorWithMask.GetDateTimeFormatInfo(formatProvider);

			return am ? dtfi.AMDesignator : dtfi.PMDesignator;
		} 
		#endregion //GetCultureAMPMDesignator

		#region IllegalOperation

		/// <summary>
		/// Called when on illegal operation is detected
		/// </summary>
		/// <param name="message"></param>
		internal void IllegalOperation(string message)
		{
		}
		#endregion IllegalOperation

		#region ShowContextMenu [internal]

		internal void ShowContextMenu(Point point)
		{
			// not yet implemented
		}

		internal void ContextMenu_CutEventHandler()
		{
			// not yet implemented
		}

		internal void ContextMenu_CopyEventHandler()
		{
			// not yet implemented
		}

		internal void ContextMenu_PasteEventHandler()
		{
		}

		 #region ContextMenu_SelectAllEventHandler

		internal void ContextMenu_SelectAllEventHandler()
		{			
		}
		#endregion // ContextMenu_SelectAllEventHandler
		#endregion ShowContextMenu

		#region ResetSpinButtonDisplayStyle
		/// <summary>
		/// resets the spin button display style
		/// </summary>
		public void ResetSpinButtonDisplayStyle()
		{
			// Resetting hides the spin buttons.
			this.SpinButtonDisplayStyle = MonoSpinButtonDisplayStyle.None;
		}
		#endregion // ResetSpinButtonDisplayStyle

		#region Beep
		/// <summary>
		/// Causes the MonoMaskedEdit to raise a Beep.
		/// </summary>
		public void Beep()
		{
		}
		#endregion // Beep

        #region SupportsDataType [static]

		/// <summary>
		/// Determines if the specified .NET Framework data type is supported by the <see cref="MonoEditorWithMask"/>.
		/// </summary>
		/// <param name="dataType">A .NET framework data type.</param>
		/// <returns>True if the specified data type is supported by the MaskedEdit.</returns>
		public static bool SupportsDataType(Type dataType)
		{
                return true;
		}
		#endregion // SupportsDataType

		#region CalcDefaultTimeMask

		#region CalcDefaultTimeMask [public]
		/// <summary>
		/// Calculates the default time mask based on the culture info
		/// </summary>
		/// <param name="formatProvider">Format Provider</param>
		/// <returns></returns>
		public string CalcDefaultTimeMask(IFormatProvider formatProvider)
		{
            return string.Empty;
		} 
		#endregion //CalcDefaultTimeMask

		#region CalcDefaultTimeMaskHelper
		/// <summary>
		/// Builds hh:mm, adding ss when the short time pattern holds 's' or 'S' and " tt" when it
		/// holds 't' or 'T'. It caches through the ref arguments the same way the date helper does.
		/// </summary>
		internal static string CalcDefaultTimeMaskHelper( IFormatProvider formatProvider,
		                                                 ref string lastDefaultTimeMask, ref string lastShortTimePattern, ref char lastTimeSeparator)
		{
			DateTimeFormatInfo dtfi = MonoEditorWithMask.GetDateTimeFormatInfo(formatProvider);

			bool includeSeconds = false;
			bool showAM = false;
			string shortTimePattern = dtfi.ShortTimePattern;
			char timeSeparator = GetCultureChar(':', formatProvider);

			// Check for a cached value
			if (timeSeparator == lastTimeSeparator && shortTimePattern == lastShortTimePattern)
				return lastDefaultTimeMask;

			if ( !string.IsNullOrEmpty( shortTimePattern ) )
			{
				includeSeconds = shortTimePattern.IndexOfAny( new char[] { 's', 'S' } ) >= 0;
				showAM = shortTimePattern.IndexOfAny( new char[] { 't', 'T' } ) >= 0;
			}

			string mask = includeSeconds ? "hh:mm:ss" : "hh:mm";
			if ( showAM )
				mask = mask + " tt";

			// ':' is replaced after " tt" is appended. That is safe because the suffix holds no
			// ':'. Example: "h:mm tt" with '.' as separator gives hh.mm tt.
			string defaultTimeMask = mask.Replace(':', timeSeparator);

			// Cache the values
			lastDefaultTimeMask = defaultTimeMask;
			lastShortTimePattern = shortTimePattern;
			lastTimeSeparator = timeSeparator;

			return defaultTimeMask;
		}
		#endregion // CalcDefaultTimeMaskHelper

		#region CalcDefaultLongTimeMaskHelper
		/// <summary>
		/// This is the same as the short time helper but reads LongTimePattern and keeps no cache,
		/// so it recomputes on every call.
		/// </summary>
		internal static string CalcDefaultLongTimeMaskHelper(IFormatProvider formatProvider)
		{
			DateTimeFormatInfo dtfi = MonoEditorWithMask.GetDateTimeFormatInfo(formatProvider);

			bool includeSeconds = false;
			bool showAM = false;
			string longTimePattern = dtfi.LongTimePattern;
			char timeSeparator = GetCultureChar(':', formatProvider);
			if ( !string.IsNullOrEmpty( longTimePattern ) )
			{
				includeSeconds = longTimePattern.IndexOfAny( new char[] { 's', 'S' } ) >= 0;
				showAM = longTimePattern.IndexOfAny( new char[] { 't', 'T' } ) >= 0;
			}

			string mask = includeSeconds ? "hh:mm:ss" : "hh:mm";
			if ( showAM )
				mask = mask + " tt";

			return mask.Replace(':', timeSeparator);
		}
		#endregion // CalcDefaultLongTimeMaskHelper

		#endregion // CalcDefaultTimeMask

		#region CalcDefaultDateMask

		#region CalcDefaultDateMask

		/// <summary> 
		/// Calculates the default date mask used by the <see cref="MonoEditorWithMask"/>.
		/// </summary>
		/// <param name="formatProvider">Format Provider.</param>
		/// <returns>A string containing the default date mask.</returns>
		public string CalcDefaultDateMask(IFormatProvider formatProvider)
		{
			return this.CalcDefaultDateMask(formatProvider, false);
		}
		#endregion // CalcDefaultDateMask

		#region CalcDefaultDateMask(...,useShortDatePattern)
		/// <summary> 
		/// Calculates the default date mask used by the <see cref="MonoEditorWithMask"/>.
		/// </summary>
		/// <param name="formatProvider">Format Provider.</param>
		/// <param name="useShortDatePattern">if true then the mask will be based on the dtfi.ShortDatePattern property</param>
		/// <returns>A string containing the default date mask.</returns>
		public string CalcDefaultDateMask(IFormatProvider formatProvider, bool useShortDatePattern)
		{
            // not yet implemented
            //
            return string.Empty;
		}
		#endregion // CalcDefaultDateMask(...,useShortDatePattern)

		#region CalcDefaultDateMaskHelper (useShortDatePattern overload)
		internal static string CalcDefaultDateMaskHelper(IFormatProvider formatProvider,
			ref string lastDefaultDateMask, ref string lastShortDatePattern, ref char lastDateSeparator)
		{
			return MonoEditorWithMask.CalcDefaultDateMaskHelper(formatProvider, false, ref lastDefaultDateMask, ref lastShortDatePattern, ref lastDateSeparator);
		}

		/// <summary>
		/// The three ref arguments act as a one-entry cache owned by the caller. The stored mask is
		/// reused only while both the short date pattern and the date separator match what was seen
		/// last.
		/// </summary>
		internal static string CalcDefaultDateMaskHelper(IFormatProvider formatProvider, bool useShortDatePattern,
													 ref string lastDefaultDateMask, ref string lastShortDatePattern, ref char lastDateSeparator)
		{
			DateTimeFormatInfo dtfi = MonoEditorWithMask.GetDateTimeFormatInfo(formatProvider);
			string shortDatePattern = dtfi.ShortDatePattern;
			string defaultDateMask = null;
			char dateSeparator = MonoEditorWithMask.GetCultureChar('/', formatProvider);

			// Check for a cached value
			if (dateSeparator == lastDateSeparator && shortDatePattern == lastShortDatePattern)
				return lastDefaultDateMask;

			if (!String.IsNullOrEmpty(shortDatePattern))
			{
				// Only the first occurrence of each of month, day and year is compared. Their
				// relative order decides which of the six date mask orders is used.
				int mPos = shortDatePattern.IndexOfAny(new char[] { 'm', 'M' });
				int dPos = shortDatePattern.IndexOfAny(new char[] { 'd', 'D' });
				int yPos = shortDatePattern.IndexOfAny(new char[] { 'y', 'Y' });
				string yMask;

				// Pattern may contain "yyy" so check the last position of y
				if (shortDatePattern.LastIndexOfAny(new char[] { 'y', 'Y' }) - yPos <= 2) yMask = "yy";
				else yMask = "yyyy";

			    Dictionary<Type, char> foreignDatesymbols = null;
				// The nonstandard foreign mask is only asked for when the caller does not insist
				// on the short date pattern. Whatever it returns non-empty takes the place of the
				// ordered mask below.
				if (!useShortDatePattern)
					defaultDateMask = MonoEditorWithMask.GetNonstandardForeignDateMaskAndPostfixSymbols(dtfi, ref foreignDatesymbols);

				// Order the parts the way the pattern of the culture does
				if (String.IsNullOrEmpty(defaultDateMask))
				{
					// A part missing from the pattern has a position of -1, so it sorts first.
					// Example: "MM/dd/yyyy" gives m=0, d=3, y=6, which yields mm/dd/yyyy.
					// "dd.MM.yy" yields dd/mm/yy before the separator is replaced.
					if (mPos <= dPos && mPos <= yPos)
						defaultDateMask = dPos < yPos ? "mm/dd/" + yMask : "mm/" + yMask + "/dd";
					else if (dPos <= mPos && dPos <= yPos)
						defaultDateMask = mPos < yPos ? "dd/mm/" + yMask : "dd/" + yMask + "/mm";
					else if (yPos <= mPos && yPos <= dPos)
						defaultDateMask = mPos < dPos ? yMask + "/mm/dd" : yMask + "/dd/mm";
				}
			}

			// An empty or null short date pattern falls back to mm/dd/yyyy.
			if (defaultDateMask == null)
				defaultDateMask = "mm/dd/yyyy";

			// The separator is swapped in only after caching is checked and the order is chosen,
			// so the cached mask already holds the culture's date separator.
			string replacedDefaultDateMask = defaultDateMask.Replace('/', dateSeparator);

			// Cache the values
			lastDefaultDateMask = replacedDefaultDateMask;
			lastShortDatePattern = shortDatePattern;
			lastDateSeparator = dateSeparator;

			return replacedDefaultDateMask;
		}
		#endregion // CalcDefaultDateMaskHelper (useShortDatePattern overload)        

		#endregion // CalcDefaultDateMask

		#region CalcDefaultCurrencyMask

		/// <summary>
		/// Calculates the default currency mask.
		/// </summary>
		/// <param name="formatProvider">Format Provider.</param>
		/// <returns>A string containing the default currency mask.</returns>
		public string CalcDefaultCurrencyMask(IFormatProvider formatProvider)
		{
			return MonoEditorWithMask.CalcDefaultCurrencyMask(formatProvider, -1, -1, '\0');
		}

		#region CalcDefaultCurrencyMask [static]

		/// <summary>
		/// Calculates the default currency mask based on the supplied culture info. 
		/// </summary>
		/// <param name="formatProvider">Format Provider</param>
		/// <param name="integerDigits">Number of integers in the number</param>
		/// <param name="fractionDigits">Fixed Number of decimal places</param>
		/// <param name="allowNegatives">Set to '-' if want to include the navigation sign, set to '+' to include the positive sign, and '\0' to specify no sign.</param>
		/// <returns>String containing mask</returns>
		public static string CalcDefaultCurrencyMask(IFormatProvider formatProvider,
			                                         int integerDigits, int fractionDigits, char allowNegatives)
		{
			return MonoEditorWithMask.CalcDefaultCurrencyMask(	formatProvider, integerDigits, fractionDigits, allowNegatives, true );
		}
		#endregion // CalcDefaultCurrencyMask

		#region CalcDefaultCurrencyMask

		internal static string CalcDefaultCurrencyMask(IFormatProvider formatProvider,
																int integerDigits, int fractionDigits, char allowNegatives, bool includeCurrencySymbol)
		{
			return string.Empty;
		}
		#endregion // CalcDefaultCurrencyMask

		#endregion // CalcDefaultCurrencyMask

		#region CalcDefaultDoubleMask

		/// <summary>
		/// Calculates the default Double mask used by the <see cref="MonoEditorWithMask"/>.
		/// </summary>
		/// <param name="formatProvider">Format Provider.</param>
		/// <returns>A string containing the default Double mask.</returns>
		public string CalcDefaultDoubleMask(IFormatProvider formatProvider)
		{
			return MonoEditorWithMask.CalcDefaultDoubleMask(formatProvider, -1, -1, '\0');
		}

		#region CalcDefaultDoubleMask [static]

		/// <summary>
		/// Calculates the default Double mask based on the supplied culture info. 
		/// </summary>
		/// <param name="formatProvider">Format Provider</param>
		/// <param name="integerDigits">Number of integers in the number, 9 if negative</param>
		/// <param name="fractionDigits">Fixed Number of decimal places, the culture's default if negative</param>
		/// <param name="allowNegatives">Set to '-' if want to include the navigation sign, set to '+' to include the positive sign, and '\0' to specify no sign.</param>
		/// <returns>String containing mask</returns>
		public static string CalcDefaultDoubleMask(IFormatProvider formatProvider,
			int integerDigits, int fractionDigits, char allowNegatives)
		{
			// Builds a numeric mask out of 'n' digit placeholders, neutral ',' group separators
			// and a neutral '.' decimal point, following the culture's group sizes.
			NumberFormatInfo nfi = MonoEditorWithMask.GetNumberFormatInfo(formatProvider);
			StringBuilder mask = new StringBuilder(15);
			int groupIndex = 0;
			int groupStart = 0;
			int[] groupSizes = nfi.NumberGroupSizes;
			StringBuilder reversedIntegerPart = new StringBuilder(15);

			// Any negative value means "use the default" of nine integer digits.
			if (integerDigits < 0)
				integerDigits = 9;

			// Build the integer part from the right, inserting group separators
			for (int digit = 0; digit < integerDigits; digit++)
			{
				// Past the end of NumberGroupSizes the last group size repeats, so sizes {3} give
				// n,nnn,nnn for nine digits and {3,2} give nn,nn,nnn. An empty NumberGroupSizes
				// array would make this index -1 and throw.
				int groupSize = groupIndex < groupSizes.Length ? groupSizes[groupIndex] : groupSizes[groupSizes.Length - 1];
				// A separator goes in when the digit count reaches the end of the current group.
				// The builder runs from the least significant digit, so separators land counting
				// from the right.
				if (digit == groupStart + groupSize)
				{
					groupStart = digit;
					reversedIntegerPart.Append(',');
					groupIndex++;
				}

				reversedIntegerPart.Append('n');
			}

			if (allowNegatives == '-' || allowNegatives == '+')
				mask.Append(allowNegatives);

			// The integer part was built right to left, so it is copied back in reverse after the
			// optional sign. Example: nine digits with group size 3 give -nnn,nnn,nnn when
			// allowNegatives is '-'.
			for (int i = reversedIntegerPart.Length - 1; i >= 0; i--)
				mask.Append(reversedIntegerPart[i]);

			// A negative fractionDigits falls back to the culture's NumberDecimalDigits, often 2,
			// which gives nnn,nnn,nnn.nn. Zero leaves out the decimal point altogether.
			if (fractionDigits < 0)
				fractionDigits = nfi.NumberDecimalDigits;

			if (fractionDigits > 0)
			{
				// The mask keeps the neutral ',' and '.' symbols. GetCultureChar maps them to the
				// culture's separators, so the mask does not change when the culture does.
				mask.Append('.');
				mask.Append(new string('n', fractionDigits));
			}

			return mask.ToString();
		}
		#endregion // CalcDefaultDoubleMask [static]
		#endregion // CalcDefaultDoubleMask

		#region IsMaskValidForDataType

		/// <summary>
		/// Determines if the mask passed in is a valid mask for the specified dataType.
		/// </summary>
		/// <param name="dataType">Type of the data to evaluate.</param>
		/// <param name="mask">Mask to evaluate.</param>
		/// <param name="formatProvider">Format Provider (culture info)</param>
		/// <returns>True is the mask is valid, False if not.</returns>
		public static bool IsMaskValidForDataType(Type dataType, string mask, IFormatProvider formatProvider)
		{
			// not yet implemented
			//
			return false;
		}

		public bool IsMaskValidForDataType(Type dataType, string mask, object owner, object ownerContext)
		{
			// not yet implemented
			//
			return false;
		}
		#endregion // IsMaskValidForDataType

		#region GetText [MonoMaskedEdit]

		/// <summary>
		/// Gets the text representation of the MonoMaskedEdit. 
		/// </summary>
		/// <param name="MonoMaskMode">Indicates whether to output mask literals.</param>
		/// <returns>String containing the object data representation of the <see cref="MonoEditorWithMask"/> object.</returns>
		public string GetText(MonoMaskMode MonoMaskMode)
		{
			EnsureInEditMode();

			// not yet implemented
			//
			return string.Empty;
		}
		#endregion // GetText

		#region SetText

		/// <summary>
		/// Assigns the data to the MonoMaskedEdit. 
		/// </summary>
		/// <param name="text">String containing the edit text</param>
		public void SetText(string text)
		{
			this.EnsureInEditMode();

			// not yet implemented
			//
		}
		#endregion // SetText

		#region ResetSelectedTextBackColor
		/// <summary>
		/// Helper method
		/// </summary>
		public void ResetSelectedTextBackColor()
		{
            this.SelectedTextBackColor = SystemColors.Highlight;
		} 
		#endregion //ResetSelectedTextBackColor

		#region ResetSelectedTextForeColor
		/// <summary>
		/// Helper method
		/// </summary>
		public void ResetSelectedTextForeColor()
		{
			this.SelectedTextForeColor = SystemColors.HighlightText;
		} 
		#endregion //ResetSelectedTextForeColor

		#region IMonoMaskedEditOperations Members
        
        #region SelectAll

		/// <summary>
		/// Selects all non-literal characters of all the mask elements. 
		/// </summary>
		public override void SelectAll()
		{
			EnsureInEditMode();

			// not yet implemented
			//
		}
		#endregion // SelectAll

		#region Delete

		/// <summary>
		/// Deletes the current selection. 
		/// </summary>
		/// <returns>
		/// True if the text was successfully deleted
		/// </returns>
		public bool Delete()
		{
			EnsureInEditMode();

			// not yet implemented
			//
			return false;
		} 
		#endregion

		#region Copy
		/// <summary>
		/// Copies unmasked value to the Clipboard.
		/// </summary>
		public void Copy()
		{
			EnsureInEditMode();

			// not yet implemented
			//
		} 
		#endregion
 
		#region Cut
		/// <summary>
		/// Removes the current selection from the control and transfers it to the Clipboard. 
		/// </summary>
		public void Cut()
		{
			EnsureInEditMode();

			// not yet implemented
			//
		} 
		#endregion

		#region Paste
		/// <summary>
		/// Replaces the current selection in the control with the unmasked contents of the Clipboard.
		/// </summary>
		public void Paste()
		{
			EnsureInEditMode();

			// not yet implemented
			//
		} 
		#endregion
		
		#region ToggleInsertMode
		/// <summary>
		/// Toggles the state of the Ins key. 
		/// </summary>
		public void ToggleInsertMode()
		{
			EnsureInEditMode();
			
			// not yet implemented
			//
		}
		#endregion
		
		#region PerformAction

		public bool PerformAction(MonoMaskedEditAction actionCode, bool shift, bool control)
		{
			return false;
		} 
		#endregion

		#region IsValidPromptChar

		/// <summary>
		///  Determines if the specified character is a valid prompt character.
		/// </summary>
		/// <param name="promptChar">Character to test.</param>
		/// <returns></returns>
		public static bool IsValidPromptChar(char promptChar)
		{
            // Backspace, tab and the \x13 control character can never be prompt characters. Every
            // other character, the default '_' included, is accepted.
            return ("\x8\t\x13".IndexOf(promptChar) < 0);
        }
        #endregion IsValidPromptChar                   

		#endregion // IMonoMaskedEditOperations Members

		#region Methods for the SpinIncrement

		#region IsSpinIncrementSet
		internal bool IsSpinIncrementSet
		{
			get
			{
				return true;
			}
		}
		#endregion

		#region SpinIncrement
		/// <summary>
		/// Gets or sets the increment used when spinning.
		/// </summary>
		public object SpinIncrement
		{
			get
			{
				return spinIncrement;
			}
			set
			{
				// A reference comparison on object. Boxed values that are equal but not the same
				// instance still get assigned, which has the same effect.
				if (value == spinIncrement)
					return;

				spinIncrement = value;
			}
		}
		#endregion // SpinIncrement

		#endregion // Methods for the SpinIncrement

		#region Methods for the SpinWrap

		#region SpinButtonDisplayStyle
		/// <summary>
		/// Gets or sets the display attributes of the spin buttons. 
		/// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility( DesignerSerializationVisibility.Hidden )]
		public MonoSpinButtonDisplayStyle SpinButtonDisplayStyle
		{
			get
			{
				return spinButtonDisplayStyle;
			}
			set
			{
				spinButtonDisplayStyle = value;
			}
		}
		#endregion // SpinButtonDisplayStyle

		#region SpinWrap

		/// <summary>
		/// Gets or sets the setting that controls whether data values wrap when they increment or decrement. 
		/// </summary>
		[Browsable(false)]
		[DesignerSerializationVisibility( DesignerSerializationVisibility.Hidden )]		
		public bool SpinWrap
		{
			get
			{
				return spinWrap;
			}
			set
			{
				if (value == spinWrap)
					return;

				spinWrap = value;
			}
		}
		#endregion // SpinWrap

		#endregion // Methods for the SpinWrap	

		#region Methods for the Sections
        
		#region Sections

		/// <summary>
		/// Returns the sections of the mask.
		/// </summary>
		[Browsable(false)]
        [DesignerSerializationVisibility( DesignerSerializationVisibility.Hidden )]
		public object Sections
		{
			get
			{
				EnsureInEditMode();

                // not yet implemented
                //
                return null;
			}
		}
		#endregion // Sections

		#region DisplayChars

		/// <summary>
		/// Returns the array of fundamental display characters within the MonoEditorWithMask.
		/// </summary>
		[Browsable(false)]
        [DesignerSerializationVisibility( DesignerSerializationVisibility.Hidden )]
		public object DisplayChars
		{
			get
			{
                // not yet implemented
                //
                return null;
			}
		}
		#endregion // DisplayChars

		#endregion // Methods for the Sections

		#region Methods for Appearance support

		#region SelectedTextBackColor

		/// <summary>
		/// Back color of the selected text.
		/// </summary>
		[Browsable(false)]
        [DesignerSerializationVisibility( DesignerSerializationVisibility.Hidden )]
		public Color SelectedTextBackColor
		{
			get
			{
                // Color.Empty stands for "not set" and reads back as the system highlight color.
                // Setting Color.Empty is therefore the same as resetting.
                return Color.Empty == this.selectedTextBackColor ? SystemColors.Highlight : this.selectedTextBackColor;
			}
			set
			{
				if ( value == this.selectedTextBackColor )
					return;

				this.selectedTextBackColor = value;
			}
		} 
		#endregion // SelectedTextBackColor

		#region SelectedTextForeColor

		/// <summary>
		/// Fore color of the selected text.
		/// </summary>
		[Browsable(false)]
		[DesignerSerializationVisibility( DesignerSerializationVisibility.Hidden )]
		public Color SelectedTextForeColor
		{
			get
			{
                // Color.Empty reads back as the system highlight text color, just as the back
                // color does.
                return Color.Empty == this.selectedTextForeColor ? SystemColors.HighlightText : this.selectedTextForeColor;
			}
			set
			{
				if ( value == this.selectedTextForeColor )
					return;

				this.selectedTextForeColor = value;
			}
		}
		#endregion // SelectedTextForeColor

		#endregion // Methods for Appearance support

		#region Miscellaneous methods

		#region InsertMode

		/// <summary>
		/// Gets or sets the entry mode of the MonoMaskedEdit. 
		/// </summary>
		[Browsable(false)]
        [DesignerSerializationVisibility( DesignerSerializationVisibility.Hidden )]
		public bool InsertMode
		{
			get
			{
				EnsureInEditMode();

                // not yet implemented
                //
				return false;
			}
			set
			{
				EnsureInEditMode();

                // not yet implemented
                //
			}
		}
		#endregion // InsertMode

		#region CurrentState

		/// <summary>
		/// MonoMaskedEdit state property.
		/// </summary>
        [DesignerSerializationVisibility( DesignerSerializationVisibility.Hidden )]
		[Browsable(false)]		 
		public new MonoMaskedEditState CurrentState
		{
			get
			{
					return MonoMaskedEditState.Selected;
			}
		}
		#endregion // CurrentState		

		#region KeyActionMappings

		/// <summary>
		/// Gets a reference to the key action mappings.
		/// </summary>
		[Browsable(false)]
        [DesignerSerializationVisibility( DesignerSerializationVisibility.Hidden )]
		public object KeyActionMappings
		{
			get
			{
                // not yet implemented
                //
                return null;
			}
		}
		#endregion KeyActionMappings

		#region DisplayNullTextWhenNotFocused

		/// <summary>
		/// Determines whether to show a specified text in the editor when it doesn't have focus and the value is null.
		/// </summary>
		[ EditorBrowsable(EditorBrowsableState.Advanced)]
		[Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public bool DisplayNullTextWhenNotFocused
		{
			get
			{
				return _DisplayNullTextWhenNotFocused;
			}
			set
			{
				_DisplayNullTextWhenNotFocused = value;
			}
		}
		#endregion DisplayNullTextWhenNotFocused							

		#region DisplayFormattedTextWhenNotFocused

		/// <summary>
		/// Determines whether to show the formatted text of the value instead of the display mask placeholder when the control doesn't have the focus.
		/// </summary>
		[ EditorBrowsable(EditorBrowsableState.Advanced)]
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public bool DisplayFormattedTextWhenNotFocused
		{
			get
			{
				return _displayFormattedTextWhenNotFocused;
			}
			set
			{
				_displayFormattedTextWhenNotFocused = value;
			}
		}
		#endregion DisplayFormattedTextWhenNotFocused

		#region ShowInkButton

		/// <summary>
		/// Determines whether an ink button should be shown for the editor when it has focus.
		/// </summary>
		public object ShowInkButton
		{
			get
			{
                return showInkButton;
			}
			set
			{
				showInkButton = value;
			}
		}
		#endregion ShowInkButton

		#region TabNavigation

		/// <summary>
		/// The MonoMaskedEdit tab navigation between mask elements.
		/// </summary>
		public MonoMaskedEditTabNavigation TabNavigation
		{
			get
			{
				return this.tabNavigation;
			}
			set
			{
				if ( this.tabNavigation == value )
					return;

				this.tabNavigation = value;
			}
		}
		#endregion // TabNavigation

		#region AllowShiftingAcrossSections

		/// <summary>
		/// Allows one to shift across the sections of the MonoEditorWithMask using the keyboard arrow keys.
		/// </summary>
		public bool AllowShiftingAcrossSections
		{
			get
			{
				return this.allowShiftingAcrossSections;
			}
			set
			{
				if ( this.allowShiftingAcrossSections == value )
					return;

				this.allowShiftingAcrossSections = value;
			}
		}
		#endregion // AllowShiftingAcrossSections

		#region HasOwnDefaultContextMenu

		/// <summary>
		/// The editor supplies its own default context menu.
		/// </summary>
		protected override bool HasOwnDefaultContextMenu
		{
			get
			{
				return true;
			}
		}
		#endregion // HasOwnDefaultContextMenu

		#region ParsedMaskCache [internal]
		/// <summary>
		/// Created lazily on first access, with room for 10 parsed masks.
		/// </summary>
		internal Dictionary<MaskCache, object> ParsedMaskCache
		{
			get
			{
				return this.parsedMaskHash ?? ( this.parsedMaskHash = new Dictionary<MaskCache, object>( 10 ) );
			}
		}
		#endregion // ParsedMaskCache

		#region SelectAllBehavior

		/// <summary>
		/// Describes the behavior used when SelectAll action is executed.
		/// </summary>
		public object SelectAllBehavior
		{
			get
			{
                return selectAllBehaviorValue;
			}
			set
			{
				selectAllBehaviorValue = value;
			}
		}

		#endregion // SelectAllBehavior

		#region AutoFillDate

		/// <summary>
		/// Describes the behavior used when a section of a date element is filled out.
		/// </summary>
		/// <returns>
		/// One of the MonoAutoFillDate values.
		/// </returns>
		public MonoAutoFillDate AutoFillDate
		{
			get
			{
				return this._monoAutoFillDate;
			}
			set
			{
				if ( this._monoAutoFillDate == value )
					return;

				this._monoAutoFillDate = value;
			}
		}
		#endregion AutoFillDate

		#region AutoFillTime

		/// <summary>
		/// Describes the behavior used when a section of a time element is filled out.
		/// </summary>
		/// <returns>
		/// One of the MonoAutoFillTime values.
		/// </returns>
		public MonoAutoFillTime AutoFillTime
		{
			get
			{
				return this._AutoFillTime;
			}
			set
			{
				if ( this._AutoFillTime == value )
					return;

				this._AutoFillTime = value;
			}
		}
		#endregion AutoFillTime

		#region Events

		/// <summary>
		/// Occurs when the MonoMaskedEdit has an invalid operation.
		/// </summary>
		public event InvalidOperationEventHandler InvalidOperation
		{
			// Synchronized accessors lock the instance while changing the delegate, so concurrent
			// add and remove calls do not lose handlers.
			[ MethodImpl(MethodImplOptions.Synchronized)]			
			add
			{
				this.invalidOperation += value;
			}
			[ MethodImpl(MethodImplOptions.Synchronized)]			
			remove
			{
				this.invalidOperation -= value;
			}
		}

        /// <summary>
		/// Occurs when an invalid character is entered.
		/// </summary>
		public event InvalidCharEventHandler InvalidChar
        {
            [ MethodImpl(MethodImplOptions.Synchronized)]			
			add
			{
				this.invalidChar += value;
			}
			[ MethodImpl(MethodImplOptions.Synchronized)]			
			remove
			{
				this.invalidChar -= value;
			}
		}
		#endregion // Events
	
		#endregion // Miscellaneous methods
		
		#region Static

		/// <summary>
		/// Sets the static defaults once per type. Display mode includes both literals and prompts,
		/// while the data and clipboard modes include literals only.
		/// </summary>
		static MonoEditorWithMask()
		{
			DEFAULT_PADDING = 1;
			DEFAULT_CARET_WIDTH_IN_INSERT_MODE = 1;
			DEFAULT_CARET_INTERVAL = 500;
			DEFAULT_PROMPT_CHAR = '_';
			DEFAULT_PAD_CHAR = ' ';
			DEFAULT_DISPLAY_MODE = MonoMaskMode.IncludeBoth;
			DEFAULT_DATA_MODE = MonoMaskMode.IncludeLiterals;
			DEFAULT_CLIP_MODE = MonoMaskMode.IncludeLiterals;

			// A text that starts with this marker is treated as a key for localized text.
			MonoEditorWithMask.LOCALIZED_ESCAPE_SEQUENCE = "{LOC}";
		}
		#endregion // Static

		#region GetDefaultInputMask

		/// <summary>
		/// Returns the default input mask for the supplied format provider.
		/// </summary>
		/// <param name="formatProvider">Format Provider.</param>
		/// <returns>Always null.</returns>
		protected internal virtual string GetDefaultInputMask(IFormatProvider formatProvider)
		{
			return null;
		}
		#endregion // GetDefaultInputMask

		#region OnSubObjectPropChanged

		/// <summary>
		/// Called when a property of a sub object has changed.
		/// </summary>
		/// <param name="info"></param>
		protected void OnSubObjectPropChanged(PropChangeInfo info)
		{
		}
		#endregion // OnSubObjectPropChanged

        #region InitializeFrom

        /// <summary>
        /// A new editor calls Reset through its constructor first. InitializeFrom then overwrites
        /// those defaults with the source's settings.
        /// </summary>
        object ICloneable.Clone()
		{
			MonoEditorWithMask clone = new MonoEditorWithMask();
			clone.InitializeFrom(this);
			return clone;
		}

		/// <summary>
		/// Sets the values of the editor when its cloned.
		/// </summary>
		/// <param name="source"></param>
		protected void InitializeFrom(object source)
		{
			MonoEditorWithMask src = source as MonoEditorWithMask;
			// A source that is not a MonoEditorWithMask leaves every setting at its default.
			if (null == src)
				return;

			this._monoSpinButtonDisplayStyle = src._monoSpinButtonDisplayStyle;
			this.spinButtonDisplayStyle = src.spinButtonDisplayStyle;

			// The backing fields are copied rather than the properties, so an Empty "not set"
			// color stays unset in the clone instead of becoming the system color.
			this.selectedTextBackColor = src.selectedTextBackColor;
			this.selectedTextForeColor = src.selectedTextForeColor;
			this.ShowInkButton = src.ShowInkButton;

			this.expectedType = src.expectedType;

			this.tabNavigation = src.tabNavigation;

            this.spinWrap = src.spinWrap;

			this.allowShiftingAcrossSections = src.allowShiftingAcrossSections;

			this.selectAllBehavior = src.selectAllBehavior;
			this.selectAllBehaviorValue = src.selectAllBehaviorValue;

			this._monoAutoFillDate = src._monoAutoFillDate;
			this._AutoFillTime = src._AutoFillTime;

			this.spinIncrement = src.spinIncrement;
		}
		#endregion // InitializeFrom

		#region InternalBaseDataValueToText

		internal string InternalBaseDataValueToText(object valueToConvert, object owner, object ownerContext)
		{
			// not yet implemented
			//
			return string.Empty;
		}
		#endregion // InternalBaseDataValueToText

		#region DataValueToText

		/// <summary>
		/// Converts a value into a string representation.
		/// </summary>
		/// <param name="valueToConvert">Value to convert</param>
		/// <param name="owner">Owner of the value being edited</param>
		/// <param name="ownerContext">The context in which the editor's element will be displayed.</param>
		/// <returns>String representation of the value.</returns>
		public override string DataValueToText(object valueToConvert, object owner, object ownerContext)
		{
			return null;
		}
		#endregion DataValueToText

		#region Clone

		/// <summary>
		/// Clones a new MonoEmbeddableEditor with the values set up as the current MonoEmbeddableEditor.
		/// </summary>
		/// <param name="defaultOwner">Owner of the editor.</param>
		/// <returns>Not implemented, returns null.</returns>
		public override MonoEmbeddableEditorBase Clone(object defaultOwner)
		{
			// not yet implemented
			//
			return null;
		}

		#endregion //Clone

		#region CreateAccessibilityInstance

		/// <summary>
		/// Creates an object for providing accessibility information and functionality for the associated MonoControl
		/// </summary>
		/// <returns>Not implemented</returns>
		public object CreateAccessibilityInstance(object parent, object owner, object ownerContext)
		{
            // not yet implemented
            //
            return null;
		}
		#endregion //CreateAccessibilityInstance

		#region MonoEmbeddableEditorBase Overrides

		#region GetDisplayValue
		/// <summary>
		/// Return a string representation of the value in the control.
		/// </summary>
		/// <returns></returns>
		protected override string GetDisplayValue()
		{
			// not yet implemented
			//
			return string.Empty;
		}
		#endregion //GetDisplayValue

		#region GetEditorValue
		/// <summary>
		/// Returns the editor value of the editor.
		/// </summary>
		/// <returns></returns>
		protected override object GetEditorValue()
		{
			// not yet implemented
			//
			return null;
		}
		#endregion //GetEditorValue			

		#region IsDestinationValueValid
		/// <summary>
		/// Overridden. Determines if the value of the destination supplied is valid. No error checking is done here.
		/// </summary>
		/// <param name="direction">Direction of conversion</param>
		/// <param name="destinationVal">Value to check</param>
		/// <param name="owner">Owner of the value being edited</param>
		/// <param name="ownerContext">The context in which the editor's element will be displayed.</param>
		/// <param name="message">Error message</param>
		/// <returns>Always returns true as no erroc checking is done here</returns>
		protected override bool IsDestinationValueValid(MonoConversionDirection direction, object destinationVal,
			object owner, object ownerContext, out string message)
		{
			message = string.Empty;
			return true;
		}
		#endregion //IsDestinationValueValid
		#endregion //MonoEmbeddableEditorBase Overrides

		#region Scrolling

		public void ScrollFirstFilledCharacterIntoView()
		{
		}

		public void EnsureCaretPositionForNumericSections()
		{
		}
		#endregion // Scrolling
       
        #region Nested Classes

		#region InvalidOperationEventHandler Delegate (MonoEditorWithMask)
		/// <summary>
		/// Method that will handle the MonoMaskedEdit.InvalidOperation event.
		/// </summary>
		public delegate void InvalidOperationEventHandler( object sender, MonoInvalidOperationEventArgs e);
		#endregion // InvalidOperationEventHandler Delegate (MonoEditorWithMask)
        #region InvalidCharEventHandler Delegate
		/// <summary>
		/// Method that will handle the InvalidChar event.
		/// </summary>
		public delegate void InvalidCharEventHandler( object sender, InvalidCharEventArgs e );
		#endregion // InvalidCharEventHandler Delegate

		#endregion // Nested Classes
    }
}
