using System;
using System.ComponentModel;
using Gtk;
using System.Drawing;
using Allabex.Core.MonoControls.AppStyling;
using Allabex.Core.MonoControls.Shared;
using System.Runtime.CompilerServices;
using Image = System.Drawing.Image;

namespace Allabex.Core.MonoControls.MonoGtkEditors
{
	[DefaultBindingProperty("Value")
	, DefaultEvent("ValueChanged")
	, DefaultProperty("Items"), LookupBindingProperties("DataSource", "DisplayMember", "ValueMember", "Value")]
	public class MonoOptionSet : MonoControlBase, IMonoProvidesEmbeddableEditor, ISupportInitialize
	{
		#region Non-Public Members

		private const bool defaultUseMnemonics = false;

		Color transparentColor = Color.Transparent;
		bool useMnemonics = defaultUseMnemonics;
		Color backColorInternal = Color.Empty;

		private MonoValueList _internalMonoValueList;

		private MonoUIElementBorderStyle borderStyle = MonoUIElementBorderStyle.Default;

		private object mainElement;

		private static readonly object EVENT_VALUECHANGED = new object();
		private static readonly object EVENT_INITIALIZEDATAITEM = new object();

		private Shared.SubObjectPropChangeEventHandler subObjectPropChangeHandler;

		// Provide our own editors so we can provide different visual styles
		//
		private OptionSetWidget optionSetEditor;
		private Gtk.RadioButton providedEditor;

		// Reserve a hook for appearances
		//
		private MonoAppearanceHolder appearanceHolder;

		// Make GlyphStyle and GlyphInfo Hidden
		//
		private MonoGlyphStyle glyphStyle;
		private object glyphInfo = null;

		// We don't want to defer the checked index when creating the 
		// items from the designer because then the checked index 
		// filters the valuelist.
		//
		private bool inInit = false;
		private int storedCheckedIndex = -1;

		private int horizontalItemSpacing;
		private int verticalItemSpacing;
		private int textIndentation;
		private System.Drawing.Point itemOrigin;
		private int minColumnWidth;
		private int maxColumnWidth;
		private int focusedIndex = -1;
		private object dataFilter;

		#endregion // Non-Public Members

		#region Constructor

		public MonoOptionSet()
		{
			this.InitializeComponent();
		}
		#endregion Constructor

		#region internal vs. lastState...

		private void _internalMonoValueList_MonoValueListItemAdded(object sender, EventArgs e)
		{
			var mono = (MonoValueListItem)sender;
			OptionSetEditor.Items.Add(new OptionSetWidget.ValueListItem(mono.DataValue, mono.DisplayText));
		}

		private void OnBindableValueListInitializeDataItem(object sender, InitializeDataItemEventArgs e)
		{
			this.FireInitializeDataItem(e);
		}

		/// <summary>
		/// Called when the [InitializeDataItem](Allabex.Core.MonoControls.MonoGtkEditors.MonoOptionSet.html#initializedataitem) is fired.
		/// </summary>
		/// <param name="e">An [InitializeDataItemEventArgs](Allabex.Core.MonoControls.MonoGtkEditors.InitializeDataItemEventArgs.html) that contains the event data.</param>
		protected internal virtual void FireInitializeDataItem(InitializeDataItemEventArgs e)
		{
			// Handlers are held in the Events list under a private key. When none are attached,
			// the event is skipped.
			var initializeDataItemHandler = (InitializeDataItemHandler)this.Events[EVENT_INITIALIZEDATAITEM];
			if (null == initializeDataItemHandler) return;

			initializeDataItemHandler(this, e);
		}
	    #endregion // Event Methods

		#region StripMember Method

		/// <summary>
		/// Strip member.
		/// </summary>
		/// <param name="text">The text.</param>
		/// <returns>A string.</returns>
		public static string StripMember(string text)
		{
			// Because all of our properties allows NULL to clear them,
			// return empty string here instead of null to avoid NREs elsewhere.
			if (string.IsNullOrEmpty(text))
				return string.Empty;
			// The text after the last dot is returned. Example: "Customers.Orders.Total" becomes
			// "Total", and text without a dot is returned unchanged.
			string[] properties = text.Split('.');
			int lastItem = properties.Length - 1;
			return properties[lastItem];
		}

		#endregion // StripMember Method

		#region InitializeComponent
		/// <summary>
		/// Required method for designer support
		/// </summary>
		void InitializeComponent()
		{
			// 
			// MonoOptionSet
			// 
			Add(OptionSetEditor);
		}

		#endregion //InitializeComponent

		#region MonoOptionSet methods

		#region ResetValueList

		/// <summary>
		/// Resets the <see cref="ValueList"/> to its default state.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Advanced)]
		public void ResetValueList()
		{
			this.ValueList.Reset();
		}
		#endregion //ResetValueList

		#region ResetBorderStyle

		/// <summary>
		/// Resets the <see cref="BorderStyle"/> to its default state.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Advanced)]
		public void ResetBorderStyle()
		{
			this.BorderStyle = MonoUIElementBorderStyle.Default;
		}

		/// <summary>
		/// Returns true if the property should be serialized by the design time serializer.
		/// </summary>
		/// <returns>Returns true if the property has been changed from its initial value</returns>
		protected bool ShouldSerializeBorderStyle()
		{
			return this.borderStyle != MonoUIElementBorderStyle.Default;
		}

		#endregion //ResetBorderStyle

		#region OptionEditor_ValueChanged

		private void OptionEditor_ValueChanged(object sender, System.EventArgs e)
		{
			// The text is pushed through base.Text so the overridden Text setter is skipped. That
			// setter would write SelectedIndex back during a change notification.
			this.ValueList.SelectedIndex = this.OptionSetEditor.SelectedIndex;
			string userText = this.ValueList.GetText(this.ValueList.SelectedIndex);
			if (this.Text != userText)
				base.Text = userText;

			EventHandler eh = (EventHandler)this.Events[MonoOptionSet.EVENT_VALUECHANGED];
			if (eh == null)
				return;

			eh(this, e);
		}
		#endregion // OptionEditor_ValueChanged

		#region IsInputKey (protected)

		/// <summary>
		/// Determines whether the specified key is a regular input key that the base control should process or a special key that allows input navigation.
		/// </summary>
		/// <param name="keyData">The key.</param>
		/// <returns>
		/// True if the specified key is a regular input key or a special key that requires preprocessing; otherwise, false.
		/// </returns>
		protected bool IsInputKey(MonoKeys keyData)
		{
			return false;
		}
		#endregion //IsInputKey

		#region ResetUseMnemonics

		/// <summary>
		/// Resets the <see cref="UseMnemonics"/> to its default state of false.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Advanced)]
		public void ResetUseMnemonics()
		{
			this.UseMnemonics = false;
		}
		#endregion //ResetUseMnemonics

		#region ResolveItemAppearance

