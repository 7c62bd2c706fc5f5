using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Text;
using System.Xml.Serialization;
using Allabex.Core.MonoControls.MonoGtkEditors;

namespace Allabex.Core.MonoControls
{
	/// <summary>
	/// A class that serves as an EditorButton and has common abilities of a text box.
	/// </summary>
	public class EditorWithText : MonoEmbeddableEditorButtonBase, IEmbeddableTextBoxListener
	{
		#region Fields

		#region Constants

		/// <summary>
		/// Fixed width constant for the editor; nothing in this class reads it.
		/// </summary>
		internal const int idealWidth = 100;

		/// <summary>
		/// Key name for the overflow indicator image in application styling; it pairs with
		/// CachedStyleProperties.OverflowIndicatorImage.
		/// </summary>
		internal const string AppStylingOverflowIndicatorImage = "OverflowIndicatorImage";

		#endregion

		#region Instance Variables

		private Image overflowIndicatorImageDefault;
		private bool enteringEditFromMouseClick;
		private BorderlessEntry textBox;
		internal string currentText;
		private Rectangle textboxRect;
		private object editorVal;
		private bool takeFocusWhenEnteringEditMode;
		private MonoShowInkButton showInkButton;
		private bool validateMaxLength;

		#endregion

		#endregion

		#region Properties

		#region Internal Properties

		internal enum CachedStyleProperties
		{
			OverflowIndicatorImage,
		}

		/// <summary>
		/// Flag callers set so that edit mode can tell a mouse-driven entry from other entry paths;
		/// it is only stored here.
		/// </summary>
		internal bool EnteringEditFromMouseClick
		{
			get { return this.enteringEditFromMouseClick; }
			set { this.enteringEditFromMouseClick = value; }
		}

		#endregion

		#region Protected Properties

		/// <summary>
		/// Returns or sets the cached value for the element's value.
		/// </summary>
		protected object EditorValue
		{
			get { return this.editorVal; }
			set { this.editorVal = value; }
		}

		#endregion

		#region Public Properties

		#region Base Class Overrides

		/// <summary>
		/// Returns <b>true</b> if the control can be given focus if is tabbed to or activated. <b>False</b> otherwise.
		/// </summary>
		public override bool CanFocus
		{
			get { return true; }
		}

		/// <summary>
		/// Returns whether focus is in the editor. 
		/// </summary>
		public override bool Focused
		{
			get
			{
				// Outside edit mode the editor never reports focus, even if the lazily created
				// text box still holds it.
				if (!this.IsInEditMode)
				{
					return false;
				}
				return this.TextBox.HasFocus;
			}
		}

		/// <summary>
		/// Gets a value that indicates whether the editor supports performing spell checking on the elements it contains.
		/// </summary>
		public override bool SupportsSpellChecking
		{
			get { return true; }
		}

		/// <summary>
		/// Gets a value that indicates whether the editor supports selectable text.
		/// </summary>
		public override bool SupportsSelectableText
		{
			get { return true; }
		}

		/// <summary>
		/// Returns or sets the currently selected text.
		/// </summary>
		protected override string SelectedTextInternal { get; set; }

		/// <summary>
		/// Returns or sets the start of the selection.
		/// </summary>
		protected override int SelectionStartInternal { get; set; }

		/// <summary>
		/// Returns or sets the length of the selection.
		/// </summary>
		protected override int SelectionLengthInternal { get; set; }

		/// <summary>
		/// Returns the length of the text in the editing area
		/// </summary>
		protected override int TextLengthInternal
		{
			get { return 0; }
		}

		#endregion

		/// <summary>
		/// Returns or sets the value that the embedded element manages
		/// </summary>
		public override object Value { get; set; }

		/// <summary>
		/// Gets the current value of the <see cref="MonoEmbeddableEditorBase.CurrentEditText"/> property.
		/// </summary>
		public override string CurrentEditText
		{
			get
			{
				// The edit text exists only while editing, so callers must check IsInEditMode
				// first or catch this exception.
				if (!this.IsInEditMode)
				{
					throw new InvalidOperationException("LE_InvalidOperationException_141");
				}
				return this.TextBox.Text;
			}
		}

