using System;
using System.Runtime.InteropServices;
using System.Reflection;
using System.Globalization;
using System.Text;
using System.Security.Principal;
using System.Security.Permissions;
using System.Drawing;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.ComponentModel.Design.Serialization;
using System.Runtime.CompilerServices;
using Allabex.Core.MonoControls.Shared;

namespace Allabex.Core.MonoControls.MonoGtkStatusBar
{
	public class PanelEventArgs : EventArgs
	{
		MonoStatusPanel panel;
		public MonoStatusPanel Panel
		{
			get => panel;
			private set => panel = value;
		}
		public PanelEventArgs(MonoStatusPanel panel) => Panel = panel;
	}

	public class MonoStatusPanel : KeyedSubObjectBase
	{
		const string CharacterPositionFormatDefault = "CharacterPositionFormatDefault";

		#region constructors
		static MonoStatusPanel()
		{
		}

		public MonoStatusPanel()
		{
		}

		internal MonoStatusPanel(string key,
			 string text, MonoPanelStyle style, MonoStatusPanelsCollection owningCollection)
		{
			// Panels made through this constructor must belong to a collection, because the owning
			// control is taken from it.
			if (owningCollection == null)
				throw new ArgumentNullException();

			this.owningCollection = owningCollection;
			this.owningControl = this.owningCollection.OwningControl;
			this.Key = key;
			// A null text is stored as empty, keeping the same rule as the Text setter.
			this.text = text ?? string.Empty;
			this.style = style;
		}
		#endregion //Constructors

		#region Owner
		/// <summary>
		/// Returns the status bar that owns the panel.
		/// </summary>
		public MonoStatusBar MonoStatusBar
		{
			get { return this.owningControl; }
		}

		/// <summary>
		/// Returns the element that represents the panel.
		/// </summary>
		public object UIElement
		{
			get { return null; }
		}
		#endregion Owner

		#region initializers
		protected internal void InitControl(MonoStatusBar localowningControl)
		{
			// A panel may be bound again to the same status bar, or bound for the first time, but
			// never moved to a different status bar.
			if (this.owningControl != localowningControl && this.owningControl != null)
				throw new NotSupportedException("LE_V2_Exception_12");

			this.owningControl = localowningControl;
			// The owning collection always follows the new owner, so Index and the hosted control
			// use that status bar's panel list.
			this.owningCollection = this.owningControl.Panels;
			this.ParentCustomControl();
		}
		#endregion // initializers

		#region methods
		internal void DirtyText()
		{
			// clear the size
			this.autoSizeText = Size.Empty;

			if (this.SizingMode != MonoPanelSizingMode.Automatic)
				return;
			MonoUIElement uiElement = this.UIElement as MonoUIElement;
			if (uiElement == null)
				return;
		}

		internal void DirtyImage()
		{
			// clear the size
			this.autoSizeImage = Size.Empty;

			if (this.SizingMode != MonoPanelSizingMode.Automatic)
				return;
			MonoUIElement uiElement = this.UIElement as MonoUIElement;
			if (uiElement == null)
				return;
		}

		internal void DirtyCachedPropertyValues()
		{
		}

		internal void UpdateDisplayText(string newValue)
		{
			// An unchanged value returns early, so repeated updates cause no repaint.
			if (this.displayText == newValue)
				return;

			this.displayText = newValue;

			MonoUIElement uiElement = this.UIElement as MonoUIElement;
			// No invalidation while the element is drawing, which would otherwise ask for a
			// repaint in the middle of the current paint.
			if (uiElement == null || uiElement.IsDrawing)
				return;
			uiElement.Invalidate();
		}

		internal void SetCustomControlVisibility(bool value)
		{
			// Visibility is only changed for a control-container panel that actually hosts a
			// control.
			if (this.Style != MonoPanelStyle.ControlContainer || this.control == null)
				return;

			this.control.Visible = value;
		}

		internal void UnparentCustomControl()
		{
			if (this.Style != MonoPanelStyle.ControlContainer || this.control == null)
				return;

			MonoStatusBar statusBar = this.MonoStatusBar;
			if (statusBar == null)
				return;

			statusBar.ReparentControl(this.control, null);
		}

		internal void ParentCustomControl()
		{
			if (this.Style != MonoPanelStyle.ControlContainer)
				return;

			if (this.MonoStatusBar == null)
				return;

			// The hosted control is reparented to the owning status bar even when it is null; that
			// case is left to ReparentControl.
			this.MonoStatusBar.ReparentControl(this.control, this.MonoStatusBar);
		}
		#endregion // methods

		#region Overrides
		protected override void OnSubObjectPropChanged(PropChangeInfo propChangeInfo)
		{
			// bubble the prop notification up to our owner
			base.OnSubObjectPropChanged(propChangeInfo);
		}

		/// <summary>
		/// The control is unparented before the field is cleared, because UnparentCustomControl
		/// reads the field; the appearance handler is removed so the holder no longer calls back
		/// into a disposed panel.
		/// </summary>
		protected override void OnDispose()
		{
			this.UnhookControl();
			this.UnparentCustomControl();
			this.control = null;

			// Only a holder that carries an appearance is unhooked here; a holder created without
			// one keeps its handler.
			if (this.HasAppearance)
			{
				this.appearanceHolder.SubObjectPropChanged -= new SubObjectPropChangeEventHandler(this.SubObjectPropChangeHandler);
				this.appearanceHolder = null;
			}

			base.OnDispose();
		}
		#endregion Overrides