		/// <summary>
		/// Resolves the IntegerItem appearance data based on the merge value appearance.
		/// </summary>
		/// <param name="appearance"><see cref="MonoAppearanceData"/> structure that will be resolved. </param>
		/// <param name="requestedProps"><see cref="MonoAppearancePropFlags"/> that indicate which properties of the <see cref="MonoAppearanceData"/> structure need to be resolved. </param>
		/// <remarks>
		/// <para class="body">When a property in the <see cref="MonoAppearanceData"/> structure is resolved the corresponding bit in the <see cref="MonoAppearancePropFlags"/> is reset to indicate that the property is resolved.</para>
		/// <para class="body">This method uses a structure that is passed in to resolve the appearance settings. This helps to minimize the number of <see cref="System.Object"/>s created once and used for the resolution of multiple appearances</para>
		/// </remarks>
		public void ResolveItemAppearance(ref MonoAppearanceData appearance, ref MonoAppearancePropFlags requestedProps)
		{
			if (ValueList.HasAppearance) ValueList.Appearance.MergeData(ref appearance, ref requestedProps);

			if (HasAppearance)
			{
				// Remembers the background-image and gradient request bits so they can be put back
				// after the control-level merge. Callers then still see them as requested, even if
				// the control appearance resolved them.
				MonoAppearancePropFlags savedFlags = requestedProps & (
					MonoAppearancePropFlags.ImageBackground |
					MonoAppearancePropFlags.BackGradientStyle |
					MonoAppearancePropFlags.ImageBackgroundDisabled);

				// BorderAlpha is cleared before the control appearance merges, so this step never
				// supplies it to the items.
				requestedProps &= ~MonoAppearancePropFlags.BorderAlpha;

				this.Appearance.MergeData(ref appearance, ref requestedProps);
				// Restores the saved bits. A flag the merge cleared for one of those three
				// properties comes back as requested.
				requestedProps |= savedFlags;
			}

			// Each fallback below fills a property only when it is still requested and no earlier
			// merge set it. It then clears the bit, so the order of ValueList appearance, control
			// appearance and these defaults gives precedence to the first one.
			if ((requestedProps & MonoAppearancePropFlags.BackColor) != 0 && !appearance.HasPropertyBeenSet(MonoAppearancePropFlags.BackColor))
			{
				// this control is not supposed to be opaque and doesn't request opaque background
				// behavior
				//
				appearance.BackColor = Color.Transparent;

				requestedProps &= ~MonoAppearancePropFlags.BackColor;
			}

			if ((requestedProps & MonoAppearancePropFlags.BackColorDisabled) != 0 && !appearance.HasPropertyBeenSet(MonoAppearancePropFlags.BackColorDisabled))
			{
				appearance.BackColorDisabled = SystemColors.Control;
				requestedProps &= ~MonoAppearancePropFlags.BackColorDisabled;
			}

			if ((requestedProps & MonoAppearancePropFlags.ForeColor) != 0 && !appearance.HasPropertyBeenSet(MonoAppearancePropFlags.ForeColor))
			{
				appearance.ForeColor = SystemColors.ControlText;
				requestedProps &= ~MonoAppearancePropFlags.ForeColor;
			}

			if ((requestedProps & MonoAppearancePropFlags.ForeColorDisabled) != 0 && !appearance.HasPropertyBeenSet(MonoAppearancePropFlags.ForeColorDisabled))
			{
				appearance.ForeColorDisabled = SystemColors.ControlDark;
				requestedProps &= ~MonoAppearancePropFlags.ForeColorDisabled;
			}

			if ((requestedProps & MonoAppearancePropFlags.BorderColor) != 0 && !appearance.HasPropertyBeenSet(MonoAppearancePropFlags.BorderColor))
			{
				appearance.BorderColor = SystemColors.WindowText;
				requestedProps &= ~MonoAppearancePropFlags.BorderColor;
			}

			if ((requestedProps & MonoAppearancePropFlags.TextHAlign) != 0 && !appearance.HasPropertyBeenSet(MonoAppearancePropFlags.TextHAlign))
			{
				appearance.TextHAlign = MonoHAlign.Left;
				requestedProps &= ~MonoAppearancePropFlags.TextHAlign;
			}

			if ((requestedProps & MonoAppearancePropFlags.TextVAlign) != 0 && !appearance.HasPropertyBeenSet(MonoAppearancePropFlags.TextVAlign))
			{
				appearance.TextVAlign = MonoVAlign.Middle;
				requestedProps &= ~MonoAppearancePropFlags.TextVAlign;
			}

			if ((requestedProps & MonoAppearancePropFlags.ImageHAlign) != 0 && !appearance.HasPropertyBeenSet(MonoAppearancePropFlags.ImageHAlign))
			{
				appearance.ImageHAlign = Allabex.Core.MonoControls.MonoHAlign.Left;
				requestedProps &= ~MonoAppearancePropFlags.ImageHAlign;
			}

			if ((requestedProps & MonoAppearancePropFlags.ImageVAlign) != 0 && !appearance.HasPropertyBeenSet(MonoAppearancePropFlags.ImageVAlign))
			{
				appearance.ImageVAlign = Allabex.Core.MonoControls.MonoVAlign.Middle;
				requestedProps &= ~MonoAppearancePropFlags.ImageVAlign;
			}
		}
		#endregion //ResolveItemAppearance

		#region ResolveAppearance

		/// <summary>
		/// Resolves the appearance of the control.
		/// </summary>
		/// <param name="appearance"></param>
		/// <param name="requestedProps"></param>
		public void ResolveAppearance(ref MonoAppearanceData appearance, ref MonoAppearancePropFlags requestedProps)
		{
		}
		#endregion //ResolveAppearance

		#region ShouldSerializeAppearance
		/// <summary>
		/// Returns a flag indicating if the appearance object has been allocated and hooked up.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Advanced)]
		public bool ShouldSerializeAppearance()
		{
			return false;
		}
		#endregion //ShouldSerializeAppearance