		/// <summary>
		/// Returns true if the editor supports embedding multiple elements and those elements sizing themselves to the size of the embedding element.
		/// </summary>
		public override bool SupportsAutoSizeEdit
		{
			get
			{
				return true;
			}
		}

		/// <summary>
		/// Gets the textbox instance that is embedded when in edit mode.
		/// </summary>
		public virtual BorderlessEntry TextBox
		{
			get
			{
				// The text box is created on first use. Once the editor is disposed, no new one is
				// made and this returns whatever field value remains, which may be null.
				if (textBox == null && !Disposed)
				{
					textBox = new BorderlessEntry();
				}
				return this.textBox;
			}
		}

		/// <summary>
		/// Return the parent element being edited.
		/// </summary>
		protected internal virtual MonoUIElement EditorWithTextUIElement
		{
			get { return ElementBeingEdited; }
		}

		/// <summary>
		/// Returns or sets whether new lines are accepted when entering text.
		/// </summary>
		public bool AcceptsReturn
		{
			get;
			set;
		}

		/// <summary>
		/// Returns or sets whether tabs are accepted when entering text.
		/// </summary>
		public bool AcceptsTab
		{
			get;
			set;
		}

		/// <summary>
		/// Returns or sets scrollbar visibility for
		/// </summary>
		public MonoScrollBars ScrollBars
		{
			get
			{
				return MonoScrollBars.None;
			}
			set
			{
			}
		}

		/// <summary>
		/// Returns or sets the border style for the edit control. This member is not intended to be used directly from your code.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public MonoBorderStyle BorderStyleTextBox
		{
			get
			{
				return MonoBorderStyle.FixedSingle;
			}
			set
			{
			}
		}

		/// <summary>
		/// Displays an ink button if the embeddable editor owner's owner supports <see cref="IMonoInkButtonOwner">Ink!</see>.
		/// </summary>
		[DefaultValue(MonoShowInkButton.Default)]
		public MonoShowInkButton ShowInkButton
		{
			get
			{
				return this.showInkButton;
			}
			set
			{
				// Rejects values outside the enum, such as a cast integer, before comparing, so
				// the field only ever holds a defined member.
				if (!Enum.IsDefined(typeof (MonoShowInkButton), value))
				{
					throw new InvalidEnumArgumentException("value", (int)value, typeof(MonoShowInkButton));
				}
				// Assigning the current value is a no-op.
				if (this.showInkButton == value)
				{
					return;
				}
				this.showInkButton = value;
			}
		}

		/// <summary>
		/// Gets/sets whether to validate the maximum length when in edit mode.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public bool ValidateMaxLength
		{
			get
			{
				return this.validateMaxLength;
			}
			set
			{
				this.validateMaxLength = value;
			}
		}

		internal Image OverflowIndicatorImageDefault
		{
			get
			{
				// The image is loaded once and cached. If the embedded resource is missing, the
				// cache stays null and the lookup repeats on every access.
				if (this.overflowIndicatorImageDefault == null)
				{
					// The resource name is resolved relative to the namespace of EditorWithText,
					// so moving the class to another namespace changes which resource is found.
					Stream stream = typeof(EditorWithText).Module.Assembly.GetManifestResourceStream(typeof(EditorWithText), "OverflowIndicator.bmp");
					Image imageTemp = null;

					if (stream != null)
						imageTemp = Image.FromStream(stream);

					// Cache the value.
					this.overflowIndicatorImageDefault = imageTemp;
				}

				return this.overflowIndicatorImageDefault;
			}
		}

		/// <summary>
		/// Returns whether the element will apply the format string when in edit mode.
		/// </summary>
		protected virtual bool AppliesFormatStringWhenInEditMode
		{
			get { return false; }
		}

		internal Rectangle TextBoxRect
		{
			get { return this.textboxRect; }
			set { this.textboxRect = value; }
		}

		/// <summary>
		/// Returns true if the user expects when this editor is activated preselected, the entire contents of the embedded editor should be selected.
		/// </summary>
		protected internal virtual bool ShouldSelectAllTextOnFocus
		{
			get { return false; }
		}

		#endregion

		#endregion

		#region Constructors

		/// <summary>
		/// Initializes a new instance of the <see cref="EditorWithText"/> class.
		/// </summary>
		public EditorWithText() : this(null)
		{
		}