		#region Panel Serialization

		internal static int GetLineCount(object richText)
		{
			return GetLineCount(richText, richText as string[]);
		}

		internal static int GetLineCount(object richText, string[] lines)
		{
			return 0;
		}
		#endregion Panel Serialization

		#region required abstract method implementations

		/// <summary>
		/// An empty or null custom format, or one that makes DateTime.ToString throw, falls back to
		/// the short date pattern "d" for Date panels and the short time pattern "t" for every
		/// other style.
		/// </summary>
		internal string FormatDateTime(DateTime date)
		{
			if (this.DateTimeFormat != null && this.DateTimeFormat.Length > 0)
			{
				try
				{
					// A null FormatInfo lets DateTime.ToString use the current culture.
					return date.ToString(this.DateTimeFormat, this.FormatInfo);
				}
				catch (Exception)
				{
				}
			}

			string defaultFormat = (this.style == MonoPanelStyle.Date) ? "d" : "t";
			return date.ToString(defaultFormat, this.FormatInfo);
		}

		/// <summary>
		/// A custom format that throws while being filled in is dropped in favour of the default
		/// format, so the caller always gets a string.
		/// </summary>
		private string FormatCharacterPosition(int character, int line, int characterCount, int lineCount)
		{
			try
			{
				if (this.characterPositionFormat != null && this.characterPositionFormat.Length > 0)
					return this.GetFormattedCharacterString(
						this.characterPositionFormat, line, character, characterCount, lineCount);
			}
			catch
			{
			}

			return this.GetFormattedCharacterString(
				MonoStatusPanel.CharacterPositionFormatDefault, line, character, characterCount, lineCount);
		}

		private string GetFormattedCharacterString(
			string format, int line, int character, int characterCount, int lineCount)
		{
			// The placeholders are replaced in this order. For example "[Line]:[Char]" with line 3
			// and character 7 gives "3:7". "[LineCount]" keeps its text after the "[Line]" pass
			// because "[Line]" must be followed by "]", not "C".
			StringBuilder sb = new StringBuilder(format);
			sb.Replace("[Line]", line.ToString(this.FormatInfo));
			sb.Replace("[Char]", character.ToString(this.FormatInfo));
			sb.Replace("[LineCount]", lineCount.ToString(this.FormatInfo));
			sb.Replace("[CharCount]", characterCount.ToString(this.FormatInfo));

			return sb.ToString();
		}

		/// <summary>
		/// With an owner, resolution is handed to the status bar; without one, only the panel's own
		/// appearance is merged, and a panel with none leaves the data and flags unchanged.
		/// </summary>
		public void ResolveAppearance(ref MonoAppearanceData appearance,
			ref MonoAppearancePropFlags requestedProps)
		{
			if (this.MonoStatusBar == null)
			{
				if (!this.HasAppearance)
					return;

				this.Appearance.MergeData(ref appearance, ref requestedProps);
			}
			else
			{
				this.MonoStatusBar.ResolvePanelAppearance(this, ref appearance, ref requestedProps);
			}
		}

		public override string ToString()
		{
			StringBuilder builder = new StringBuilder();

			builder.AppendFormat("LD_PanelType");

			if (!string.IsNullOrEmpty(this.Key))
				builder.AppendFormat("LD_PanelKey");

			switch (this.Style)
			{
				case MonoPanelStyle.ControlContainer:
					if (this.Control != null)
					{
						ISite site = this.Control.Site;
						if (site != null)
						{
							builder.AppendFormat("LD_PanelControlContainer");
						}
						else
							builder.AppendFormat("LD_PanelControlContainer");
						break;
					}
					break;
				case MonoPanelStyle.KeyState:
					builder.AppendFormat("LD_PanelKeyState");
					break;
				case MonoPanelStyle.Marquee:
					builder.AppendFormat("LD_PanelMarquee");
					break;
				case MonoPanelStyle.Progress:
					builder.AppendFormat("LD_PanelProgress");
					break;
				case MonoPanelStyle.StateButton:
					if (this.Checked)
						builder.Append("LD_PanelChecked");

					break;
			}

			return builder.ToString();
		}
		#endregion Required Method Implementations
		#region rgn Other Methods
		public bool ShowCaretPositionDialog()
		{
			return true;
		}

		protected virtual object CreateAccessibilityInstance()
		{
			return this.MonoStatusBar == null ? null : this.MonoStatusBar.CreateAccessibilityInstance(this);
		}

		/// <summary>
		/// Nothing happens unless both the panel and its owning status bar are enabled.
		/// </summary>
		protected virtual void DoDefaultAction()
		{
			// if we are not enabled, then we cannot perform default actions
			if (!this.Enabled)
				return;

			MonoStatusBar statusBar = this.MonoStatusBar;

			if (statusBar == null || !statusBar.Enabled)
				return;

			switch (this.Style)
			{
				case MonoPanelStyle.Button:
					statusBar.FireEvent(MonoStatusBarEventIds.ButtonClick, new PanelEventArgs(this));
					break;

				case MonoPanelStyle.CharacterPosition:
					this.ShowCaretPositionDialog();
					break;

				case MonoPanelStyle.StateButton:
					// Toggling goes through the Checked setter, so the click event and the
					// property notice fire as they do for a direct set.
					this.Checked = !this.Checked;
					break;
			}
		}
		#endregion Not Implemented