		#region ResetAppearance
		/// <summary>
		/// Resets the <see cref="Appearance"/> to its default state by clearing its properties
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Advanced)]
		public void ResetAppearance()
		{
			if (!HasAppearance)
				return;

			appearanceHolder.Reset();
			NotifyPropChange(MonoColorPickerEditorPropertyIds.Appearance);

			Invalidate();
		}

		#endregion //ResetAppearance

		#region ShouldSerializeItemAppearance

		/// <summary>
		/// Returns a value indicating if any of the properties in the <see cref="ItemAppearance"/> property is allocated and "modified".
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Advanced)]
		public bool ShouldSerializeItemAppearance()
		{
			return ValueList.HasAppearance && ValueList.Appearance.ShouldSerialize();
		}
		#endregion //ShouldSerializeItemAppearance

		#region ResetItemAppearance

		/// <summary>
		/// Resets the <see cref="ItemAppearance"/> to its default state by clearing its properties.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Advanced)]
		public void ResetItemAppearance()
		{
			if (!ValueList.HasAppearance)
				return;

			ValueList.ResetAppearance();
			this.NotifyPropChange(MonoPropertyID.ItemAppearance);

			Invalidate();
		}
		#endregion //ResetItemAppearance

		#region GetItemText

		/// <summary>
		/// Returns the item text as it would be displayed in the control.
		/// </summary>
		/// <param name="item">The data item for which the text wants to be retrieved</param>
		/// <returns>A string</returns>
		public string GetItemText(object item)
		{
			return this.ValueList.GetItemText(item);
		}
		#endregion //GetItemText

		#region VerifyCheckedIndex

		private void VerifyCheckedIndex()
		{
			// The current user index has no relation 
			// to the ValueList.
			//
			if (this.ValueList.SelectedIndex >= this.ValueList.ValueListItems.Count)
			{
				this.ValueList.SelectedIndex = -1;
			}
		}
		#endregion //VerifyCheckedIndex

		#region ResyncValueListContents

		private void ResyncValueListContents()
		{
			if (_internalMonoValueList == null)
				return;

			// We need to maintain the selected item
			//
			MonoValueListItem selItem = this.ValueList.SelectedItem as MonoValueListItem;

			_internalMonoValueList.ReSyncContents();

			// Restore the selected item.
			for (int i = 0; i < this.ValueList.ValueListItems.Count; i++)
				if (this.ValueList.ValueListItems[i].Equals(selItem))
				{
					this.ValueList.SelectedIndex = i;
					break;
				}
		}
		#endregion // ResyncValueListContents

		#region VerifyEditorIsInEditMode

		private void VerifyEditorIsInEditMode()
		{
			if (this.UIElement == null)
				return;

			this.UIElement.VerifyChildElements(true);
		}
		#endregion //VerifyEditorIsInEditMode

		#region OnAppStyleChanged
		internal void OnAppStyleChanged()
		{
			this.SyncBackColor();
		}
	    #endregion // OnAppStyleChanged

		#region SyncBackColor

		private void SyncBackColor()
		{
		}
		#endregion //SyncBackColor

		#region ValueList_ListChanged

		private void ValueList_ListChanged(object sender, ValueListChangedEventArgs e)
		{
			// Ignores list changes until the element exists and a list is attached.
			if (this.mainElement == null || _internalMonoValueList == null)
				return;

			this.ResyncValueListContents();
		}
		#endregion //ValueList_ListChanged

		#region ShouldSerializeImageTransparentColor
		/// <summary>
		/// Returns true if property has been set.
		/// </summary>
		protected bool ShouldSerializeImageTransparentColor()
		{
			return this.transparentColor != Color.Transparent;
		}
		#endregion //ShouldSerializeImageTransparentColor

		#region ResetImageTransparentColor
		/// <summary>
		/// Resets the <see cref="ImageTransparentColor"/> to its default state of <see cref="System.Drawing.Color.Transparent"/>.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Advanced)]
		public void ResetImageTransparentColor()
		{
			this.ImageTransparentColor = Color.Transparent;
		}
		#endregion //ResetImageTransparentColor

		#region ShouldSerializeItemSpacingHorizontal
		/// <summary>
		/// Returns true if property has been set.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Advanced)]
		public bool ShouldSerializeItemSpacingHorizontal()
		{
			return false;
		}
		#endregion //ShouldSerializeItemSpacingHorizontal

		#region ResetItemSpacingHorizontal
		/// <summary>
		/// Resets the <see cref="ItemSpacingHorizontal"/> to its default state of 0.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Advanced)]
		public void ResetItemSpacingHorizontal()
		{
			ItemSpacingHorizontal = 0;
		}
		#endregion //ResetItemSpacingHorizontal

		#region ShouldSerializeItemSpacingVertical
		/// <summary>
		/// Returns true if property has been set.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Advanced)]
		public bool ShouldSerializeItemSpacingVertical()
		{
			return false;
		}
		#endregion //ShouldSerializeItemSpacingVertical

		#region ResetItemSpacingVertical
		/// <summary>
		/// Resets the <see cref="ItemSpacingVertical"/> to its default state of 0.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Advanced)]
		public void ResetItemSpacingVertical()
		{
			ItemSpacingVertical = 0;
		}
		#endregion //ResetItemSpacingVertical

		#region ShouldSerializeItemOrigin
		/// <summary>
		/// Returns true if property has been set.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Advanced)]
		public bool ShouldSerializeItemOrigin()
		{
			return false;
		}
		#endregion //ShouldSerializeItemOrigin

		#region ResetItemOrigin
		/// <summary>
		/// Resets the <see cref="ItemOrigin"/> to its default state of <see cref="System.Drawing.Point.Empty"/>
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Advanced)]
		public void ResetItemOrigin()
		{
			ItemOrigin = Point.Empty;
		}
		#endregion //ResetItemOrigin

		#region ShouldSerializeTextIndentation
		/// <summary>
		/// Returns true if property has been set.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Advanced)]
		public bool ShouldSerializeTextIndentation()
		{
			return false;
		}
		#endregion //ShouldSerializeTextIndentation

		#region ResetTextIndentation

		/// <summary>
		/// Resets the <see cref="TextIndentation"/> to its default state of 0.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Advanced)]
		public void ResetTextIndentation()
		{
			TextIndentation = 0;
		}

		#endregion //ResetTextIndentation

		#region ShouldSerializeCheckedIndex
		/// <summary>
		/// Returns true if property has been set.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Advanced)]
		public bool ShouldSerializeCheckedIndex()
		{
			// -1 means nothing is checked, which is the default and is not serialized.
			return this.CheckedIndex != -1;
		}
		#endregion //ShouldSerializeCheckedIndex

		#region ResetCheckedIndex

		/// <summary>
		/// Resets the <see cref="CheckedIndex"/> to its default state of -1.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Advanced)]
		public void ResetCheckedIndex()
		{
			this.CheckedIndex = -1;
		}
		#endregion //ResetCheckedIndex

		#region BeginInit

		public void BeginInit()
		{
			this.inInit = true;
		}
	    #endregion // BeginInit

		#region EndInit

		public void EndInit()
		{
			this.inInit = false;

			// Reassign the value since it may have been deferred.
			if (this.storedCheckedIndex != -1)
				this.CheckedIndex = this.storedCheckedIndex;
		}
		#endregion //EndInit

		#region DataBind

		/// <summary>
		/// Causes a BindableMonoValueList checkedList to synchronize its contents to the associated data source, regardless of dirty status.
		/// </summary>
		public void DataBind()
		{
			// Throws when no data source is set, since there is nothing to refresh from.
			if (!this.ShouldSerializeDataSource())
				throw new InvalidOperationException("LE_UltraOptionSet_M_DataBind_NotBound");

			this.BindableValueList.RefreshDataItems();

			if (this.UIElement != null)
				this.UIElement.VerifyChildElements(true);
		}
		#endregion //DataBind

		#region ShouldSerializeDataSource
		/// <summary>
		/// Returns true if property has been set.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Advanced)]
		public bool ShouldSerializeDataSource()
		{
			if (HasBindableValueList)
			{
				return this.DataSource != null;
			}
			return false;
		}
		#endregion //ShouldSerializeDataSource

		#region ResetDataSource
		/// <summary>
		/// Resets the <see cref="DataSource"/> to its default state of null.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Advanced)]
		public void ResetDataSource()
		{
			if (!HasBindableValueList)
				return;

			this.DataSource = null;
		}
		#endregion //ResetDataSource

		#region ShouldSerializeDataMember
		/// <summary>
		/// Returns true if property has been set.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Advanced)]
		public bool ShouldSerializeDataMember()
		{
			// A null or empty member counts as unset and is not serialized.
			if (HasBindableValueList && this.DataMember != null && this.DataMember.Length > 0)
			{
				return true;
			}
			return false;
		}
		#endregion //ShouldSerializeDataMember

		#region ResetDataMember
		/// <summary>
		/// Resets the <see cref="DataMember"/> to its default state of null.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Advanced)]
		public void ResetDataMember()
		{
			if (!HasBindableValueList)
				return;

			this.DataMember = null;
		}
		#endregion //ResetDataMember

		#region SetDataBinding

		/// <summary>
		/// Sets the binding <see cref="DataSource"/> and <see cref="DataMember"/> properties.
		/// </summary>
		/// <param name="dataSource">Data source of the data binding.</param>
		/// <param name="dataMember">Data member of the data binding; usually a relation of the form "ChildRelationName.ColumnName.</param>
		public void SetDataBinding(object dataSource, string dataMember)
		{
			this.DataSource = dataSource;
			this.DataMember = dataMember;
		}
		#endregion //SetDataBinding

		#region VerifyValueListIsBindable

		private void VerifyValueListIsBindable()
		{
			if (!this.HasBindableValueList)
			{
				// An assigned value list is never bindable, so clear it
				// to fall back to the bindable one.
				//
				this.ValueList = null;
			}
		}
		#endregion //VerifyValueListIsBindable

		#region ShouldSerializeGlyphStyle
		/// <summary>
		/// Returns a flag indicating if the given property should be serialized.
		/// </summary>
		protected bool ShouldSerializeGlyphStyle()
		{
			return this.glyphStyle != MonoGlyphStyle.Default;
		}
		#endregion //ShouldSerializeGlyphStyle

		#region ResetGlyphStyle
		/// <summary>
		/// Resets the property.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Advanced)]
		public void ResetGlyphStyle()
		{
			this.GlyphStyle = MonoGlyphStyle.Default;
		}
		#endregion //ResetGlyphStyle

		#region ShouldSerializeGlyphInfo
		/// <summary>
		/// Returns a flag indicating if the given property should be serialized.
		/// </summary>
		protected bool ShouldSerializeGlyphInfo()
		{
			return this.glyphInfo != null;
		}
		#endregion //ShouldSerializeGlyphInfo

		#region ResetGlyphInfo
		/// <summary>
		/// Resets the property.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Advanced)]
		public void ResetGlyphInfo()
		{
			this.GlyphInfo = null;
		}
		#endregion //ResetGlyphInfo

		#endregion MonoOptionSet methods

		#region Control overrides/events

		#region OnGotFocus
		/// <summary>
		/// Called when the control receives the focus.
		/// </summary>
		/// <param name="e">An <see cref="System.EventArgs"/> containing the event data.</param>
		protected override void OnGotFocus(System.EventArgs e)
		{
			OptionSetEditor.HasFocus = true;
			base.OnGotFocus(e);
		}
		#endregion // OnGotFocus

		#region Dispose
		/// <summary>
		/// Disposes of the resources used by the control.
		/// </summary>
		/// <param name="disposing">Indicates whether to release de- and pre-managed resources or just de-managed resources.</param>
		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				if (optionSetEditor != null)
				{
					// The handler is removed before Dispose, so the widget cannot call back into a
					// control that is being torn down.
					OptionSetEditor.StateChanged -= new StateChangedHandler(OptionEditor_ValueChanged);
					optionSetEditor.Dispose();
					optionSetEditor = null;
				}

				if (providedEditor != null)
				{
					providedEditor.Dispose();
					providedEditor = null;
				}
				if (mainElement != null)
					mainElement = null;

				// The value list is disposed last. The editor it was activated on is already
				// released above.
				if (_internalMonoValueList != null)
				{
					_internalMonoValueList.Dispose();
					_internalMonoValueList = null;
				}
			}

			base.Dispose(disposing);
		}
		#endregion // Dispose

		#region OnCreateControl

		/// <summary>
		/// Overridden. Called when the control is created. Overridden to create the underlying text box control.
		/// </summary>
		protected override void OnCreateControl()
		{
			base.OnCreateControl();

			if (this.Items.Count > 0
				&& this.FocusedIndex == -1)
			{
				this.FocusedIndex = 0;
			}

			this.SyncBackColor();
		}
		#endregion

		#region ProcessMnemonic (protected)

		/// <summary>
		/// Selects the next control with the matching mnemonic
		/// </summary>
		protected bool ProcessMnemonic(char ch)
		{
			if (this.UseMnemonics)
			{
				// The control must be able to take focus before a mnemonic can check an item. The
				// first item whose text matches wins, and both check and focus move to it.
				if (!this.Focus())
					return false;

				for (int i = 0; i < this.ValueList.ValueListItems.Count; i++)
				{	
					string itemText = this.ValueList.ValueListItems[i].DisplayText;
					
					if (MonoControl.IsMnemonic(ch, itemText))
					{
						this.CheckedIndex = i;
						this.FocusedIndex = i;
						return true;
					}
				}
			}
			return false;
		}
		#endregion //ProcessMnemonic (protected)

		#region IsInputChar (protected)

		/// <summary>
		/// Determines whether the specified character is an input character that the option set should process.
		/// </summary>
		/// <param name="charCode">The character.</param>
		/// <returns>
		/// True if the specified character is a normal input character that the option set should process; otherwise, false.
		/// </returns>
		protected bool IsInputChar(char charCode)
		{
			return false;
		}
		#endregion //IsInputChar

		#region CreateAccessibilityInstance (protected)
		/// <summary>
		/// Allow control to specify AccessibleObject implementation.
		/// </summary>
		protected object CreateAccessibilityInstance()
		{
			return new MonoOptionSetControlAccessibleObject(this);
		}
		#endregion //CreateAccessibilityInstance

		#region OnLeave (protected)

		/// <summary>
		/// Called when the control is no longer the active control.
		/// </summary>
		/// <param name="e">A <see cref="System.EventArgs"/> containing the event data.</param>
		protected override void OnLeave(System.EventArgs e)
		{
			base.OnLeave(e);
		}
		#endregion //OnLeave

		#region CreateComponentRole
		protected override MonoComponentRole CreateComponentRole()
		{
			return null;
		}
		#endregion //CreateComponentRole

		#endregion // Control overrides/events

		#region Properties

		#region Private/Internal Properties

		#region Checked

		/// <summary>
		/// Returns or sets the <see cref="Checked"/> boolean value.
		/// </summary>
		public bool Checked
		{
			// Treats the group as a single toggle: true means the first item is checked, false
			// means none.
			get { return this.CheckedIndex == 0; }
			set
			{
				if (value)
					this.CheckedIndex = 0;
				else
					this.CheckedIndex = -1;
			}
		}
		#endregion //Checked

        #region UIElement

        /// <summary>
        /// Gets the <b>OptionSetUIElement</b> if the control.
        /// </summary>
        /// <remarks>
        /// <p class="body">When an option set is added to a window, it builds a Gtk Widget hierarchy which determines its display. This hierarchy is 
        /// maintained by an associated UIElement object, and can be traversed using the <b>Parent</b> and <b>ChildElements</b> properties.</p>
        /// </remarks>
        /// <exclude></exclude>
        protected override object ControlUIElement
        {
            // Created lazily and cached, with the control itself acting as its element.
            get { return mainElement ?? (mainElement = this); }
        }
        #endregion // UIElement

		#region BackColor

		/// <summary>
		/// Indicates the control's background color.
		/// </summary>
		public override Color BackColor
		{
			get
			{
				return base.BackColor;
			}
			set
			{
				// The color is also recorded in BackColorInternal, which serializes it and resyncs
				// the background only when it differs.
				base.BackColor = value;
				this.BackColorInternal = value;
			}
		}
		#endregion // BackColor

		#region OptionSetEditor

		internal OptionSetWidget OptionSetEditor
		{
			get
			{
				// Created lazily and hooked exactly once here. Dispose unhooks this same handler
				// before disposing the widget.
				if (optionSetEditor == null)
				{
					optionSetEditor = new OptionSetWidget();

					OptionSetEditor.StateChanged += new StateChangedHandler(OptionEditor_ValueChanged);
				}
				return optionSetEditor;
			}
		}
		#endregion // RadioButtonEditor

		#region BorderStyleResolved
		internal MonoUIElementBorderStyle BorderStyleResolved
		{
			get
			{
				return MonoUIElementBorderStyle.Default;
			}
		}
		#endregion //BorderStyleResolved

		#region ImageTransparentColorResolved
		internal Color ImageTransparentColorResolved
		{
			get
			{
				return new Color();
			}
		}
		#endregion //ImageTransparentColorResolved

		#region ImageTransparentColor

		/// <summary>
		/// Gets/sets the transparent color for the image.
		/// </summary>
		public Color ImageTransparentColor
		{
			get { return this.transparentColor; }
			set
			{
				if (value != this.transparentColor)
				{
					this.transparentColor = value;
					this.NotifyPropChange(MonoPropertyID.ImageTransparentColor);
				}
			}
		}
		#endregion //ImageTransparentColor

		#region Value

		/// <summary>
		/// Returns or sets the <see cref="Value"/> property.
		/// </summary>
		[Bindable(true), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), Browsable(false)]
		public object Value
		{
			get
			{
				if (this.CheckedItem != null)
					return this.CheckedItem.DataValue;

				return null;
			}
			set
			{
				// Equals handles null on either side, so setting null when nothing is checked
				// returns here without raising a notification.
				if (Equals(this.Value, value))
					return;

				this.VerifyEditorIsInEditMode();

				int checkedIndex = -1;
				// The index starts at -1, and that value is kept if the call doesn't change it. An
				// unmatched value therefore unchecks every item.
				this.ValueList.GetText(value, ref checkedIndex);

				this.CheckedIndex = checkedIndex;

				this.NotifyPropChange(MonoPropertyID.Value);
			}
		}
		#endregion //Value

		#region CheckedItem

		/// <summary>
		/// Returns or sets the item that is checked.
		/// </summary>
		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public MonoValueListItem CheckedItem
		{
			get
			{
				// Clears a selected index that points past the end of the list, for example after
				// items were removed. Indexing ValueListItems with it would otherwise throw.
				this.VerifyCheckedIndex();

				if (this.ValueList.SelectedIndex != -1)
					return this.ValueList.ValueListItems[this.ValueList.SelectedIndex];

				return null;
			}
			set
			{
				if (this.CheckedItem == value)
					return;

				this.VerifyEditorIsInEditMode();

				if (value == null
					 &&
					 this.CheckedIndex != -1)
				{
					this.ValueList.SelectedIndex = -1;
				}
				else
				{
					for (int i = 0; i < this.ValueList.ValueListItems.Count; i++)
					{
						if (this.ValueList.ValueListItems[i].Equals(value))
						{
							this.ValueList.SelectedIndex = i;
							break;
						}
					}
				}

				if (this.FocusedIndex == -1 && this.CheckedIndex > -1)
					this.FocusedIndex = this.CheckedIndex;

				this.NotifyPropChange(MonoPropertyID.CheckedItem);
			}
		}
		#endregion //CheckedItem

		#region CheckedIndex

		/// <summary>
		/// Returns or sets the index of the  <see cref="ValueListItem"/> that is checked (i.e. selected).
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
		public int CheckedIndex
		{
			get
			{
				// We don't want to defer the checked index when creating the 
				// items from the designer because then the checked index 
				// filters the valuelist.
				//
				if (this.inInit)
					return this.storedCheckedIndex;

				this.VerifyCheckedIndex();
				return this.ValueList.SelectedIndex;
			}
			set
			{
				if (this.CheckedIndex == value)
					return;

				// We don't want to defer the checked index when creating the 
				// items from the designer because then the checked index 
				// filters the valuelist.
				//
				if (this.inInit)
					this.storedCheckedIndex = value;

				this.VerifyEditorIsInEditMode();

				if (value != this.ValueList.SelectedIndex)
				{
					// Fires ValueChanged directly and passes EventArgs.Empty, since setting the
					// index from code does not go through the value list's change path. A user
					// click raises the event through OptionEditor_ValueChanged instead.
					this.ValueList.SelectedIndex = value;
					// The radio buttons show the choice (items not added through the list have none).
					if (this.ValueList.SelectedIndex < this.OptionSetEditor.Items.Count)
						this.OptionSetEditor.SelectedIndex = this.ValueList.SelectedIndex;

					// Call the event handler manually because the ValueList doesn't
					// raise the ListChanged event when you change the selected index via code.
					EventHandler eventHandler = (EventHandler)this.Events[EVENT_VALUECHANGED];

					if (eventHandler != null)
						eventHandler(this, EventArgs.Empty);
				}

				// Only seeds the focus when none has been set, so an existing focus position is
				// never moved by a programmatic check.
				if (this.FocusedIndex == -1 && this.CheckedIndex > -1)
					this.FocusedIndex = this.CheckedIndex;

				this.NotifyPropChange(MonoPropertyID.CheckedIndex);
			}
		}
		#endregion //CheckedIndex

		#region FocusedIndex
		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public int FocusedIndex
		{
			get { return this.focusedIndex; }
			set
			{
				if (this.FocusedIndex == value)
					return;

				this.focusedIndex = value;

				this.NotifyPropChange(MonoPropertyID.FocusedIndex);
			}
		}
		#endregion //FocusedIndex

		#region Items
		/// <summary>
		/// Gets a collection of <see cref="ValueListItem"/> that represent all the items that should be displayed within the radio button group.
		/// </summary>
		/// <remarks>
		/// <p class="body">At design time, you can use the String Collection Editor, which is invoked from the Properties window, to populate the collection.</p>
		/// </remarks>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public MonoValueListItemsCollection Items
		{
			get { return this.ValueList.ValueListItems; }
		}
		#endregion //Items

		#region ValueList

		/// <summary>
		/// Returns or sets the value list used to initialize the core set of the radio button group.
		/// </summary>
		/// <remarks>
		/// <p class="body">This property does not need to be set when data binding.</p>
		/// </remarks>
		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public MonoValueList ValueList
		{
			get
			{
				// Any read of ValueList, Items or CheckedIndex creates this bindable list,
				// activates it on the editor and hooks its events.
				if (_internalMonoValueList == null)
				{
					// Create a value list that supports data binding.
					// 
					BindableMonoValueList list;
					list = new BindableMonoValueList();
					list.BindingContextControl = this;
					
					// Hook into the InitializeDataItem event.
					//
					list.InitializeDataItem += new InitializeDataItemHandler(OnBindableValueListInitializeDataItem);

					_internalMonoValueList = list;

					// Activation on the editor comes before the event hooks.
					_internalMonoValueList.Activate(OptionSetEditor);
					_internalMonoValueList.ListChanged
						+= new ValueListChangedEventHandler(this.ValueList_ListChanged);

					_internalMonoValueList.SubObjectPropChanged += this.SubObjectPropChangeHandler;

					// Each item added to the value list is mirrored into the editor's own item
					// collection as a data value and display text pair.
					this._internalMonoValueList.MonoValueListItemAdded += this._internalMonoValueList_MonoValueListItemAdded;
				}
				return _internalMonoValueList;
			}
			set
			{
				// A bound control must keep its bindable list, so replacing it while a DataSource
				// is set is rejected.
				if (this.IsBound)
					throw new InvalidOperationException("LE_UltraOptionSet_ValueList_NotWhenBound");

				if (_internalMonoValueList == value)
					return;

				// The old list is unhooked before the new one is attached. Otherwise it would keep
				// raising ListChanged and property changes into this control.
				if (_internalMonoValueList != null)
				{
					_internalMonoValueList.ListChanged -= new ValueListChangedEventHandler(this.ValueList_ListChanged);

					_internalMonoValueList.SubObjectPropChanged -= this.SubObjectPropChangeHandler;

					if (this._internalMonoValueList is BindableMonoValueList)
						((BindableMonoValueList)this._internalMonoValueList).InitializeDataItem -= new InitializeDataItemHandler(OnBindableValueListInitializeDataItem);

					this._internalMonoValueList.MonoValueListItemAdded -= this._internalMonoValueList_MonoValueListItemAdded;
				}

				if (value != null)
				{
					_internalMonoValueList = value;

					_internalMonoValueList.Activate(OptionSetEditor);
					_internalMonoValueList.ListChanged
						+= new ValueListChangedEventHandler(this.ValueList_ListChanged);

					_internalMonoValueList.SubObjectPropChanged += this.SubObjectPropChangeHandler;

					if (this._internalMonoValueList is BindableMonoValueList)
						((BindableMonoValueList)this._internalMonoValueList).InitializeDataItem += new InitializeDataItemHandler(OnBindableValueListInitializeDataItem);

					this._internalMonoValueList.MonoValueListItemAdded += this._internalMonoValueList_MonoValueListItemAdded;
				}
				else
					_internalMonoValueList = null;

				// The old checked item belongs to the replaced list, so the check is cleared
				// against the new one.
				this.CheckedItem = null;

				this.NotifyPropChange(MonoPropertyID.ValueList);
			}
		}
		#endregion //ValueList

		#region ItemAppearance

		/// <summary>
		/// Returns an <see cref="MonoAppearance"/> object which controls how the items is displayed.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
		public MonoAppearanceBase ItemAppearance
		{
			get { return this.ValueList.Appearance; }
			set
			{
				if (this.ItemAppearance == value)
					return;

				if (this.ValueList != null && value != this.ValueList.Appearance)
					this.ValueList.Appearance = value;

				this.NotifyPropChange(MonoPropertyID.ItemAppearance);
			}
		}
		#endregion //ItemAppearance

		#region Appearance
		// Reserve a hook for appearances
		/// <summary>
		/// Returns an <see cref="MonoAppearance"/> object which controls how the background area of the control is displayed.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
		public MonoAppearanceBase Appearance
		{
			get
			{
				// The holder is created on first read and hooked for change notifications, so
				// reading Appearance allocates it.
				if (this.appearanceHolder == null)
				{
					this.appearanceHolder = new MonoAppearanceHolder();

					this.appearanceHolder.SubObjectPropChanged += this.SubObjectPropChangeHandler;
				}

				return this.appearanceHolder.Appearance;
			}
			set
			{
				// Returns early only when an appearance already exists and is the same object. The
				// first assignment always goes through and raises a notification.
				if (this.appearanceHolder != null
					 && this.appearanceHolder.HasAppearance
					 && value == this.appearanceHolder.Appearance)
					return;

				if (this.appearanceHolder == null)
				{
					this.appearanceHolder = new MonoAppearanceHolder();

					this.appearanceHolder.SubObjectPropChanged += this.SubObjectPropChangeHandler;
				}

				this.appearanceHolder.Appearance = value;

				this.SyncBackColor();

				this.NotifyPropChange(MonoColorPickerEditorPropertyIds.Appearance);
			}
		}
		#endregion Appearance

		#region HasAppearance
		// Reserve a hook for appearances
		/// <summary>
		/// Returns true if this object has been allocated.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Advanced),
		Browsable(false),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public bool HasAppearance
		{
			get { return (this.appearanceHolder != null && this.appearanceHolder.HasAppearance); }
		}
		#endregion HasAppearance

		#region BorderStyle

		/// <summary>
		/// The <see cref="MonoUIElementBorderStyle"/> for the control.
		/// </summary>
		public MonoUIElementBorderStyle BorderStyle
		{
			get { return this.borderStyle; }
			set
			{
				if (value == this.borderStyle)
					return;

				// Rejects integer values cast to the enum that are not defined members.
				if (!Enum.IsDefined(typeof(MonoUIElementBorderStyle), value))
					throw new InvalidEnumArgumentException("BorderStyle", (int)value, typeof(MonoUIElementBorderStyle));

				this.borderStyle = value;

				this.NotifyPropChange(MonoPropertyID.BorderStyle);
			}
		}
		#endregion //BorderStyle

		#region UseMnemonics

		/// <summary>
		/// Gets/sets a value indicating whether the '&' character in radio button text will create hot key access shortcuts.
		/// </summary>
		public bool UseMnemonics
		{
			get { return this.useMnemonics; }
			set
			{
				if (this.useMnemonics == value)
					return;

				this.useMnemonics = value;

				this.NotifyPropChange(MonoPropertyID.UseMnemonics);
			}
		}
		#endregion //UseMnemonics

		#region BackColorInternal

		/// <summary>
		/// Gets/sets the control's background color.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never),
		Browsable(false),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Visible),
		DefaultValue(typeof(Color), "")]
		public Color BackColorInternal
		{
			get
			{
				return this.backColorInternal;
			}
			set
			{
				if (value != this.backColorInternal)
				{
					this.backColorInternal = value;
					this.SyncBackColor();
				}
			}
		}
		#endregion //BackColorInternal

		#region OwnerInfo
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		internal object OwnerInfo
		{
			get
			{
				return null;
			}
		}
		#endregion //OwnerInfo

		#region Editor

		[EditorBrowsable(EditorBrowsableState.Advanced)]
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public object Editor
		{
			get
			{
				return this;
			}
		}
		#endregion // Editor

		#region SubObjectPropChangeHandler

		// Instead of passing the control itself outside of the methods, we'll follow the standard 
		// handler creation pattern.
		//
		/// <summary>
		/// Returns a <see cref="Shared.SubObjectPropChangeEventHandler"/> for listening to <see cref="PropChangeInfo"/> notifications from child objects.
		/// </summary>
		protected Allabex.Core.MonoControls.Shared.SubObjectPropChangeEventHandler SubObjectPropChangeHandler
		{
			get
			{
				// The delegate is created once and cached, so the same instance is used for += and
				// -=. A new delegate per access would still compare equal, but this also avoids
				// repeated allocation.
				return this.subObjectPropChangeHandler
					?? (this.subObjectPropChangeHandler = new Allabex.Core.MonoControls.Shared.SubObjectPropChangeEventHandler(OnSubObjectPropChanged));
			}
		}
		#endregion //SubObjectPropChangeHandler

		#endregion // Private/Internal Properties

		#region Sealed/Hidden/NonBrowsable Properties

		#region BackgroundImage (new)
		/// <summary>
		/// Returns or sets the background image displayed in the control. Has no effect as this is not used by this control.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Advanced)]
		[Browsable(false)]
		public override Image BackgroundImage
		{
			get { return base.BackgroundImage; }
			set { base.BackgroundImage = value; }
		}
		#endregion // BackgroundImage

		#region Text

		/// <summary>
		/// Gets/sets the text of the control which represents the text of the selected item.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Advanced), Browsable(false)]
		public override string Text
		{
			get { return base.Text; }
			set
			{
				if (this.Text == value)
					return;

				this.VerifyEditorIsInEditMode();

				MonoValueList ddList = this.ValueList;

				if (ddList == null)
					return;

				// The item showing the text is checked (a text bound to a data column shows the stored choice).
				int checkedIndex = ddList.FindStringExact(value);
				this.CheckedIndex = checkedIndex;

				// With no item checked the control text is forced to empty.
				base.Text = checkedIndex > -1 ? value : string.Empty;

				this.ValueList.SelectedIndex = checkedIndex;
			}
		}
		#endregion // Text

		#region ForeColor

		/// <summary>
		/// Indicates the foreground color to use when displaying this control
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Advanced),
		Browsable(false)]
		public override Color ForeColor
		{
			get
			{
				return base.ForeColor;
			}
			set
			{
				// The color is applied to the child widget for the Active and Prelight states
				// before the base value is stored.
				OptionSetEditor.Child.ModifyFg(StateType.Active, value.ToGdkColor());
				OptionSetEditor.Child.ModifyFg(StateType.Prelight, value.ToGdkColor());
				base.ForeColor = value;
			}
		}
		#endregion ForeColor

		#region Font

		/// <summary>
		/// Indicates the font to use when displaying this control
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Advanced), Browsable(false)]
		public override Font Font
		{
			get
			{
				return base.Font;
			}
			set
			{
				// The System.Drawing font is converted to the toolkit's font type before the child
				// widget is updated.
				MonoFont monoFont = FontUtils.WinFontToMonoFont(value);
				OptionSetEditor.Child.ModifyFont(monoFont);
				base.Font = value;
			}
		}
		#endregion // Font

		#region ItemSpacingHorizontal

		/// <summary>
		/// Returns or sets the horizontal item spacing for multicolumn ValueLists.
		/// </summary>
		public int ItemSpacingHorizontal
		{
			get { return this.horizontalItemSpacing; }
			set
			{
				if (this.ItemSpacingHorizontal == value)
					return;

				this.horizontalItemSpacing = value;

				this.NotifyPropChange(MonoPropertyID.ItemSpacingHorizontal);
			}
		}
		#endregion //ItemSpacingHorizontal

		#region ItemSpacingVertical

		/// <summary>
		/// Returns or sets the vertical item spacing for multicolumn ValueLists.
		/// </summary>
		public int ItemSpacingVertical
		{
			get { return this.verticalItemSpacing; }
			set
			{
				if (this.ItemSpacingVertical == value)
					return;

				this.verticalItemSpacing = value;

				this.NotifyPropChange(MonoPropertyID.ItemSpacingVertical);
			}
		}
		#endregion //ItemSpacingVertical

		#region TextIndentation

		/// <summary>
		/// Returns or sets the indentation of the text in the items.
		/// </summary>
		public int TextIndentation
		{
			get { return this.textIndentation; }
			set
			{
				if (this.TextIndentation == value)
					return;

				this.textIndentation = value;

				this.NotifyPropChange(MonoPropertyID.TextIndentation);
			}
		}
		#endregion //TextIndentation

		#region ItemOrigin

		/// <summary>
		/// Returns or sets the coordinates of the origin for displaying the ValueList items relative to the upper-left corner of the editor.
		/// </summary>
		public System.Drawing.Point ItemOrigin
		{
			get { return this.itemOrigin; }
			set
			{
				if (this.ItemOrigin == value)
					return;

				this.itemOrigin = value;

				this.NotifyPropChange(MonoPropertyID.ItemOrigin);
			}
		}
		#endregion //ItemOrigin

		#region MinColumnWidth
		/// <summary>
		/// Returns or sets the minumum width of columns.
		/// </summary>
		[DefaultValue(0)]
		public int MinColumnWidth
		{
			get { return this.minColumnWidth; }
			set
			{
				if (this.MinColumnWidth == value)
					return;

				this.minColumnWidth = value;

				this.NotifyPropChange(MonoPropertyID.MinColumnWidth);
			}
		}
		#endregion //MinColumnWidth

		#region MaxColumnWidth
		/// <summary>
		/// Returns or sets the maximum width of columns.
		/// </summary>
		[DefaultValue(0)]
		public int MaxColumnWidth
		{
			get { return this.maxColumnWidth; }
			set
			{
				if (this.MaxColumnWidth == value)
					return;

				this.maxColumnWidth = value;

				this.NotifyPropChange(MonoPropertyID.MaxColumnWidth);
			}
		}
		#endregion //MaxColumnWidth

		#region DefaultSize

		/// <summary>
		/// Gets the size used when the control is added to a windows form.
		/// </summary>
		protected override Size DefaultSize
		{
			get
			{
				return new Size(96, 32);
			}
		}
		#endregion //DefaultSize

		#region UIElement
		/// <summary>
		/// Returns the UIElement for the control.
		/// </summary>
		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public MonoUIElement UIElement
		{
			get
			{
				return null;
			}
		}
		#endregion UIElement

		#region DataFilter

		/// <summary>
		/// Gets or sets an object that filters what rows of the data source are shown.
		/// </summary>
		/// <remarks>
		/// <p class="body">Typically, most users will simply bind the editor to a BindingSource and then change the BindingSource.Filter property when needing to filter the data.</p>
		/// </remarks>
		[DefaultValue(null), 
		DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public object DataFilter
		{
			get { return this.dataFilter; }
			set
			{
				if (this.DataFilter == value)
					return;

				this.dataFilter = value;

				this.NotifyPropChange(MonoPropertyID.DataFilter);
			}
		}
		#endregion //DataFilter

		#region DataSource

		/// <summary>
		/// Returns or sets the object the manager binds to.
		/// </summary>
		[AttributeProvider(typeof(IListSource)), RefreshProperties(RefreshProperties.All)]
		public object DataSource
		{
			get
			{
				if (this.HasBindableValueList)
				{
					return this.BindableValueList.DataSource;
				}
				return null;
			}
			set
			{
				// Avoids creating a value list just to clear a binding that never existed.
				if (this._internalMonoValueList == null && value == null)
					return;

				VerifyValueListIsBindable();

				if (this.DataSource == value)
					return;

				// Existing items are cleared before the new source is assigned, so items from the
				// old source are not mixed with the new data.
				if (this._internalMonoValueList != null)
					this._internalMonoValueList.ValueListItems.Clear();

				this.BindableValueList.DataSource = value;

				this.NotifyPropChange(MonoPropertyID.DataSource);
			}
		}
		#endregion //DataSource

		#region DataMember

		/// <summary>
		/// Returns or sets a string identifying the <see cref="DataSource"/> member to bind to.
		/// </summary>
		[RefreshProperties(RefreshProperties.All)]
		public string DataMember
		{
			get
			{
				if (this.HasBindableValueList)
				{
					return this.BindableValueList.DataMember;
				}
				return null;
			}
			set
			{
				if (this._internalMonoValueList == null && value == null)
					return;

				VerifyValueListIsBindable();

				if (this.DataMember == value)
					return;

				this.BindableValueList.DataMember = value;

				this.NotifyPropChange(MonoPropertyID.DataMember);
			}
		}
		#endregion //DataMember

		#region DisplayMember

		/// <summary>
		/// Retrieves or sets the property of the data items used as display text.
		/// </summary>
		[DefaultValue(null)]
		public string DisplayMember
		{
			get
			{
				if (this.HasBindableValueList)
				{
					return this.BindableValueList.DisplayMember;
				}
				return null;
			}
			set
			{
				if (this._internalMonoValueList == null && value == null)
					return;

				VerifyValueListIsBindable();

				// Only the last segment of a dotted path is stored, and the comparison is done on
				// the stripped form. Setting "Orders.Name" when "Name" is already stored is
				// therefore a no-op.
				string strippedValue = null != value ? MonoOptionSet.StripMember(value) : null;

				if (this.DisplayMember == strippedValue)
					return;

				this.BindableValueList.DisplayMember = strippedValue;

				this.NotifyPropChange(MonoPropertyID.DisplayMember);
			}
		}
		#endregion //DisplayMember

		#region ValueMember

		/// <summary>
		/// Returns or sets the property of the data items used as value.
		/// </summary>
		[DefaultValue(null)]
		public string ValueMember
		{
			get
			{
				if (this.HasBindableValueList)
				{
					return this.BindableValueList.ValueMember;
				}
				return null;
			}
			set
			{
				if (this._internalMonoValueList == null && value == null)
					return;

				VerifyValueListIsBindable();

				string strippedValue = null != value ? MonoOptionSet.StripMember(value) : null;

				if (this.ValueMember == strippedValue)
					return;

				this.BindableValueList.ValueMember = strippedValue;

				this.NotifyPropChange(MonoPropertyID.ValueMember);
			}
		}
		#endregion //ValueMember

		#region Private Properties

		#region BindableValueList

		private BindableMonoValueList BindableValueList
		{
			get
			{
				return this.ValueList as BindableMonoValueList;
			}
		}
		#endregion //BindableValueList

		#region HasBindableValueList

		private bool HasBindableValueList
		{
			get
			{
				// Tests the field directly so that checking does not create a list.
				return _internalMonoValueList is BindableMonoValueList;
			}
		}
		#endregion //HasBindableValueList

		#region IsBound

		private bool IsBound
		{
			get
			{
				// Bound means a bindable list exists and its DataSource is not null.
				return this.ShouldSerializeDataSource();
			}
		}
		#endregion // IsBound

		#endregion // Private Properties

		#region Hidden Properties

		#region GlyphStyle
		/// <summary>
		/// Returns or sets the glyph style
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never),
		Browsable(false),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public MonoGlyphStyle GlyphStyle
		{
			get { return this.glyphStyle; }
			set
			{
				if (this.glyphStyle == value)
					return;

				this.glyphStyle = value;

				this.NotifyPropChange(MonoPropertyID.GlyphStyle);
			}
		}
		#endregion //GlyphStyle

		#region GlyphStyleResolved
		internal MonoGlyphStyle GlyphStyleResolved
		{
			get
			{
				return MonoGlyphStyle.Default;
			}
		}
		#endregion //GlyphStyleResolved

		#region GlyphInfo
		/// <summary>
		/// Returns or sets the glyphInfo
		/// </summary>
		public object GlyphInfo
		{
			get { return this.glyphInfo; }
			set
			{
				if (this.glyphInfo == value)
					return;

				this.glyphInfo = value;

				this.NotifyPropChange(MonoPropertyID.GlyphInfo);
			}
		}
		#endregion //GlyphInfo
		#region GlyphInfoResolved
		internal object GlyphInfoResolved
		{
			get;set;
		}
		#endregion //GlyphInfoResolved

		#endregion // Hidden Properties

		#endregion // Sealed/Hidden/NonBrowsable Properties

		#endregion // Properties

		#region Events

		/// <summary>
		/// Occurs when CheckedIndex has been changed.
		/// </summary>
		public event EventHandler ValueChanged
		{
			add { this.Events.AddHandler(EVENT_VALUECHANGED, value); }
			remove { this.Events.RemoveHandler(EVENT_VALUECHANGED, value); }
		}

		/// <summary>
		/// Occurs when a data item is about to be added from a data source.
		/// </summary>
		/// <remarks>
		/// <p class="body">This event is fired when a data item is about to be added from a data source. This occurs when items are added to the <see cref="ValueList"/> in a BindableValueList bound to either a list or to a relation represented by the editor's DataMember property as a result of the items being added to the data source.</p>
		/// </remarks>
		public event InitializeDataItemHandler InitializeDataItem
		{
			add { this.Events.AddHandler(EVENT_INITIALIZEDATAITEM, value); }
			remove { this.Events.RemoveHandler(EVENT_INITIALIZEDATAITEM, value); }
		}

		#endregion // Events

		#region IMonoSubObjectPropChangeListener Interface Implementation

		/// <summary>
		/// Called when a property of an object contained by this instance has changed.
		/// </summary>
		/// <param name="propChangeInfo">The object with information about the change</param>
		protected void OnSubObjectPropChanged(Allabex.Core.MonoControls.Shared.PropChangeInfo propChangeInfo)
		{
			PropChangeInfo trigger = propChangeInfo.FindTrigger(null);

			// When the data value of the checked item changes, the check is cleared so that Value
			// no longer reports a value the item does not hold.
			if (trigger.PropId.Equals(MonoValueListPropIds.DataValue))
			{
				var valueItem = trigger.Source as MonoValueListItem;

				if (valueItem != null && this.CheckedItem == valueItem)
					this.CheckedItem = null;
			}

			// Every sub-object change, including item and value list changes, is forwarded under
			// the Appearance id with the original change chained.
			this.NotifyPropChange(MonoPropertyID.Appearance, propChangeInfo);
		}

		#endregion // IMonoSubObjectPropChangeListener Interface Implementation

		#region MonoOptionSetControlAccessibleObject
		/// <summary>
		/// Implements AccessibleObject for a MonoOption.  
		/// Provides default implementation of accessibility as if this control is a Gtk.Widget.
		/// </summary>
		protected class MonoOptionSetControlAccessibleObject
		{
			public object Role {get;set;}

			public string Value {get;set;}

			public MonoOptionSetControlAccessibleObject(MonoOptionSet ownerControl)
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

			public object GetFocused()
			{
				return null;
			}

			public object GetSelected()
			{
				return null;
			}
		}
		#endregion    //MonoOptionSetControlAccessibleObject
	}
}