		/// <summary>
		/// Initalizes a new instance of the <see cref="EditorWithText"/> class.
		/// </summary>
		public EditorWithText(MonoEmbeddableEditorOwnerBase defaultOwner) : base(defaultOwner)
		{
			this.EditorSharedObjectName = "EditorWithText";
		}

		#endregion

		#region Methods

		#region Public Methods

		/// <summary>
		/// Shows the text box if it is hidden, then reports whether it already has focus. It does
		/// not move focus itself. Outside edit mode it always returns false.
		/// </summary>
		public override bool Focus()
		{
			if (!this.IsInEditMode)
			{
				return false;
			}

			if (!this.TextBox.Visible)
				this.TextBox.Show();

			return this.TextBox.HasFocus;
		}

		#endregion

		#region Private Methods

		private void CancelMode()
		{
		}

		#endregion

		#region Base Class Overrides

		/// <summary>
		/// Sets the value of the editor.
		/// </summary>
		/// <param name="newVal"></param>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public override void SetEditorValueInternal(object newVal)
		{
		}
		void IEmbeddableTextBoxListener.OnKeyDown(MonoKeyEventArgs e)
		{
		}

		/// <summary>
		/// Called when a key on the keyboard is released.
		/// </summary>
		/// <param name="e">The event arguments.</param>
		public void OnKeyUp(MonoKeyEventArgs e)
		{
		}

		void IEmbeddableTextBoxListener.OnTextChanged()
		{
			this.OnTextBoxTextChanged(true);
		}

		internal virtual void OnTextBoxTextChanged(bool fireValueChanged)
		{
		}

		void IEmbeddableTextBoxListener.OnLeave()
		{
		}

		void IEmbeddableTextBoxListener.OnKeyPress(MonoKeyPressEventArgs e)
		{
		}

		void IEmbeddableTextBoxListener.OnMouseWheel(MonoMouseEventArgs e)
		{
		}

		void IEmbeddableTextBoxListener.OnClick()
		{
			// Do nothing.
		}

		void IEmbeddableTextBoxListener.OnDoubleClick()
		{
			// Do nothing.
		}

		void IEmbeddableTextBoxListener.OnMouseHover()
		{
			// Do nothing.
		}

		void IEmbeddableTextBoxListener.OnMouseMove(MonoMouseEventArgs e)
		{
			// Do nothing.
		}

		void IEmbeddableTextBoxListener.OnMouseDown(MonoMouseEventArgs e)
		{
			// Do nothing.
		}

		void IEmbeddableTextBoxListener.OnMouseUp(MonoMouseEventArgs e)
		{
			// Do nothing.
		}

		/// <summary>
		/// This method is called when determining whether the give type can be edited by an instance of this class.
		/// </summary>
		/// <returns>True if the editor supports editing the give type. If true is returned then <see cref="MonoEmbeddableEditorBase.GetEditorValue"/> method
		/// will work for the give type.</returns>
		/// <param name="type">The type to check if the editor supports editing.</param>
		/// <seealso cref="MonoEmbeddableEditorBase.CanRenderType"/>
		public override bool CanEditType(Type type)
		{
			return true;
		}

		/// <summary>
		/// This method is called when determining whether the given type can be supported by the <see cref="MonoEmbeddableEditorBase.GetDataValueText"/> method.
		/// </summary>
		/// <returns>True if the editor supports converting the give type to a string that can be displayed. If true is returned then GetDataValueText
		/// method will work for the give type.</returns>
		/// <param name="type">The type to check if the editor supports converting to a string that can be displayed.</param>
		/// <seealso cref="MonoEmbeddableEditorBase.CanEditType"/>
		public override bool CanRenderType(Type type)
		{
			// With a data filter set, any type is treated as renderable, because the filter is
			// expected to supply the text. Strings always render.
			if (null != this.DataFilter || typeof(string) == type)
				return true;

			// Otherwise the type is renderable only if its TypeDescriptor converter can produce a
			// string.
			return TypeDescriptor.GetConverter(type).CanConvertTo(typeof(string));
		}