		#region Private Methods
		private void HookControl()
		{
		}

		private void UnhookControl()
		{
		}

		private void UpdateAutoSizeInfo()
		{
		}

		#endregion //Private Methods

		#region Appearance
		private MonoAppearanceHolder appearanceHolder;

		/// <summary>
		/// Controls the appearance of the object
		/// </summary>
		public MonoAppearanceBase Appearance
		{
			// Reading Appearance creates the holder on demand and hooks its change event once, so
			// HasAppearance is the way to test for an appearance without creating one.
			get
			{
				if (this.appearanceHolder == null)
				{
					this.appearanceHolder = new MonoAppearanceHolder();
					this.appearanceHolder.SubObjectPropChanged += new SubObjectPropChangeEventHandler(this.SubObjectPropChangeHandler);
				}

				// The holder is pointed at the owner's appearance collection on every read, so it
				// follows a panel that was bound to a status bar after the holder was made.
				if (this.owningControl != null)
					this.appearanceHolder.Collection = this.owningControl.Appearances;

				return this.appearanceHolder.Appearance;
			}
			set
			{
				// avoid a recursive loop if we are already setting the 
				// appearance with the control property setter
				//
				if (this.appearanceHolder != null && this.appearanceHolder.HasAppearance && value == this.appearanceHolder.Appearance)
					return;


				if (this.appearanceHolder == null)
				{
					this.appearanceHolder = new MonoAppearanceHolder();
					this.appearanceHolder.SubObjectPropChanged += new SubObjectPropChangeEventHandler(this.SubObjectPropChangeHandler);
				}

				if (this.owningControl != null)
					this.appearanceHolder.Collection = this.owningControl.Appearances;

				this.appearanceHolder.Appearance = value;

				// since the image or text size can depend on the appearance properties
				// we need to dirty these so the next time they are accessed they will 
				// be recalculated
				//
				if (this.SizingMode == MonoPanelSizingMode.Automatic)
				{
					this.DirtyText();
					this.DirtyImage();
				}
				this.NotifyPropChange((Enum)MonoStatusBarPropertyIds.Appearance);
			}
		}

		/// <summary>
		/// Indicates whether the object's Appearance property has been set. (Read Only)
		/// </summary>
		/// <remarks>
		/// <para class="body">Frequently you don't care whether the Appearance property has
		/// been set or not. In these cases simply refer to the value of the Appearance
		/// property and it will cause the property to initialize and return a reference to
		/// the resultant AppearanceBase object.</para>
		/// </remarks>
		/// <seealso cref="Appearance"/>
		public bool HasAppearance
		{
			get { return this.appearanceHolder != null && this.appearanceHolder.HasAppearance; }
		}

		/// <summary>
		/// Resets the Appearance property to it's default state.
		/// </summary>
		/// <seealso cref="HasAppearance"/>
		/// <seealso cref="Appearance"/>
		[EditorBrowsable(EditorBrowsableState.Advanced)]
		public void ResetAppearance()
		{
			if (!this.HasAppearance)
				return;

			this.appearanceHolder.Reset();
			this.NotifyPropChange((Enum)MonoStatusBarPropertyIds.Appearance);
		}

		protected bool ShouldSerializeAppearance()
		{
			return false;
		}
		#endregion Appearance

		#region Width
		private int width = 100;

		/// <summary>
		/// Determines the panel's width within the status bar.
		/// </summary>
		/// <remarks>
		/// <para class="body">Panels are allocated a horizontal region within the status bar
		/// based upon their <see cref="Width"/> and <see cref="SizingMode"/> properties.</para>
		/// <seealso cref="WidthResolved"/>
		/// </remarks>
		public int Width
		{
			get { return this.width; }
			set
			{
				if (this.width == value)
					return;

				// The equality check runs first, so setting the current value returns even when a
				// negative value would otherwise be refused.
				if (value < 0)
					throw new ArgumentOutOfRangeException("LE_V2_Exception_13");

				this.VerifyCanBeModified();
				this.width = value;
				this.NotifyPropChange((Enum)MonoStatusBarPropertyIds.Width);
			}
		}

		/// <summary>
		/// Returns the resolved Width of the panel.
		/// </summary>
		/// <remarks>
		/// <para class="body">The resolved Width is the actual, current width of the panel measured in pixels.</para>
		/// <seealso cref="Width"/>
		/// </remarks>
		public int WidthResolved
		{
			get
			{
				// Without an owner or a drawn element, the requested width is returned instead of
				// the measured one.
				if (this.owningControl == null)
					return this.width;

				var uiPanel = this.UIElement as MonoUIElement;
				if (uiPanel == null)
					return this.width;

				// The child elements are verified first, so the returned rectangle reflects the
				// current layout.
				uiPanel.VerifyChildElements();
				return uiPanel.Rect.Width;
			}
		}
		#endregion Width

		#region AutoSizeWidth
		/// <summary>
		/// Returns the width required by the panel if it was sized to its preferred size. (Read Only)
		/// </summary>
		public int AutoSizeWidth
		{
			get
			{
				return 0;
			}
		}
		#endregion AutoSizeWidth
		#region Auto Sizing Properties

		private Size autoSizeText = Size.Empty;
		private Size autoSizeImage = Size.Empty;

		/// <summary>
		/// Returns the combined size of the image plus text
		/// to be displayed within the panel
		/// </summary>
		internal Size ImageAndTextSize
		{
			get
			{
				// this method will update the autosize info if it need to
				this.UpdateAutoSizeInfo();

				MonoAppearanceData appData = new MonoAppearanceData();
				MonoAppearancePropFlags requestedProps = MonoAppearancePropFlags.ImageHAlign | MonoAppearancePropFlags.ImageVAlign;

				this.ResolveAppearance(ref appData, ref requestedProps);

				return new Size();
			}
		}
		#endregion Auto Sizing Properties

		#region MinWidth Property
		private int minWidth = 10;

		/// <summary>
		/// When the <see cref="SizingMode"/> is set to <b>Automatic</b>, the MinWidth will the the minumim value of the panels size.
		/// </summary>
		/// <remarks><seealso cref="AutoSizeWidth"/></remarks>
		[DefaultValue(10)]
		public int MinWidth
		{
			get { return this.minWidth; }
			set
			{
				if (this.minWidth == value)
					return;

				this.VerifyCanBeModified();
				this.minWidth = value;
				this.NotifyPropChange((Enum)MonoStatusBarPropertyIds.MinWidth);
			}
		}
		#endregion //MinWidth Property

		#region ToolTipText

		private string toolTipText = string.Empty;

		/// <summary>
		/// Sets or Gets the Tooltip on a Panel
		/// </summary>
		[Localizable(true)]
		[DefaultValue("")]
		public string ToolTipText
		{
			get { return this.toolTipText; }
			set
			{
				if (value != this.toolTipText)
				{
					this.VerifyCanBeModified();

					this.toolTipText = value;
					this.NotifyPropChange((Enum)MonoStatusBarPropertyIds.ToolTipText);
				}
			}
		}
		#endregion //ToolTipText

		#region Style

		private MonoPanelStyle style = MonoPanelStyle.Text;

		/// <summary>
		/// Gets/sets the style of the panel.
		/// </summary>
		[DefaultValue(MonoPanelStyle.Text)]
		public MonoPanelStyle Style
		{
			get { return this.style; }
			set
			{
				if (this.style == value)
					return;

				if (!Enum.IsDefined(typeof(MonoPanelStyle), value))
					throw new InvalidEnumArgumentException("value", (int)value, typeof(MonoPanelStyle));

				this.VerifyCanBeModified();

				// The control is unparented under the old style and parented again under the new
				// one, because both steps do nothing unless the current style is ControlContainer;
				// that order moves the control in or out as the style changes.
				this.UnhookControl();

				this.UnparentCustomControl();

				this.style = value;

				this.HookControl();

				this.ParentCustomControl();

				// Clearing the display text to null makes the next display value count as a
				// change, so the panel is invalidated for the new style.
				this.UpdateDisplayText(null);
				this.DirtyText();
				this.DirtyImage();

				this.NotifyPropChange((Enum)MonoStatusBarPropertyIds.Style);
			}
		}
		#endregion //Style

		#region BorderStyle

		private MonoUIElementBorderStyle borderStyle;

		/// <summary>
		/// <para class="body">Determines what, if any, border the element will have</para>
		/// <seealso cref="BorderStyleResolved"/>
		/// </summary>
		[DefaultValue(MonoUIElementBorderStyle.Default)]
		public MonoUIElementBorderStyle BorderStyle
		{
			get
			{
				return this.borderStyle;
			}

			set
			{
				if (this.borderStyle == value)
					return;

				if (!Enum.IsDefined(typeof(MonoUIElementBorderStyle), value))
					throw new InvalidEnumArgumentException("value", (int)value, typeof(MonoUIElementBorderStyle));

				this.VerifyCanBeModified();
				this.borderStyle = value;
				this.DirtyCachedPropertyValues();

				this.NotifyPropChange((Enum)MonoStatusBarPropertyIds.BorderStyle);
			}
		}

		/// <summary>
		/// Returns the resolved <see cref="MonoUIElementBorderStyle"/> of the panel. (Read Only)
		/// </summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[EditorBrowsable(EditorBrowsableState.Advanced)]
		public MonoUIElementBorderStyle BorderStyleResolved
		{
			get
			{
				return MonoUIElementBorderStyle.Default;
			}
		}
		#endregion BorderStyle