		/// <summary>
		/// Returns a UIElement that will display the given value. This element is positioned over the appropriate cell's display area
		/// and when that cell is activated, its <see cref="MonoUIElement.Visible"/> property is set to true. This element is often
		/// also used to provide an editor that can be used to modify the value.
		/// </summary>
		/// <param name="parentElement">The parent <see cref="MonoUIElement"/> into which the returned element will be placed.</param>
		/// <param name="owner">The <see cref="IMonoEmbeddableEditorOwner"/> that owns the editor.</param>
		/// <param name="ownerContext">An opaque object which specifies an entity that is using the control to render the associated <paramref name="value"/>.</param>
		/// <param name="includeEditElements">Indicates if the element being returned should include embedded elements that will allow the user to adjust the value being edited/displayed by this editor.</param>
		/// <param name="reserveSpaceForEditElements">Indicates if the element being returned should include embedded elements that will allow the user to adjust the value being edited/displayed by this editor.</param>
		/// <param name="drawOuterBorders">Indicates whether the outer borders of the element should be drawn.</param>
		/// <param name="isToolTip">True, if the element to be embedded is for the data shown in the tooltip.</param>
		/// <param name="previousElement">The previously inserted element which is being reused.</param>
		/// <returns>A UIElement that will display the given value.</returns>
		public override MonoUIElement GetEmbeddableElement(MonoUIElement parentElement,
			object owner, object ownerContext, bool includeEditElements, 
			bool reserveSpaceForEditElements, bool drawOuterBorders, bool isToolTip, MonoUIElement previousElement)
		{
			return null;
		}

		/// <summary>
		/// Returns the type of the element this editor will return from the <see cref="GetEmbeddableElement"/> method.
		/// </summary>
		/// <returns></returns>
		public override Type GetEmbeddableElementType()
		{
			return typeof(MonoUIElement);
		}

		/// <summary>
		/// Returns a UIElement that will display the underlying control as an editor and can be used when a tooltip is desired.
		/// </summary>
		/// <param name="parentElement">The parent element.</param>
		/// <param name="owner">The embeddable editor's owner.</param>
		/// <param name="ownerContext">The context in which the element is being embedded.</param>
		/// <param name="includeEditElements">Whether to include additional elements.</param>
		/// <param name="reserveSpaceForEditElements">Whether to reserve space for additional elements.</param>
		/// <param name="drawOuterBorders">Whether to draw the outer borders.</param>
		/// <param name="isToolTip">Whether the element is for a tool tip.</param>
		/// <param name="previousElement">The previously inserted element which is being reused.</param>
		/// <returns>An element that displays the image and text for the associated value.</returns>
		public MonoUIElement GetEmbeddableElement(MonoUIElement parentElement, 
			MonoEmbeddableEditorOwnerBase owner, object ownerContext,
			bool includeEditElements, bool reserveSpaceForEditElements,bool drawOuterBorders,
			bool isToolTip, MonoUIElement previousElement)
		{
			return null;
		}

		/// <summary>
		/// Returns the size the element displayed by the editor would need to display itself and still fit the specified constraint and display area size.
		/// </summary>
		/// <param name="sizeInfo">Size information.</param>
		/// <returns>The size of the element displayed by the editor.</returns>
		protected override Size GetSize(ref EditorSizeInfo sizeInfo)
		{
			// The cast assumes the size info owner is a MonoEmbeddableEditorOwnerBase or null; any
			// other owner type throws InvalidCastException. Multiline and owner padding are always
			// requested here.
			return this.InternalGetSize((MonoEmbeddableEditorOwnerBase)sizeInfo.Owner, sizeInfo.OwnerContext,
				sizeInfo.ValueOnly,
				sizeInfo.Full, sizeInfo.IncludeBorders, sizeInfo.MaxTextWidth, true, true, sizeInfo.IsToolTip);
		}

		internal Size InternalGetSize(MonoEmbeddableEditorOwnerBase owner, object ownerContext,
			bool valueOnly, bool full, bool includeBorders, int maxTextWidth, bool allowMultiline,
			bool includeOwnerPadding, bool isTooltip)
		{
			return Size.Empty;
		}