		#region Index
		/// <summary>
		/// Returns or Sets the index of this panel in the Collection.  If
		/// the panel is not in the collection, the value is -1.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[RefreshProperties(RefreshProperties.All)]
		public int Index
		{
			get
			{
				if (this.owningCollection == null)
					return -1;
				else
					return this.owningCollection.IndexOf(this);
			}
			set
			{
				// A negative index is refused before the owner check, so a detached panel given -1
				// reports the range error and not the unsupported one.
				if (value < 0)
					throw new ArgumentOutOfRangeException("LE_V2_Exception_14");

				if (this.owningCollection == null)
					throw new NotSupportedException("LE_V2_Exception_15");

				// Moving to the index the panel already holds returns early, without the modify
				// check or a notice.
				if (this.owningCollection.IndexOf(this) == value)
					return;

				this.VerifyCanBeModified();

				// Since the contents of the collection don't change as a result of this 
				// action, instead of clearing the collection, we should be replacing the item at the
				// specified index.
				//
				this.owningCollection[value] = this;
				this.NotifyPropChange((Enum)MonoStatusBarPropertyIds.Index);
			}
		}
		#endregion //Index
		#region Control
		private MonoControl control;
		/// <summary>
		/// Specifies a custom control to be displayed in a panel of type <see cref="MonoStatusPanel.Style" /> <b>ControlContainer</b>
		/// </summary>
		[DefaultValue(null)]
		[MergableProperty(false)]
		public MonoControl Control
		{
			get { return this.control; }
			set
			{
				if (this.control == value)
					return;

				// Always unhook first and then parent the new control.
				// 
				this.UnhookControl();
				this.UnparentCustomControl();

				this.VerifyCanBeModified();
				// The new control is stored before ParentCustomControl runs, since that method
				// reparents whatever the field holds at that moment.
				this.control = value;

				// Reparent the control after setting it.
				// 
				this.ParentCustomControl();

				this.HookControl();
				this.NotifyPropChange((Enum)MonoStatusBarPropertyIds.Control);
			}
		}
		#endregion Control
		#region Text
		private string text = "";
		/// <summary>
		/// Gets/sets the flat string displayed on a panel
		/// </summary>
		[Localizable(true)]
		[DefaultValue("")]
		public string Text
		{
			get { return this.text; }
			set
			{
				// A null assignment counts as equal to an empty text, because the field stores
				// null as an empty string; this keeps a null-to-empty swap from raising a change.
				if (this.text == value || (null == value && this.text == string.Empty))
					return;

				this.VerifyCanBeModified();

				// Text is never null after this point, so readers of Text and DisplayText need no
				// null check.
				this.text = value ?? string.Empty;
				this.DirtyText();

				this.NotifyPropChange((Enum)MonoStatusBarPropertyIds.Text);
				// The owner is refreshed after the notice so the repaint sees the new text; a
				// panel without an owner only records the value.
				if (this.owningControl != null)
				{
					this.owningControl.Refresh();
				}
			}
		}
		#endregion Text
		#region DisplayText

		/// <summary>
		/// Gets the Text that is displayed on a panel.
		/// </summary>
		/// <seealso cref="MonoStatusPanel.Text"/>
		/// <seealso cref="MonoStatusPanel.Style"/>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public string DisplayText
		{
			get
			{
				return this.Text;
			}
		}
		#endregion //DisplayText

		#region Enabled/Visible
		private bool enabled = true;
		/// <summary>
		/// Returns/sets whether the panel is enabled.
		/// </summary>
		[DefaultValue(true)]
		public bool Enabled
		{
			get { return this.enabled; }
			set
			{
				if (this.enabled == value)
					return;

				this.VerifyCanBeModified();
				this.enabled = value;

				this.NotifyPropChange((Enum)MonoStatusBarPropertyIds.Enabled);
			}
		}

		private bool visible = true;
		/// <summary>
		/// Returns/sets whether the panel is visible.
		/// </summary>
		[DefaultValue(true)]
		public bool Visible
		{
			get { return this.visible; }
			set
			{
				if (this.visible == value)
					return;

				this.VerifyCanBeModified();
				this.visible = value;

				this.NotifyPropChange((Enum)MonoStatusBarPropertyIds.Visible);
			}
		}

		#endregion Enabled/Visible
		#region SizingMode
		private MonoPanelSizingMode sizingMode;
		/// <summary>
		/// Indicates the sizing mode of this panel instance.
		/// </summary>
		[DefaultValue(MonoPanelSizingMode.Fixed)]
		public MonoPanelSizingMode SizingMode
		{
			get { return this.sizingMode; }
			set
			{
				if (this.sizingMode == value)
					return;

				if (!Enum.IsDefined(typeof(MonoPanelSizingMode), value))
					throw new InvalidEnumArgumentException("value", (int)value, typeof(MonoPanelSizingMode));

				this.VerifyCanBeModified();
				// If style is marquee then the automatic sizing needs to be turned back on.
				// 
				if (this.Style == MonoPanelStyle.Marquee)
					this.DirtyText();

				this.sizingMode = value;
				this.NotifyPropChange((Enum)MonoStatusBarPropertyIds.SizingMode);
			}
		}
		#endregion //SizingMode

		#region CharacterPosition

		/// <summary>
		/// Specifies the format used to display the character position in a panel.
		/// </summary>
		[Localizable(true)]
		public string CharacterPositionFormat
		{
			get
			{
				// The getter never returns null; a stored null reads back as an empty string.
				return this.characterPositionFormat ?? string.Empty;
			}
			set
			{
				if (this.characterPositionFormat == value)
					return;

				this.VerifyCanBeModified();

				this.characterPositionFormat = value;

				// We need to regenerate the text
				// 
				if (this.style == MonoPanelStyle.CharacterPosition)
					this.DirtyText();

				this.NotifyPropChange((Enum)MonoStatusBarPropertyIds.CharacterPositionFormat);
			}
		}