		/// <summary>
		/// Returns an object that can be passed to the Bounds method of the Spell Provider..
		/// In reality what we need is an object that can handle the HighlightBounds event.
		/// It in turn can determine which wordrange needs highlight from the spell provider..
		/// </summary>
		/// <returns></returns>
		public override object GetSpellCheckTarget()
		{
			// The spell checker gets the text box only while editing; otherwise it gets null.
			return this.IsInEditMode ? this.TextBox : null;
		}

		/// <summary>
		/// Returns whether the given key data needs to be routed to the control instead of being processed as a regular key (like Up/Down arrow navigation).
		/// This is to make sure that arrow keys don't become newly defined shortcut keys for navigation, they still should remain as the editing keys inside
		/// EmbeddableTextBox.
		/// </summary>
		/// <param name="keyData">The keys to check.</param>
		/// <returns></returns>
		public override bool IsInputKey(MonoKeys keyData)
		{
			return false;
		}

		/// <summary>
		/// Clones the editor.
		/// </summary>
		/// <param name="defaultOwner">The owner of the new editor.</param>
		/// <returns>Cloned editor.</returns>
		public override MonoEmbeddableEditorBase Clone(Object defaultOwner)
		{
			return null;
		}

		/// <summary>
		/// Copy the state of the source object into this one.
		/// </summary>
		/// <param name="source">Copy the state of the source object into this one.</param>
		protected override void InitializeFrom(MonoEmbeddableEditorBase source)
		{
			// Base state is copied first. Only an EditorWithText source also passes on its ink
			// button setting; other sources give base state only.
			base.InitializeFrom(source);

			EditorWithText srcEditor = source as EditorWithText;

			if (null != srcEditor)
			{
				// Writes the field directly, so the enum validation in the ShowInkButton setter is
				// skipped; the source value was already validated there.
				this.showInkButton = srcEditor.showInkButton;
			}
		}

		#endregion

		#region Public Methods

		/// <summary>
		/// Clones the editor.
		/// </summary>
		/// <returns>Cloned editor.</returns>
		public EditorWithText Clone()
		{
			return null;
		}

		#endregion

		#region Protected/Internal Methods

		/// <summary>
		/// Returns true to display a regular embedded textboxtool (and not an editable textbox), when the preconditions
		/// of entering edit mode are satisfied.
		/// </summary>
		/// <returns>True if display mode must be used when the preconditions are to enter edit mode. Else false.</returns>
		/// <param name="element">The embedded text editor element.</param>
		protected internal virtual bool DisplaysTextBoxWhenInEditMode(MonoUIElement element)
		{
			return true;
		}

		#region DataValueToText Methods

		/// <summary>
		/// Converts a data value to text used for display and editing.
		/// </summary>
		/// <param name="valueToConvert">The value to convert</param>
		/// <param name="owner">The owner of the editor</param>
		/// <param name="ownerContext">The context in which the value is being converted.</param>
		/// <returns>The string representation of the <paramref name="valueToConvert" />.</returns>
		public String DataValueToText(
			object valueToConvert,
			MonoEmbeddableEditorOwnerBase owner,
			object ownerContext)
		{
			return this.DataValueToText(valueToConvert, owner, ownerContext, true);
		}

		/// <summary>
		/// Converts a data value to text used for display and editing.
		/// </summary>
		/// <param name="valueToConvert">The value to convert</param>
		/// <param name="owner">The owner of the editor</param>
		/// <param name="ownerContext">The context in which the value is being converted.</param>
		/// <param name="applyFormatString">Indicates whether to apply the <see cref="MonoEmbeddableEditorOwnerBase.GetFormat"/>.</param>
		/// <returns>The string representation of the <paramref name="valueToConvert" />.</returns>
		public String DataValueToText(
			object valueToConvert,
			MonoEmbeddableEditorOwnerBase owner,
			object ownerContext,
			bool applyFormatString)
		{
			return String.Empty;
		}

		#endregion

		/// <summary>
		/// Returns the value list for the editor. Not implemented atm.
		/// </summary>
		/// <param name="element"></param>
		/// <returns></returns>
		protected internal virtual IMonoValueList GetValueList(MonoUIElement element)
		{
			return null;
		}

		/// <summary>
		/// Enters edit mode (if not already in edit mode) and sets focus to the embedded control.
		/// </summary>
		/// <param name="embeddableElement">The element whose cell is being placed into edit mode. Use this element to locate the child element(s) that should be positioned over the cell</param>
		/// <param name="takeFocus">True to take focus. False to not take focus. Call the Focus method to give it focus in this case.</param>
		/// <returns>True if edit mode was entered. False if not.</returns>
		public bool EnterEditMode(MonoUIElement embeddableElement, bool takeFocus)
		{
			// The focus preference is stored before delegating, so the single-argument
			// EnterEditMode overload can read it during entry.
			this.takeFocusWhenEnteringEditMode = takeFocus;
			return this.EnterEditMode(embeddableElement);
		}

		/// <summary>
		/// Shrinks the rectangle on every side by the style's border thickness. For example,
		/// Office2000 (thickness 2) turns a 100x20 rect at (0,0) into 96x16 at (2,2).
		/// </summary>
		internal static void DeflateForDisplayStyle(MonoEmbeddableElementDisplayStyle displayStyle,
			ref Rectangle rect)
		{
			int borderThickness = GetBorderThicknessForDisplayStyle(displayStyle);
			rect.Inflate(-borderThickness, -borderThickness);
		}

		/// <summary>
		/// The inverse of DeflateForDisplayStyle: it adds the thickness on both sides. For example,
		/// Office2000 grows a 96x16 size to 100x20. Keep both methods on the same thickness table.
		/// </summary>
		internal static void ExpandForDisplayStyle(MonoEmbeddableElementDisplayStyle displayStyle,
			ref Size size)
		{
			int borderThickness = GetBorderThicknessForDisplayStyle(displayStyle) * 2;
			size.Width += borderThickness;
			size.Height += borderThickness;
		}

		/// <summary>
		/// Maps each display style to its border width in pixels: 0 for Default and Standard, 2 for
		/// Office2000, 1 for the other listed styles.
		/// </summary>
		private static int GetBorderThicknessForDisplayStyle(
			MonoEmbeddableElementDisplayStyle displayStyle)
		{
			switch (displayStyle)
			{
				case MonoEmbeddableElementDisplayStyle.Default:
				case MonoEmbeddableElementDisplayStyle.Standard:
					return 0;
				case MonoEmbeddableElementDisplayStyle.Office2000:
					return 2;
				case MonoEmbeddableElementDisplayStyle.OfficeXP:
				case MonoEmbeddableElementDisplayStyle.Office2003:
				case MonoEmbeddableElementDisplayStyle.VisualStudio2005:
				case MonoEmbeddableElementDisplayStyle.Office2007:
				case MonoEmbeddableElementDisplayStyle.WindowsVista:
				case MonoEmbeddableElementDisplayStyle.ScenicRibbon:
				case MonoEmbeddableElementDisplayStyle.Office2010:
					return 1;
				// An unlisted style asserts in debug builds and falls back to no border in release
				// builds.
				default:
					Debug.Assert(false, "Invalid display style");
					return 0;
			}
		}

		/// <summary>
		/// Puts the embeddable editor into edit mode.
		/// </summary>
		protected internal virtual void DisplayTextBox()
		{
		}

		protected internal virtual void RepositionTextBox()
		{
		}

		/// <summary>
		/// Used to notify the textbox editor of a change.
		/// </summary>
		protected internal virtual void OnEmbeddableTextBoxDisposed()
		{
		}

		/// <summary>
		/// Retrieves the text that is displayed on the screen to the user.
		/// </summary>
		protected override string GetDisplayValue()
		{
			return this.TextBox.Text;
		}

		/// <summary>
		/// Returns the cached value of the editor.
		/// </summary>
		/// <returns>The cached editor value.</returns>
		protected override object GetEditorValue()
		{
			return this.EditorValue;
		}

		/// <summary>
		/// Returns whether the destination value is valid.
		/// </summary>
		/// <param name="direction">Indicates the direction the value will be used; either being assigned to the underlying data or the user interface.</param>
		/// <param name="destinationVal">The value to check.</param>
		/// <param name="owner">The owner of the editor</param>
		/// <param name="ownerContext">The context in which the editor is being used.</param>
		/// <param name="message">An out parameter in which a describing message will be returned in the case where the method returns false.</param>
		/// <returns>True if the value is valid, false if not. If the method returns false, a description message can be provided in the message parameter.</returns>
		protected bool IsDestinationValueValid(
			MonoConversionDirection direction,
			object destinationVal,
			MonoEmbeddableEditorOwnerBase owner,
			object ownerContext,
			out string message)
		{
			message = string.Empty;
			return true;
		}