		/// <summary>
		/// Returns true if CharacterPositionFormat has been set and should be Serialized.
		/// </summary>
		/// <returns></returns>
		protected bool ShouldSerializeCharacterPositionFormat()
		{
			// The format is serialized whenever it differs from the default constant, including
			// when it has been set to null or empty.
			return this.characterPositionFormat != MonoStatusPanel.CharacterPositionFormatDefault;
		}

		/// <summary>
		/// Resets CharacterPositionFormat to its default value.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Advanced)]
		public void ResetCharacterPositionFormat()
		{
			this.CharacterPositionFormat = MonoStatusPanel.CharacterPositionFormatDefault;
		}

		/// <summary>
		/// Specifies the format used to display the cursor position in a panel.
		/// </summary>
		[Localizable(true)]
		[DefaultValue("[X],[Y]")]
		public string CursorPositionFormat
		{
			get
			{
				return this.cursorPositionFormat ?? string.Empty;
			}
			set
			{
				if (this.cursorPositionFormat == value)
					return;

				this.VerifyCanBeModified();

				this.cursorPositionFormat = value;

				// Regenerate the text if it's a cursor position panel.
				// 
				if (this.Style == MonoPanelStyle.CursorPosition)
					this.DirtyText();

				this.NotifyPropChange((Enum)MonoStatusBarPropertyIds.CursorPositionFormat);
			}
		}

		private string characterPositionFormat = MonoStatusPanel.CharacterPositionFormatDefault;

		#endregion //CharacterPosition

		#region DateTime
		private string dateTimeFormat = string.Empty;

		/// <summary>
		/// Defines the format string used to display the date or time in a panel.
		/// </summary>
		[Localizable(true)]
		[DefaultValue("")]
		public string DateTimeFormat
		{
			get
			{
				return this.dateTimeFormat ?? string.Empty;
			}
			set
			{
				if (this.dateTimeFormat == value)
					return;

				this.VerifyCanBeModified();

				this.dateTimeFormat = value;

				// Cached text is cleared only for Date and Time panels, the styles this format
				// applies to.
				if (this.Style == MonoPanelStyle.Date || this.Style == MonoPanelStyle.Time)
					this.DirtyText();

				this.NotifyPropChange((Enum)MonoStatusBarPropertyIds.DateTimeFormat);
			}
		}
		#endregion //DateTime

		#region Padding
		public Size Padding
		{
			get
			{
				return this.padding;
			}
			set
			{
				if (this.padding == value)
					return;

				// Either dimension below zero is refused; Size.Empty, which is 0 by 0, is the
				// default and is not serialized.
				if (value.Width < 0 || value.Height < 0)
					throw new ArgumentException("LE_V2_Exception_16");

				this.VerifyCanBeModified();

				this.padding = value;

				this.NotifyPropChange((Enum)MonoStatusBarPropertyIds.Padding);
			}
		}

		/// <summary>
		/// Returns true if Padding has been set and should be Serialized.
		/// </summary>
		/// <returns></returns>
		protected bool ShouldSerializePadding()
		{
			// Padding is serialized only when it differs from 0 by 0, matching ResetPadding.
			return this.padding != Size.Empty;
		}

		/// <summary>
		/// Resets Padding to its default value.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Advanced)]
		public void ResetPadding()
		{
			this.Padding = Size.Empty;
		}

		#endregion //Padding

		#region Checked
		private bool stateChecked;

		/// <summary>
		/// Indicates whether the panel is <b>Checked</b>, when Style is set to <b>StateButton</b>
		/// </summary>
		/// <remarks>
		/// <p class="body">The Style property must also be set to <b>StateButton</b> to use this property</p>
		/// </remarks>
		[DefaultValue(false)]
		public bool Checked
		{
			get { return this.stateChecked; }
			set
			{
				if (this.stateChecked == value)
					return;

				// Call verify can be modified here instead of at the bottom because otherwise
				// the event will get fired even if this.CanBeModified is false.
				// 
				this.VerifyCanBeModified();

				this.stateChecked = value;

				// With no owning status bar the state still flips and the property notice is still
				// sent; only the ButtonClick event is skipped.
				if (this.MonoStatusBar != null)
					this.MonoStatusBar.FireEvent(MonoStatusBarEventIds.ButtonClick, new PanelEventArgs(this));

				this.NotifyPropChange((Enum)MonoStatusBarPropertyIds.Checked);
			}
		}
		#endregion Checked
		#region MarqueeInfo
		/// <summary>
		/// This property is no longer used.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public object MarqueeInfo
		{
			get
			{
				return null;
			}
		}
		#endregion MarqueeInfo
		#region WrapText
		private MonoDefaultableBoolean wrapText;