		/// <summary>
		/// Converts the destination value prior to assigning it. Controls may specify logic that must occur before assigning the value to the destination.
		/// </summary>
		/// <param name="direction">Indicates the direction the value will be used; either being assigned to the underlying data or the user interface.</param>
		/// <param name="sourceVal">The value to use unless it is converted for a specific destination type</param>
		/// <param name="destinationType">The destination type for which the value should be converted.</param>
		/// <param name="isValidConversion">An out parameter indicating whether the return value is valid. If this indicates false, the value is invalid and cannot be converted.</param>
		/// <param name="owner">The owner of the editor</param>
		/// <param name="ownerContext">The context in which the editor is being used.</param>
		/// <returns>The converted destination value from the specified source value based on the other paramters.</returns>
		protected object GetAutoConvertedDestinationValue(
			MonoConversionDirection direction,
			object sourceVal,
			Type destinationType,
			out bool isValidConversion,
			MonoEmbeddableEditorOwnerBase owner,
			object ownerContext)
		{
			isValidConversion = true;

			return null;
		}

		internal bool ResolveNullTextAppearance(ref MonoAppearanceData appearance, ref MonoAppearancePropFlags requestedProps,
			MonoEmbeddableEditorOwnerBase owner, object ownerContext, bool isHotTracking)
		{
			return false;
		}

		internal void ResolveOwnerNullTextAppearance(ref MonoAppearanceData appearance, ref MonoAppearancePropFlags requestedProps, 
			MonoEmbeddableEditorOwnerBase owner, object ownerContext)
		{
			// Owner-level resolution never uses the hot-tracking appearance.
			this.ResolveNullTextAppearance(ref appearance, ref requestedProps, owner, ownerContext, false);
		}

		internal static bool ApplyPasswordChar(MonoUIElement element, ref string text)
		{
			return false;
		}

		/// <summary>
		/// Applies the password char from the owner to the specified text.
		/// </summary>
		/// <param name="owner"></param>
		/// <param name="ownerContext"></param>
		/// <param name="text"></param>
		/// <returns></returns>
		public static bool ApplyPasswordChar(MonoEmbeddableEditorOwnerBase owner, object ownerContext, ref string text)
		{
			char passwordChar;

			// With no owner, no password char reported, or a '\0' char, the text is left
			// unchanged.
			if (null == owner ||
				!owner.GetPasswordChar(ownerContext, out passwordChar) ||
				'\0' == passwordChar)
			{
				return false;
			}
			else
			{
				// Every character is replaced by the password char, so the length is kept. For
				// example, "abc" with '*' becomes "***".
				StringBuilder sb = new StringBuilder();

				for (int i = 0; i < text.Length; i++)
					sb.Append(passwordChar);

				text = sb.ToString();
				return true;
			}
		}

		internal static bool ApplyCharacterCasing(MonoUIElement element, ref string text)
		{
			return false;
		}

		/// <summary>
		/// Applies character casing to the element.
		/// </summary>
		/// <param name="owner">The owner of the editor</param>
		/// <param name="ownerContext">The context in which the editor is being used</param>
		/// <param name="text">The text to which character casing will be applied</param>
		/// <returns>True if the text had the casing adjusted for the specified parameters.</returns>
		public static bool ApplyCharacterCasing(MonoEmbeddableEditorOwnerBase owner, object ownerContext, ref string text)
		{
			// Without an owner there is no casing setting to apply, so the text is left unchanged.
			if (null == owner)
			{
				return false;
			}

			switch (owner.GetCharacterCasing(ownerContext))
			{
				case MonoCharacterCasing.Normal:
					return false;
				case MonoCharacterCasing.Lower:
					// Casing follows the current culture, so results can differ between locales.
					text = text.ToLower(CultureInfo.CurrentCulture);
					break;
				case MonoCharacterCasing.Upper:
					text = text.ToUpper(CultureInfo.CurrentCulture);
					break;
			}

			// Lower and Upper reach here after changing the text. An undefined casing value also
			// returns true, but leaves the text untouched.
			return true;
		}