		/// <summary>
		/// <para class="body">Determines how text longer than the width and height of the panel will be displayed</para>
		/// <para class="body">The default is Default.</para>
		/// </summary>
		[DefaultValue(MonoDefaultableBoolean.Default)]
		public MonoDefaultableBoolean WrapText
		{
			get { return this.wrapText; }
			set
			{
				if (this.wrapText == value)
					return;

				if (!Enum.IsDefined(typeof(MonoDefaultableBoolean), value))
					throw new InvalidEnumArgumentException("value", (int)value, typeof(MonoDefaultableBoolean));

				this.VerifyCanBeModified();
				this.wrapText = value;
				this.NotifyPropChange((Enum)MonoStatusBarPropertyIds.WrapText);
			}
		}
		#endregion WrapText
		#region FormatInfo

		private IFormatProvider formatInfo;
		/// <summary>
		/// Gets or sets the culture information that will be used to format values.
		/// </summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public IFormatProvider FormatInfo
		{
			get { return this.formatInfo; }
			set
			{
				if (this.formatInfo == value)
					return;

				this.VerifyCanBeModified();
				this.formatInfo = value;

				// The cached text size is cleared for every style, since numbers and dates are
				// formatted with this provider.
				this.DirtyText();

				this.NotifyPropChange((Enum)MonoStatusBarPropertyIds.FormatInfo);
			}
		}
		#endregion //FormatInfo