		internal static int GetImageWidth(
			MonoEmbeddableEditorOwnerBase owner,
			object ownerContext,
			ref MonoAppearanceData appData,
			int constrainingWidth)
		{
			return 0;
		}

		/// <summary>
		/// Sets the default appearance for this object.
		/// </summary>
		/// <param name="appData">Appearance data that contains the appearance for which is being set.</param>
		/// <param name="requestedProps">Appearance properties that are being requested for.</param>
		internal static void ApplyDefaultAppearance(ref MonoAppearanceData appData, ref MonoAppearancePropFlags requestedProps)
		{
		}

		/// <summary>
		/// Returns a clone of the editors. This method is useful if you need another editor instance of the same exact type for some other owner.
		/// </summary>
		/// <param name="defaultOwner">The owner of the new editor</param>
		/// <returns>An element that has the same type as the instance calling this method.</returns>
		public MonoEmbeddableEditorBase Clone(MonoEmbeddableEditorOwnerBase defaultOwner)
		{
			// The new editor is built with the given owner and then takes its settings through
			// InitializeFrom, so any state added there is cloned as well.
			EditorWithText r = new EditorWithText(defaultOwner);
			r.InitializeFrom(this);
			return r;
		}
		#endregion

		#region CalculateBorderStyle
		/// <summary>
		/// Returns the <see cref="MonoUIElementBorderStyle"/> that should be used for the specified element based on its 
		/// <see cref="MonoUIElementBase.BorderStyle"/> and its default border style.
		/// </summary>
		public static MonoUIElementBorderStyle CalculateBorderStyle(MonoUIElement element)
		{
			return MonoUIElementBorderStyle.Default;
		}

		internal static void MakeAppearanceOpaque(ref MonoAppearanceData appearance)
		{
		}
		#endregion CalculateBorderStyle

		#region DisplayTextElementInEditMode
		/// <summary>
		/// Returns whether the embedded text element should be displayed. 
		/// </summary>
		/// <returns>Returns whether the embedded text element should be displayed.</returns>
		protected internal virtual bool ShouldDisplayTextElement(
			MonoEmbeddableEditorOwnerBase owner, object ownerContext)
		{
			return true;
		}
		#endregion

        #region DisplayDropDownListWhenInEditMode

        /// <summary>
        /// Used to determine how the embeddable element should be displayed. Can be displayed as a combobox.
        /// </summary>
        /// <param name="owner">The owner of the editor</param>
        /// <param name="ownerContext">The context in which the editor is being used.</param>
        /// <returns>Returns true if the embeddable element should be displayed as a combobox.</returns>
        protected internal virtual bool IsDropDownList(MonoEmbeddableEditorOwnerBase owner, object ownerContext)
        {
            return false;
        }


        /// <summary>
        /// Used to determine if the drop down list should be displayed on mouse down -> calls ShowDropDown method.
        /// </summary>
        /// <param name="owner">The owner of the editor</param>
        /// <param name="ownerContext">The context in which the editor is being used.</param>
        /// <returns>Returns true if the drop down list should be displayed.</returns>
        protected internal virtual bool DisplayDropDownListOnMouseDown(MonoEmbeddableEditorOwnerBase owner,
            object ownerContext)
        {
            return true;
        }
        #endregion DisplayDropDownListWhenInEditMode

        #region SetAutoConvertedEditorValueInternal

        /// <summary>
        /// Called when we need to set the text of the embedded control. This method can 
        /// set the text to which the embedded control should be set.
        /// </summary>
        /// <param name="newValue"></param>
        /// <returns></returns>
        protected virtual bool SetAutoConvertedEditorValueInternal(object newValue)
        {
            return true;
        }

        #endregion // SetAutoConvertedEditorValueInternal

        #region SetTextBoxText

        /// <summary>
        /// Sets the text to the embedded textbox.
        /// </summary>
        /// <param name="newText"></param>
        /// <param name="suppressValueChanged"></param>
        protected void SetTextBoxText(string newText, bool suppressValueChanged)
        {
        }

		#endregion // SetTextBoxText

		#endregion
	}
}