		#region AccessibilityObject
		/// <summary>
		/// Returns the AccessibilitObject associated with this panel.
		/// </summary>
		[Browsable(false)]
		[EditorBrowsable(EditorBrowsableState.Advanced)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public object AccessibilityObject
		{
			get
			{
				// The accessibility object is created once and cached; while there is no owner the
				// factory returns null, so a later read tries again.
				return this.accessibleObject ?? (this.accessibleObject = this.CreateAccessibilityInstance());
			}
		}
		#endregion //AccessibilityObject

		#region AccessibleDescription

		private string accessibleDescription;
		/// <summary>
		/// Gets or sets the accessible description information.
		/// </summary>
		[DefaultValue(null)]
		[Localizable(true)]
		public string AccessibleDescription
		{
			get { return this.accessibleDescription; }
			set
			{
				if (value == this.accessibleDescription)
					return;

				this.VerifyCanBeModified();
				// No property notice is raised for this change.
				this.accessibleDescription = value;
			}
		}
		#endregion //AccessibleDescription

		#region AccessibleName

		private string accessibleName;
		/// <summary>
		/// Gets or sets the accessible name information.
		/// </summary>
		[DefaultValue(null)]
		[Localizable(true)]
		public string AccessibleName
		{
			get { return this.accessibleName; }
			set
			{
				// Unlike AccessibleDescription, this setter skips the modify check, so it can
				// change inherited panels at design time.
				if (value == this.accessibleName)
					return;

				this.accessibleName = value;
			}
		}
		#endregion //AccessibleName

		#region DefaultAction

		/// <summary>
		/// Gets the default action description of the object.
		/// </summary>
		protected virtual string DefaultAction
		{
			get
			{
				// Styles other than these three have no default action and return null.
				switch (this.Style)
				{
					case MonoPanelStyle.Button:
						return "AccessibleActionPush";

					case MonoPanelStyle.CharacterPosition:
						return "AccessibleActionShowCaretPosDialog";

					case MonoPanelStyle.StateButton:
						return this.Checked ? "AccessibleActionUncheck" : "AccessibleActionCheck";
				}

				return null;
			}
		}
		#endregion // DefaultAction

		#region UIRole

		/// <summary>
		/// UIRole - provides accessibiltiy capablities
		/// </summary> 
		public MonoUIRole UIRole
		{
			get
			{
				return null;
			}
		}
		#endregion UIRole

		#region AccessibleStatusPanelPanel Class
		/// <summary>
		/// UltraStatusPanelAccessibleObject class provides an accessiblity object that represents a panel to accessiblity aps.
		/// </summary>
		public class UltraStatusPanelAccessibleObject
		{
			/// <summary>
			/// Direct access to the panel instance
			/// </summary>
			private readonly MonoStatusPanel panel;

			/// <summary>
			/// UltraStatusPanelAccessibleObject class constructor
			/// </summary>
			public UltraStatusPanelAccessibleObject(MonoStatusPanel panel)
			{
				this.panel = panel;
			}

			/// <summary>
			/// This method returns the owner control for marshaling calls for accessiblity.
			/// </summary>
			/// <returns>The status bar that owns the panel.</returns>
			protected MonoControl GetMarshallingControl()
			{
				return this.panel.MonoStatusBar;
			}

			/// <summary>
			/// Gets the default action description of the object.
			/// </summary>
			public string DefaultAction
			{
				get { return this.panel.DefaultAction; }
			}

			/// <summary>
			/// Gets the location and size of the panel.
			/// </summary>
			public Rectangle Bounds
			{
				get
				{
					return Rectangle.Empty;
				}
			}

			/// <summary>
			/// Gets the object shortcut key or access key for an accessible object.
			/// </summary>
			public string KeyboardShortcut
			{
				get { return null; }
			}

			/// <summary>
			/// Gets the accessible name of the object.
			/// </summary>
			public string Name
			{
				get { return this.name; }
				set { this.name = value; }
			}
			private string name;

			/// <summary>
			/// Gets the parent of an accessible object.
			/// </summary>
			public object Parent
			{
				get { return null; }
			}

			/// <summary>
			/// Gets the role of this accessible object.
			/// </summary>
			public object Role
			{
				get { return null; }
			}

			/// <summary>
			/// UltraStatusPanelAccessibleObject - State property indicates if the object is visible or disabled.
			/// </summary>
			public MonoAccessibleStates State
			{
				get
				{
					MonoAccessibleStates state = MonoAccessibleStates.Default;

					return state;
				}
			}

			/// <summary>
			/// Gets and sets the current value of an accessible object, and is added to an accessible object by a developer.
			/// </summary>
			public string Value
			{
				get { return this.value; }
				set { this.value = value; }
			}
			private string value;

			/// <summary>
			/// Provides object's child count to accessibility clients.
			/// </summary>
			/// <returns>Count of child visible controls.</returns>
			public int GetChildCount()
			{
				return 0;
			}

			/// <summary>
			/// Provides the specified accessible child of the parent.
			/// </summary>
			/// <param name="index">Index of child requested.</param>
			/// <returns>Returns the selected child or null.</returns>
			public object GetChild(int index)
			{
				return null;
			}

			/// <summary>
			/// Hit tests into the child control and returns the desired element.
			/// </summary>
			/// <param name="x">X coordinate in screen space.</param>
			/// <param name="y">Y coordinate in screen space.</param>
			/// <returns>The child hit, or null.</returns>
			public object HitTest(int x, int y)
			{
				return null;
			}

			/// <summary>
			/// Navigate from one panel to another.
			/// </summary>
			/// <param name="navdir">Direction to navigate</param>
			/// <returns>The target object, or null.</returns>
			public object Navigate(MonoAccessibleNavigation navdir)
			{

				return null;
			}

			/// <summary>
			/// Performs the Default Action associated with this accessible object.
			/// </summary>
			public void DoDefaultAction()
			{
				this.panel.DoDefaultAction();
			}
		}
		#endregion AccessibleStatusPanelPanel Class


		/// <summary>
		/// Panel specific type converter.
		/// </summary>
		public sealed class UltraStatusPanelTypeConverter : TypeConverter
		{
			/// <summary>
			/// Enables serialization of the Panel object.
			/// </summary>
			/// <param name="context"></param>
			/// <param name="destinationType"></param>
			/// <returns></returns>
			public override bool CanConvertTo(ITypeDescriptorContext context, Type destinationType)
			{
				return (destinationType == typeof(InstanceDescriptor)) || base.CanConvertTo(context, destinationType);
			}

			/// <summary>
			/// Enables serialization of the Panel object.
			/// </summary>
			/// <param name="context"></param>
			/// <param name="culture"></param>
			/// <param name="value"></param>
			/// <param name="destinationType"></param>
			/// <returns></returns>
			public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
			{
				if (destinationType == null)
					throw new ArgumentNullException("LE_V2_Exception_10");

				// Any other value or destination type falls through to the base converter, which
				// decides whether the conversion is supported.
				if ((destinationType == typeof(InstanceDescriptor)) && (value is MonoStatusPanel))
				{
					// The descriptor points at the public parameterless constructor, so designer
					// code recreates the panel empty and restores its state through the serialized
					// property setters.
					ConstructorInfo ctor = typeof(MonoStatusPanel).GetConstructor(new Type[] { });
					if (ctor != null)
						return new System.ComponentModel.Design.Serialization.InstanceDescriptor(ctor, new object[] { }, false);
				}

				return base.ConvertTo(context, culture, value, destinationType);
			}
		}

		protected bool ShouldSerializeProgressBarInfo()
		{
			return false;
		}

		/// <summary>
		/// Resets ProgressBarInfo to its default value.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Advanced)]
		public void ResetProgressBarInfo()
		{
		}

		protected bool ShouldSerializeKeyStateInfo()
		{
			return false;
		}

		/// <summary>
		/// Resets KeyStateInfo to its default value.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Advanced)]
		public void ResetKeyStateInfo()
		{
		}

		protected bool ShouldSerializeMarqueeInfo()
		{
			return false;
		}

		/// <summary>
		/// Resets MarqueeInfo to its default value.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Advanced)]
		public void ResetMarqueeInfo()
		{
		}

		/// <summary>
		/// Inherited only matters through CanBeModified; setting it does not itself raise a notice
		/// or block the next edit until design mode is also on.
		/// </summary>
		internal bool Inherited
		{
			get { return this.inherited; }
			set { this.inherited = value; }
		}

		internal bool CanBeModified
		{
			get
			{
				return !this.Inherited;
			}
		}

		internal bool DesignMode
		{
			get
			{
				return this.owningControl != null && this.owningControl.IsDesignMode;
			}
		}

		/// <summary>
		/// Edits are refused only when both hold: the owner is in design mode and the panel is
		/// inherited. At run time, or without an owner, inherited panels can still be changed.
		/// </summary>
		internal void VerifyCanBeModified()
		{
			if (this.DesignMode && !this.CanBeModified)
				throw new NotSupportedException("LE_CannotModifyInheritedObject");
		}
		#region private_data variables
		private string displayText;
		private MonoStatusBar owningControl;
		private MonoStatusPanelsCollection owningCollection;
		private string cursorPositionFormat = "[X],[Y]";
		private Size padding = new Size(0, 0);
		private object accessibleObject;
		private bool inherited;
		#endregion //private_data variables
	}
}
