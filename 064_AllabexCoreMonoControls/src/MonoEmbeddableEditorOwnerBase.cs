using System;
using Allabex.Core.MonoControls.AppStyling;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.CompilerServices;
using System.Drawing;
using System.ComponentModel;


namespace Allabex.Core.MonoControls
{
	/// <summary>
	/// Class that defines the interface to an object that owns a MonoEmbeddableEditor... either a control
	/// or possibly a MonoUIElement.
	/// </summary>
	public abstract class MonoEmbeddableEditorOwnerBase
	{
		#region Private Metadata
		/// <summary>
		/// Backing delegates for KeyDown, KeyPress and KeyUp. Each stays null until a handler is
		/// added, and the Raise methods test for that.
		/// </summary>
		private MonoKeyEventHandler keyDown;
		private MonoKeyPressEventHandler keyPress;
		private MonoKeyEventHandler keyUp;
		#endregion //Private Metadata

		#region Constructor

		/// <summary>
		/// Protected, so only subclasses create owners. The base holds no state beyond the three
		/// key event delegates.
		/// </summary>
		protected MonoEmbeddableEditorOwnerBase()
        {
		}

		#endregion //Constructor

		#region Abstract Properties

		/// <summary>
		/// Returns true if the owner is in design mode.
		/// </summary>
		public abstract bool DesignMode { get; }

		#endregion //Abstract Properties

		#region Abstract Methods

		/// <summary>
		/// Gets the value.
		/// </summary>
		/// <returns></returns>
		public abstract object GetValue(object ownerContext);

		/// <summary>
		/// If this object also owns an editor property, this method returns the owned editor.
		/// If there is no owned editor however, this method will return null
		/// </summary>
		/// <returns></returns>
		public abstract MonoEmbeddableEditorBase GetEditor(object ownerContext);

		/// <summary>
		/// Returns the associated element.
		/// </summary>
		/// <returns></returns>
		public abstract object GetEditorElement(object ownerContext);

		#endregion //Abstract Methods

		#region Virtual Properties

		#region KeyDown

		/// <summary>
		/// Lets an editor forward a key event through its owner. The owner is passed as sender,
		/// handlers run in the order they were added, and nothing happens when none is attached.
		/// </summary>
		public void RaiseKeyDown(MonoKeyEventArgs e)
		{
			if (this.keyDown == null)
				return;

			this.keyDown(this, e);
		}

		/// <summary>
		/// Occurs when a key is pressed while the control has input focus.
		/// </summary>
		public event MonoKeyEventHandler KeyDown
		{
            // Synchronized locks on this instance, so concurrent add and remove on the same owner
            // cannot lose a handler while the delegate is being combined.
            [MethodImpl(MethodImplOptions.Synchronized)]
			add { this.keyDown += value; }
            [MethodImpl(MethodImplOptions.Synchronized)]
			remove { this.keyDown -= value; }
		}
		#endregion //KeyDown

		#region KeyUp

		/// <summary>
		/// Same pattern as RaiseKeyDown, for key release.
		/// </summary>
		public void RaiseKeyUp(MonoKeyEventArgs e)
		{
			if (this.keyUp == null)
				return;

			this.keyUp(this, e);
		}

		/// <summary>
		/// Occurs when a key is released while the control has input focus.
		/// </summary>
		public event MonoKeyEventHandler KeyUp
		{
            [MethodImpl(MethodImplOptions.Synchronized)]
			add { this.keyUp += value; }
            [MethodImpl(MethodImplOptions.Synchronized)]
			remove { this.keyUp -= value; }
		}
		#endregion //KeyUp

		#region KeyPress

		/// <summary>
		/// Same pattern as RaiseKeyDown, for the character event, which has its own args type.
		/// </summary>
		public void RaiseKeyPress(MonoKeyPressEventArgs e)
		{
			if (this.keyPress == null)
				return;

			this.keyPress(this, e);
		}

		/// <summary>
		/// Occurs when the control has input focus and a key is pressed.
		/// </summary>
		public event MonoKeyPressEventHandler KeyPress
		{
            [MethodImpl(MethodImplOptions.Synchronized)]
			add { this.keyPress += value; }
            [MethodImpl(MethodImplOptions.Synchronized)]
			remove { this.keyPress -= value; }
		}
		#endregion //KeyPress	
    
		#endregion //Virtual Properties

        #region Virtual Methods

        /// <summary>
		/// Called when no editor is active and an element is clicked on (on mouse down).
		/// </summary>
		/// <param name="ownerContext">The owner context.</param>
		/// <returns><c>true</c> if the editor should be activated, <c>false</c> if not.</returns>
		public virtual bool EnterEditModeOnClick(object ownerContext)
		{
			// By default a click always starts editing. Override this to require some other
			// gesture for an element.
			return true;
		}

		/// <summary>
		/// Returns the control in which the editor is owned.
		/// </summary>
		/// <remarks>WinExplorerBar, WinGrid</remarks>
		/// <param name="ownerContext"></param>
		/// <returns></returns>
		public virtual MonoControl GetControl(object ownerContext)
		{
			// Pattern used by most virtual members below: ask the owner from GetDefaultOwner with
			// the same ownerContext, and fall back to a fixed default when there is none.
			// GetDefaultOwner returns null, so the fallback is what callers get unless a subclass
			// overrides the member.
			MonoEmbeddableEditorOwnerBase layoutDependent = this.GetDefaultOwner(ownerContext);
			return layoutDependent != null ? layoutDependent.GetControl(ownerContext) : null;
		}

		/// <summary>
		/// Returns the data type (String, Int, etc.)
		/// </summary>
		/// <param name="ownerContext"></param>
		/// <returns></returns>
		public virtual Type GetDataType(object ownerContext)
		{
			MonoEmbeddableEditorOwnerBase layoutDependent = this.GetDefaultOwner(ownerContext);
			// With no owner to ask, values are typed as string. GetTypeConverter builds on this
			// result.
			return layoutDependent != null ? layoutDependent.GetDataType(ownerContext) : typeof(string);
		}

		/// <summary>
		/// Returns the data format and provider
		/// </summary>
		/// <param name="ownerContext"></param>
		/// <param name="format"></param>
		/// <param name="provider"></param>
		/// <remarks>WinGrid</remarks>
		public virtual void GetFormatInfo(object ownerContext, out string format, out IFormatProvider provider)
		{
			MonoEmbeddableEditorOwnerBase layoutDependent = this.GetDefaultOwner(ownerContext);
			if (layoutDependent != null)
				layoutDependent.GetFormatInfo(ownerContext, out format, out provider);
			else
			{
				// Out parameters must be assigned on every path. A null format and a null provider
				// mean that none is supplied.
				format = null;
				provider = null;
			}
		}

		/// <summary>
		/// Returns true if this element is enabled.
		/// </summary>
		/// <param name="ownerContext"></param>
		/// <returns></returns>
		public virtual bool IsEnabled(object ownerContext)
		{
			MonoEmbeddableEditorOwnerBase layoutDependent = this.GetDefaultOwner(ownerContext);
			// Enabled defaults to true when no owner answers. IsNullable below does the same.
			return layoutDependent != null ? layoutDependent.IsEnabled(ownerContext) : true;
		}

		/// <summary>
		/// Returns true if the value can be nullable.
		/// </summary>
		/// <param name="ownerContext"></param>
		/// <returns></returns>
		/// <remarks>WinExplorerBar</remarks>		
		public virtual bool IsNullable(object ownerContext)
		{
			MonoEmbeddableEditorOwnerBase layoutDependent = this.GetDefaultOwner(ownerContext);
			return layoutDependent != null ? layoutDependent.IsNullable(ownerContext) : true;
		}

		/// <summary>
		/// Attempt to retrieve the appearance settings for this associated element as well
		/// as the desired area within the element to get the appearance settings for.
		/// </summary>
		/// <param name="ownerContext"></param>
		/// <param name="appearance"></param>
		/// <param name="requestedProps"></param>
		/// <returns></returns>
		public bool ResolveAppearance(object ownerContext, ref MonoAppearanceData appearance, ref MonoAppearancePropFlags requestedProps)
		{
			// The shorter ResolveAppearance overloads all funnel into the six-argument virtual.
			// They pass the Default area, no hot tracking and a null customArea, so subclasses
			// need to override only that one.
			return this.ResolveAppearance(ownerContext, ref appearance, ref requestedProps, MonoEmbeddableEditorArea.Default);
		}

		/// <summary>
		/// Attempt to retrieve the appearance settings for this associated element as well
		/// as the desired area within the element to get the appearance settings for.
		/// </summary>
		/// <param name="ownerContext"></param>
		/// <param name="appearance"></param>
		/// <param name="requestedProps"></param>
		/// <param name="hotTracking"></param>
		/// <returns></returns>
		public bool ResolveAppearance(object ownerContext, ref MonoAppearanceData appearance, ref MonoAppearancePropFlags requestedProps, bool hotTracking)
		{
			return this.ResolveAppearance(ownerContext, ref appearance, ref requestedProps, MonoEmbeddableEditorArea.Default, hotTracking);
		}

		/// <summary>
		/// Attempt to retrieve the appearance settings for this associated element as well
		/// as the desired area within the element to get the appearance settings for.
		/// </summary>
		/// <param name="ownerContext"></param>
		/// <param name="appearance"></param>
		/// <param name="requestedProps"></param>
		/// <param name="area"></param>
		/// <param name="hotTracking"></param>
		/// <returns></returns>
		public bool ResolveAppearance(object ownerContext, ref MonoAppearanceData appearance, ref MonoAppearancePropFlags requestedProps, MonoEmbeddableEditorArea area, bool hotTracking)
		{
			return this.ResolveAppearance(ownerContext, ref appearance, ref requestedProps, area, hotTracking, null);
		}

		/// <summary>
		/// Attempt to retrieve the appearance settings for this associated element as well
		/// as the desired area within the element to get the appearance settings for.
		/// </summary>
		/// <param name="ownerContext"></param>
		/// <param name="appearance"></param>
		/// <param name="requestedProps"></param>
		/// <param name="area"></param>
		/// <returns></returns>
		public bool ResolveAppearance(object ownerContext, ref MonoAppearanceData appearance, ref MonoAppearancePropFlags requestedProps, MonoEmbeddableEditorArea area)
		{
			return this.ResolveAppearance(ownerContext, ref appearance, ref requestedProps, area, false, null);
		}

		/// <summary>
		/// Attempt to retrieve the appearance settings for this associated element as well
		/// as the desired area within the element to get the appearance settings for.
		/// </summary>
		/// <param name="ownerContext"></param>
		/// <param name="appearance"></param>
		/// <param name="requestedProps"></param>
		/// <param name="area"></param>
		/// <param name="hotTracking"></param>
		/// <param name="customArea"></param>
		/// <returns></returns>
		public virtual bool ResolveAppearance(object ownerContext, ref MonoAppearanceData appearance, ref MonoAppearancePropFlags requestedProps, MonoEmbeddableEditorArea area, bool hotTracking, String customArea)
		{
			MonoEmbeddableEditorOwnerBase layoutDependent = this.GetDefaultOwner(ownerContext);
			// Returns false and leaves appearance and requestedProps untouched when no owner
			// resolves them.
			return layoutDependent != null ? layoutDependent.ResolveAppearance(ownerContext, ref appearance, ref requestedProps, area, hotTracking, customArea) : false;
		}

		/// <summary>
		/// Returns true if a focus rectangle should be drawn by the editor.
		/// </summary>
		/// <param name="ownerContext"></param>
		/// <returns></returns>
		public virtual bool ShouldDrawFocus(object ownerContext)
		{
			MonoEmbeddableEditorOwnerBase layoutDependent = this.GetDefaultOwner(ownerContext);
			return layoutDependent != null ? layoutDependent.ShouldDrawFocus(ownerContext) : false;
		}

		/// <summary>
		/// Returns true if we can process a MouseWheel.
		/// </summary>
		/// <param name="ownerContext"></param>
		/// <returns></returns>
		/// <remarks>Not used by WIN Controls.  Internal use only.</remarks>
		public virtual bool CanProcessMouseWheel(object ownerContext)
		{
			// Mouse wheel handling is allowed by default. Unlike most members, this one does not
			// consult the default owner.
			return true;
		}

		/// <summary>
		/// Returns a value from the CharacterCasing enum.
		/// </summary>
		/// <param name="ownerContext"></param>
		/// <returns></returns>
		/// <remarks>WinGrid, WinTextEditor, WinPropertyGrid</remarks>
		public virtual MonoCharacterCasing GetCharacterCasing(object ownerContext)
		{
			MonoEmbeddableEditorOwnerBase layoutDependent = this.GetDefaultOwner(ownerContext);
			return layoutDependent != null ? layoutDependent.GetCharacterCasing(ownerContext) : MonoCharacterCasing.Normal;
		}

		/// <summary>
		/// Returns the infomration for masked editting.
		/// </summary>
		/// <param name="ownerContext"></param>
		/// <param name="mask"></param>
		/// <param name="dataMode"></param>
		/// <param name="displayMode"></param>
		/// <param name="clipMode"></param>
		/// <returns></returns>
		/// <remarks>WinGrid, WinTextEditor, WinPropertyGrid</remarks>
		public virtual bool GetMaskInfo(object ownerContext, out String mask, out MonoWinMaskedEdit.MonoMaskMode dataMode, out MonoWinMaskedEdit.MonoMaskMode displayMode, out MonoWinMaskedEdit.MonoMaskMode clipMode)
		{
			MonoEmbeddableEditorOwnerBase layoutDependent = this.GetDefaultOwner(ownerContext);
			if (layoutDependent != null)
				return layoutDependent.GetMaskInfo(ownerContext, out mask, out dataMode, out displayMode, out clipMode);
			else
			{
				// Raw for all three modes, plus a false return, tells the caller that no mask is
				// configured.
				mask = null;
				dataMode = MonoWinMaskedEdit.MonoMaskMode.Raw;
				displayMode = MonoWinMaskedEdit.MonoMaskMode.Raw;
				clipMode = MonoWinMaskedEdit.MonoMaskMode.Raw;
				return false;
			}
		}

		/// <summary>
		/// Returns the max length that the editor will allow.
		/// </summary>
		/// <param name="ownerContext"></param>
		/// <param name="maxLength"></param>
		/// <returns></returns>
		/// <remarks>WinGrid, WinTextEditor, WinPropertyGrid</remarks>
		public virtual bool GetMaxLength(object ownerContext, out int maxLength)
		{
			MonoEmbeddableEditorOwnerBase layoutDependent = this.GetDefaultOwner(ownerContext);
			if (layoutDependent != null)
				return layoutDependent.GetMaxLength(ownerContext, out maxLength);
			else
			{
				// A false return marks maxLength as unset. The 0 is only the value the language
				// requires for the out parameter, and the other bool Get methods below follow the
				// same convention.
				maxLength = 0;
				return false;
			}
		}

		/// <summary>
		/// Returns the max number of lines allowed in multi-line editors.
		/// </summary>
		/// <param name="ownerContext"></param>
		/// <param name="maxLines"></param>
		/// <returns></returns>
		/// <remarks>WinGrid, WinTextEditor, WinPropertyGrid</remarks>
		public virtual bool GetMaxLines(object ownerContext, out int maxLines)
		{
			MonoEmbeddableEditorOwnerBase layoutDependent = this.GetDefaultOwner(ownerContext);
			if (layoutDependent != null)
				return layoutDependent.GetMaxLines(ownerContext, out maxLines);
			else
			{
				maxLines = 0;
				return false;
			}

		}

		/// <summary>
		/// Returns the max value supported by the editor.
		/// </summary>
		/// <param name="ownerContext"></param>
		/// <returns></returns>
		/// <remarks>WinGrid</remarks>
		public virtual object GetMaxValue(object ownerContext)
		{
			MonoEmbeddableEditorOwnerBase layoutDependent = this.GetDefaultOwner(ownerContext);
			if (layoutDependent != null)
				return layoutDependent.GetMaxValue(ownerContext);
			else
				return null;
		}

		/// <summary>
		/// Returns the min value supported by the editor.
		/// </summary>
		/// <param name="ownerContext"></param>
		/// <returns></returns>
		/// <remarks>WinGrid</remarks>
		public virtual object GetMinValue(object ownerContext)
		{
			MonoEmbeddableEditorOwnerBase layoutDependent = this.GetDefaultOwner(ownerContext);
			return layoutDependent != null ? layoutDependent.GetMinValue(ownerContext) : null;
		}

		/// <summary>
		/// Returns the text displayed by the editor when the value is null
		/// </summary>
		/// <param name="ownerContext"></param>
		/// <param name="nullText"></param>
		/// <returns></returns>
		/// <remarks>WinGrid</remarks>
		public virtual bool GetNullText(object ownerContext, out String nullText)
		{
			MonoEmbeddableEditorOwnerBase layoutDependent = this.GetDefaultOwner(ownerContext);
			if (layoutDependent != null)
				return layoutDependent.GetNullText(ownerContext, out nullText);
			else
			{
				// Unlike the mask fallback, the null text comes back as String.Empty rather than
				// null, together with false.
				nullText = String.Empty;
				return false;
			}


		}

		/// <summary>
		/// Returns the pad char used by the editor.
		/// </summary>
		/// <param name="ownerContext"></param>
		/// <param name="padChar"></param>
		/// <returns></returns>
		/// <remarks>WinGrid, WinTextEditor, WinPropertyGrid</remarks>
		public virtual bool GetPadChar(object ownerContext, out char padChar)
		{
			MonoEmbeddableEditorOwnerBase layoutDependent = this.GetDefaultOwner(ownerContext);
			if (layoutDependent != null)
				return layoutDependent.GetPadChar(ownerContext, out padChar);
			else
			{
				// '\x0' stands for no character; it is the false return that marks the value as
				// unset.
				padChar = '\x0';
				return false;
			}


		}

		/// <summary>
		/// Returns the prompt char used by the editor.
		/// </summary>
		/// <param name="ownerContext"></param>
		/// <param name="promptChar"></param>
		/// <returns></returns>
		/// <remarks>WinGrid, WinTextEditor, WinPropertyGrid</remarks>
		public virtual bool GetPromptChar(object ownerContext, out char promptChar)
		{
			MonoEmbeddableEditorOwnerBase layoutDependent = this.GetDefaultOwner(ownerContext);
			if (layoutDependent != null)
				return layoutDependent.GetPromptChar(ownerContext, out promptChar);
			else
			{
				promptChar = '\x0';
				return false;
			}


		}

		/// <summary>
		/// Returns the password char used by the editor.
		/// </summary>
		/// <param name="ownerContext"></param>
		/// <param name="passwordChar"></param>
		/// <returns></returns>
		/// <remarks>WinGrid, WinTextEditor, WinPropertyGrid</remarks>
		public virtual bool GetPasswordChar(object ownerContext, out char passwordChar)
		{
			MonoEmbeddableEditorOwnerBase layoutDependent = this.GetDefaultOwner(ownerContext);
			if (layoutDependent != null)
				return layoutDependent.GetPasswordChar(ownerContext, out passwordChar);
			else
			{
				passwordChar = '\x0';
				return false;
			}
		}

		/// <summary>
		/// Returns the spell checker to be used by the editor.
		/// </summary>
		/// <param name="ownerContext"></param>
		/// <returns></returns>
		/// <remarks>WinGrid, WinTextEditor, WinPropertyGrid</remarks>
		public virtual Object GetSpellChecker(object ownerContext)
		{
			MonoEmbeddableEditorOwnerBase layoutDependent = this.GetDefaultOwner(ownerContext);
			if (layoutDependent != null)
				return layoutDependent.GetSpellChecker(ownerContext);
			else
                return null;
		}

		/// <summary>
		/// Gets the ValueList in which the editor should display its dropdown.
		/// </summary>
		/// <param name="ownerContext"></param>
		/// <returns></returns>
		/// <remarks>WinGrid, WinTextEditor, WinPropertyGrid</remarks>
		public virtual IMonoValueList GetValueList(object ownerContext)
		{
			MonoEmbeddableEditorOwnerBase layoutDependent = this.GetDefaultOwner(ownerContext);
			return layoutDependent != null ? layoutDependent.GetValueList(ownerContext) : null;
		}

		/// <summary>
		/// Returns true if the specified editor should always be in edit mode.
		/// </summary>
		/// <param name="editor">the editor used by the data element.</param>
		/// <returns></returns>
		public virtual bool IsEditorAlwaysInEditMode(MonoEmbeddableEditorBase editor)
		{
			// No editor is kept permanently in edit mode unless a subclass overrides this.
			return false;
		}

		/// <summary>
		/// Returns true if the keyData is mapped to be handled by the owner.
		/// </summary>
		/// <param name="keyData"></param>
		/// <param name="element"></param>
		/// <returns></returns>
		public virtual bool IsKeyMapped(MonoKeys keyData, object element)
		{
			// By default the owner claims no keys.
			return false;
		}

		/// <summary>
		/// Returns true if we should support multiline.
		/// </summary>
		/// <param name="ownerContext"></param>
		/// <returns></returns>
		/// <remarks>WinGrid, WinTextEditor, WinPropertyGrid</remarks>
		public virtual bool IsMultiLine(object ownerContext)
		{
			MonoEmbeddableEditorOwnerBase layoutDependent = this.GetDefaultOwner(ownerContext);
			return layoutDependent != null ? layoutDependent.IsMultiLine(ownerContext) : false;
		}

		/// <summary>
		/// Returns true if text should be rendered vertically.
		/// </summary>
		/// <param name="ownerContext"></param>
		/// <returns></returns>
		/// <remarks>WinExplorerBar</remarks>
		public virtual bool IsVertical(object ownerContext)
		{
			MonoEmbeddableEditorOwnerBase layoutDependent = this.GetDefaultOwner(ownerContext);
			return layoutDependent != null ? layoutDependent.IsVertical(ownerContext) : false;
		}

		/// <summary>
		/// Returns true if the editor is readonly.
		/// </summary>
		/// <param name="ownerContext"></param>
		/// <returns></returns>
		/// <remarks>WinGrid, WinTextEditor, WinPropertyGrid</remarks>
		public virtual bool IsReadOnly(object ownerContext)
		{
			MonoEmbeddableEditorOwnerBase layoutDependent = this.GetDefaultOwner(ownerContext);
			return layoutDependent != null ? layoutDependent.IsReadOnly(ownerContext) : false;
		}

		/// <summary>
		/// Returns true if the editor can select from the valuelist.
		/// </summary>
		/// <param name="ownerContext"></param>
		/// <returns></returns>
		/// <remarks>WinGrid, WinTextEditor, WinPropertyGrid</remarks>
		public virtual bool MustSelectFromList(object ownerContext)
		{
			MonoEmbeddableEditorOwnerBase layoutDependent = this.GetDefaultOwner(ownerContext);
            // Without an owner, selection from the list is not enforced.
            return layoutDependent != null && layoutDependent.MustSelectFromList(ownerContext);
		}

		/// <summary>
		/// Returns true if the editor can display a value + its description.
		/// </summary>
		/// <param name="ownerContext"></param>
		/// <returns></returns>
		public virtual bool MustDisplayFromList(object ownerContext)
		{
			MonoEmbeddableEditorOwnerBase layoutDependent = this.GetDefaultOwner(ownerContext);
			// Without an owner this mirrors MustSelectFromList. That method is virtual, so a
			// subclass overriding only MustSelectFromList also changes this result.
			return layoutDependent != null ? layoutDependent.MustDisplayFromList(ownerContext) : this.MustSelectFromList(ownerContext);
		}

		/// <summary>
		/// Returns true if the editor can add the value to the list before returning, to ensure that it is in the list.
		/// </summary>
		/// <param name="ownerContext"></param>
		/// <returns></returns>
		public virtual bool EnsureValueIsInList(object ownerContext)
		{
			MonoEmbeddableEditorOwnerBase layoutDependent = this.GetDefaultOwner(ownerContext);
            return layoutDependent != null && layoutDependent.EnsureValueIsInList(ownerContext);
		}

		/// <summary>
		/// Returns true if text should wrap within its given constraints.
		/// </summary>
		/// <param name="ownerContext"></param>
		/// <returns></returns>
		/// <remarks>WinGrid, WinTextEditor, WinPropertyGrid</remarks>
		public virtual bool WrapText(object ownerContext)
		{
			MonoEmbeddableEditorOwnerBase layoutDependent = this.GetDefaultOwner(ownerContext);
			// Without an owner, text wraps exactly when the editor is multi-line. Overriding
			// IsMultiLine therefore changes both results.
			return layoutDependent != null ? layoutDependent.WrapText(ownerContext) : IsMultiLine(ownerContext);
		}

		/// <summary>
		/// Returns a size object to be added to the dropdown sizes
		/// </summary>
		/// <param name="ownerContext"></param>
		/// <returns></returns>
		public virtual Size GetDropDownListOffset(object ownerContext)
		{
			MonoEmbeddableEditorOwnerBase layoutDependent = this.GetDefaultOwner(ownerContext);
			return layoutDependent != null ? layoutDependent.GetDropDownListOffset(ownerContext) : Size.Empty;
		}

		/// <summary>
		/// Returns an int value that should be added to the width of the dropdown list item.
		/// </summary>
		/// <param name="ownerContext"></param>
		/// <returns></returns>
		/// <remarks>WinGrid</remarks>
		public virtual int GetDropDownListAdditionalWidth(object ownerContext)
		{
			MonoEmbeddableEditorOwnerBase layoutDependent = this.GetDefaultOwner(ownerContext);
			return layoutDependent != null ? layoutDependent.GetDropDownListAdditionalWidth(ownerContext) : 0;
		}

		/// <summary>
		/// Returns the external context used to resolve image lists and value lists.
		/// </summary>
		/// <param name="ownerContext"></param>
		/// <returns></returns>
		/// <remarks>WinGrid</remarks>
		public virtual object GetExternalContext(object ownerContext)
		{
			// Hands the owner context back unchanged, so by default lookups use the same object
			// the editor was given.
			return ownerContext;
		}

		/// <summary>
		/// Returns the ImageList to be used.
		/// </summary>
		/// <param name="ownerContext"></param>
		/// <returns></returns>
		/// <remarks>WinGrid</remarks>
		public virtual MonoImageList GetImageList(object ownerContext)
		{
			MonoEmbeddableEditorOwnerBase layoutDependent = this.GetDefaultOwner(ownerContext);
			return layoutDependent != null ? layoutDependent.GetImageList(ownerContext) : null;
		}

		/// <summary>
		/// Returns the value lists collection.
		/// </summary>
		/// <param name="ownerContext"></param>
		/// <returns></returns>
		/// <remarks>WinGrid</remarks>
		public virtual Object GetValueListsCollection(object ownerContext)
		{
			MonoEmbeddableEditorOwnerBase layoutDependent = this.GetDefaultOwner(ownerContext);
			return layoutDependent != null ? layoutDependent.GetValueListsCollection(ownerContext) : null;
		}

		/// <summary>
		/// Returns the size of the images.
		/// </summary>
		/// <param name="ownerContext"></param>
		/// <param name="sizeOfImages"></param>
		/// <returns></returns>
		/// <remarks>WinGrid</remarks>
		public virtual bool GetSizeOfImages(object ownerContext, out Size sizeOfImages)
		{
			MonoEmbeddableEditorOwnerBase layoutDependent = this.GetDefaultOwner(ownerContext);
			if (layoutDependent != null)
				return layoutDependent.GetSizeOfImages(ownerContext, out sizeOfImages);
			else
			{
				sizeOfImages = Size.Empty;
				return false;
			}
		}

		/// <summary>
		/// Returns the border style used by the editor.
		/// </summary>
		/// <param name="ownerContext"></param>
		/// <param name="borderStyle"></param>
		/// <returns></returns>
		/// <remarks>WinGrid, WinApplicationPanel, WinTabControl, WinPropertyGrid, WinExplorerBar, WinCombo, WinStatusBar</remarks>
		public virtual bool GetBorderStyle(object ownerContext, out MonoUIElementBorderStyle borderStyle)
		{
			MonoEmbeddableEditorOwnerBase layoutDependent = this.GetDefaultOwner(ownerContext);
			if (layoutDependent != null)
				return layoutDependent.GetBorderStyle(ownerContext, out borderStyle);
			else
			{
				borderStyle = MonoUIElementBorderStyle.Default;
				return false;
			}
		}

		/// <summary>
		/// Returns the button style used by the editor.
		/// </summary>
		/// <param name="ownerContext"></param>
		/// <param name="buttonStyle"></param>
		/// <returns></returns>
		/// <remarks>WinApplicationPanel, WinTabControl, WinPropertyGrid, WinExplorerBar, WinCombo, WinStatusBar</remarks>
		public virtual bool GetButtonStyle(object ownerContext, out MonoUIElementButtonStyle buttonStyle)
		{
			MonoEmbeddableEditorOwnerBase layoutDependent = this.GetDefaultOwner(ownerContext);
			if (layoutDependent != null)
				return layoutDependent.GetButtonStyle(ownerContext, out buttonStyle);
			else
			{
				buttonStyle = MonoUIElementButtonStyle.Default;
				return false;
			}
		}

		/// <summary>
		/// Returns the display style of an embeddable UI element.
		/// </summary>
		/// <param name="ownerContext"></param>
		/// <returns></returns>
		/// <remarks>WinApplicationPanel, WinTabControl, WinPropertyGrid, WinExplorerBar, WinStatusBar</remarks>
		public virtual MonoEmbeddableElementDisplayStyle GetDisplayStyle(object ownerContext)
		{
			// Returns Default directly, without consulting the default owner.
			return MonoEmbeddableElementDisplayStyle.Default;
		}

		/// <summary>
		/// Returns true if HotTracking is enabled for this element.
		/// </summary>
		/// <param name="ownerContext"></param>
		/// <returns></returns>
		/// <remarks>WinGrid, WinApplicationPanel, WinTabControl, WinPropertyGrid, WinExplorerBar, WinCombo, WinStatusBar</remarks>
		public virtual bool IsHotTrackingEnabled(object ownerContext)
		{
			MonoEmbeddableEditorOwnerBase ownerDependent = this.GetDefaultOwner(ownerContext);
			return ownerDependent != null ? ownerDependent.IsHotTrackingEnabled(ownerContext) : true;
		}

		/// <summary>
		/// Returns an enum value indicating whether the control should appear as though disabled.
		/// </summary>
		/// <param name="ownerContext"></param>
		/// <returns></returns>
		/// <remarks>WinGrid</remarks>
		public virtual MonoDefaultableBoolean DrawAsActive(object ownerContext)
		{
			MonoEmbeddableEditorOwnerBase ownerDependent = this.GetDefaultOwner(ownerContext);
			return ownerDependent != null ? ownerDependent.DrawAsActive(ownerContext) : MonoDefaultableBoolean.Default;
		}

		/// <summary>
		/// Returns whether the editor will enter edit mode as soon as a key is pressed.
		/// </summary>
		/// <param name="ownerContext"></param>
		/// <returns></returns>
		/// <remarks>WinGrid, WinTextEditor, WinPropertyGrid</remarks>
		public virtual bool GetAutoEdit(object ownerContext)
		{
			MonoEmbeddableEditorOwnerBase layoutDependent = this.GetDefaultOwner(ownerContext);
			// Auto edit is off by default, and GetAutoCompleteMode depends on this.
			return layoutDependent != null && layoutDependent.GetAutoEdit(ownerContext);

		}

		/// <summary>
		/// Returns a value from the DropDownEditAction enum
		/// </summary>
		/// <param name="ownerContext"></param>
		/// <returns></returns>
		/// <remarks>WinGrid, WinTextEditor, WinPropertyGrid</remarks>
		public virtual MonoAutoCompleteMode GetAutoCompleteMode(object ownerContext)
		{
			// Resolution order: an owner's non-Default mode always wins. Otherwise Default becomes
			// Append when auto edit is on and ReplaceSelection when it is off. Example: owner
			// gives Default and GetAutoEdit returns true, so the result is Append; an owner
			// returning Append or ReplaceSelection passes through unchanged.
			MonoAutoCompleteMode autoCompleteMode = MonoAutoCompleteMode.Default;
			MonoEmbeddableEditorOwnerBase layoutDependent = this.GetDefaultOwner(ownerContext);
			if (layoutDependent != null)
				autoCompleteMode = layoutDependent.GetAutoCompleteMode(ownerContext);

			// GetAutoEdit is virtual, so overriding it alone is enough to turn the default into
			// Append.
			if (autoCompleteMode == MonoAutoCompleteMode.Default && this.GetAutoEdit(ownerContext))
				return MonoAutoCompleteMode.Append;
			else
				return (MonoAutoCompleteMode)(autoCompleteMode != MonoAutoCompleteMode.Default ? autoCompleteMode : MonoAutoCompleteMode.ReplaceSelection);
		}

		/// <summary>
		/// Returns a value from the DropDownFilter enum
		/// </summary>
		/// <param name="ownerContext"></param>
		/// <returns></returns>
		/// <remarks>WinGrid</remarks>
		public virtual MonoAutoSuggestFilterMode GetAutoSuggestFilterMode(object ownerContext)
		{
			MonoAutoSuggestFilterMode dropDownFilter = MonoAutoSuggestFilterMode.Default;
			MonoEmbeddableEditorOwnerBase layoutDependent = this.GetDefaultOwner(ownerContext);
			if (layoutDependent != null)
				dropDownFilter = layoutDependent.GetAutoSuggestFilterMode(ownerContext);

			// Default is never returned from here; it is mapped to StartsWith.
			return dropDownFilter == MonoAutoSuggestFilterMode.Default ? MonoAutoSuggestFilterMode.StartsWith : dropDownFilter;
		}

		/// <summary>
		/// Returns the amount of space between the border and the text.
		/// </summary>
		/// <param name="ownerContext"></param>
		/// <param name="padding"></param>
		/// <returns></returns>
		/// <remarks>WinTextEditor</remarks>
		public virtual bool GetPadding(object ownerContext, out Size padding)
		{
			MonoEmbeddableEditorOwnerBase layoutDependent = this.GetDefaultOwner(ownerContext);
			if (layoutDependent != null)
				return layoutDependent.GetPadding(ownerContext, out padding);
			else
			{
				padding = Size.Empty;
				return false;
			}
		}

		/// <summary>
		/// This method is called when an editor has entered edit mode.
		/// </summary>
		public virtual void OnEnterEditor(MonoEmbeddableEditorBase editor)
		{
		}

		/// <summary>
		/// This method is called when the editor has exited edit mode.
		/// </summary>
		public virtual void OnLeaveEditor(MonoEmbeddableEditorBase editor)
		{
		}

		/// <summary>
		/// This method is called whenever the editor gets the focus.
		/// </summary>
		/// <param name="editor"></param>
		public virtual void OnEditorGotFocus(MonoEmbeddableEditorBase editor)
		{
		}

		/// <summary>
		/// This method is called whenever the editor loses the focus.
		/// </summary>
		/// <param name="editor"></param>
		public virtual void OnEditorLostFocus(MonoEmbeddableEditorBase editor)
		{
		}

		/// <summary>
		/// Raises the preliminary event for a mouse event over the embeddable element's display area.
		/// </summary>
		/// <param name="embeddableElem">The instance of the <see cref="EmbeddableContainerBase"/> object for which the event is raised</param>
		/// <param name="e">An <see cref="MouseEventArgs"/> that contains the event data.</param>
		/// <remarks>The owner may use this method as a preliminary interface for the mouse events.</remarks>
		public virtual void OnEditorMouseDown(object embeddableElem, object e)
		{
			return;
		}

		/// <summary>
		/// Raises the preliminary event for a mouse event over the embeddable element's display area.
		/// </summary>
		/// <param name="embeddableElem">The instance of the <see cref="EmbeddableContainerBase"/> object for which the event is raised</param>
		/// <param name="e">An <see cref="MouseEventArgs"/> that contains the event data.</param>
		public virtual void OnEditorMouseUp(object embeddableElem, object e)
		{
			return;
		}

		/// <summary>
		/// Raises the preliminary event for a mouse event over the embeddable element's display area.
		/// </summary>
		/// <param name="embeddableElem">The instance of the <see cref="EmbeddableContainerBase"/> object for which the event is raised</param>
		/// <param name="e">An <see cref="MouseEventArgs"/> that contains the event data.</param>
		public virtual void OnEditorDoubleClick(object embeddableElem, object e)
		{
			return;
		}

        /// <summary>
        /// Called before the editor goes into edit mode to give the owner a chance to cancel the operation.
        /// </summary>
        /// <param name="editor">The uninitialized editor that will be put into edit mode</param>
        /// <param name="element">The element for which the editor will be initialized</param>
        /// <returns></returns>
        internal protected virtual bool OnEditorBeforeEnterEditMode(object editor, object element)
		{
			return true;
		}

		/// <summary>
		/// Returns a flag indicating whether an element should show the overflow indicator, a flag indicating whether to show a tooltip for the indicator, 
		/// and the image used to display the indicator. This method is called for all elements in a visible row which are not fully visible.
		/// </summary>
		/// <param name="ownerContext"></param>
		/// <param name="showOverflowIndicator"></param>
		/// <param name="showToolTip"></param>
		/// <param name="indicatorImage"></param>
		/// <remarks>WinExplorerBar</remarks>
		public virtual void ShouldShowOverflowIndicator(object ownerContext, out bool showOverflowIndicator, out bool showToolTip, out Image indicatorImage)
		{
			// All out values are assigned first, so the early return below is legal. That return
			// yields no indicator, no tooltip and no image.
			showOverflowIndicator = false;
			showToolTip = false;
			indicatorImage = null;

			MonoEmbeddableEditorOwnerBase layoutDependent = this.GetDefaultOwner(ownerContext);
			if (null == layoutDependent)
				return;

            // The owner overwrites all three preset values.
            layoutDependent.ShouldShowOverflowIndicator(ownerContext, out showOverflowIndicator,
                out showToolTip, out indicatorImage);
		}

		/// <summary>
		/// Returns an instance of the Constraints object used to determine the constraints for the child span elements.
		/// </summary>
		/// <param name="ownerContext"></param>
		/// <returns></returns>
		/// <remarks>WinExplorerBar</remarks>
		public virtual Object GetConstraints(object ownerContext)
		{
			MonoEmbeddableEditorOwnerBase layoutDependent = this.GetDefaultOwner(ownerContext);
			return layoutDependent != null ? layoutDependent.GetConstraints(ownerContext) : null;
		}

		/// <summary>
		/// Returns the glyph information for the specified glyph type for special owner types (currently only used by the WinExplorerBar).
		/// </summary>
		/// <param name="glyphType">The type of glyph for whcih information is being requested.</param>
		/// <param name="ownerContext">The associated owner context.</param>
		/// <param name="glyphInfo">The Constraints.GlyphInfo instance compatible with the LayoutManager's implementation of which the indicated element is a child.</param>
		/// <returns></returns>
		/// <remarks>WinExplorerBar</remarks>
		public virtual bool GetGlyphInfo(MonoGlyphType glyphType, object ownerContext, out Object glyphInfo)
		{
			// No glyph information is offered by default.
			glyphInfo = null;
			return false;
		}

		/// <summary>
		/// Attempt to retrieve the appearance settings for this owner as well as the desired area within the owner to get the appearance settings for.
		/// </summary>
		/// <param name="ownerContext"></param>
		/// <param name="appearance"></param>
		/// <param name="requestedProps"></param>
		/// <param name="area"></param>
		/// <param name="hotTracking"></param>
		/// <param name="customArea"></param>
		/// <returns></returns>
		/// <remarks>WinExplorerBar</remarks>
		public virtual bool ResolveDefaultAppearance(object ownerContext, ref MonoAppearanceData appearance, ref MonoAppearancePropFlags requestedProps, MonoEmbeddableEditorArea area, bool hotTracking, String customArea)
		{
			MonoEmbeddableEditorOwnerBase layoutDependent = this.GetDefaultOwner(ownerContext);
			return layoutDependent != null ? layoutDependent.ResolveDefaultAppearance(ownerContext, ref appearance, ref requestedProps, area, hotTracking, customArea) : false;
		}

		/// <summary>
		/// Determines if the underlying editor should receive the OnEditorButtonClick event
		/// </summary>
		/// <param name="embeddableElem"></param>
		/// <param name="e"></param>
		/// <returns></returns>
		/// <remarks>WinExplorerBar</remarks>
		public virtual bool OnEditorClick(object embeddableElem, object e)
		{
			// False by default, so the editor does not receive the button click.
			return false;
		}

		/// <summary>
		/// Returns the cue image transparency color.
		/// </summary>
		/// <param name="ownerContext"></param>
		/// <returns></returns>
		public virtual Color GetImageTransparentColor(object ownerContext)
		{
			MonoEmbeddableEditorOwnerBase layoutDependent = this.GetDefaultOwner(ownerContext);
			// Color.Transparent is the fallback when no owner answers.
			return layoutDependent != null ? layoutDependent.GetImageTransparentColor(ownerContext) : Color.Transparent;
		}

		/// <summary>
		/// Returns the context menu for the embeddable element.
		/// </summary>
		/// <param name="ownerContext"></param>
		/// <remarks>WinCombo</remarks>
		public virtual Object GetContextMenu(object ownerContext)
		{
			MonoEmbeddableEditorOwnerBase layoutDependent = this.GetDefaultOwner(ownerContext);
			if (layoutDependent != null)
				return layoutDependent.GetContextMenu(ownerContext);
            return null;
		}

		/// <summary>
		/// Returns the context menu strip for the embeddable element.
		/// </summary>
		/// <param name="ownerContext"></param>
		/// <remarks>WinCombo</remarks>
		public virtual Object GetContextMenuStrip(object ownerContext)
		{
			MonoEmbeddableEditorOwnerBase layoutDependent = this.GetDefaultOwner(ownerContext);
			if (layoutDependent != null)
				return layoutDependent.GetContextMenuStrip(ownerContext);
            return null;
		}

		/// <summary>
		/// Gets information regarding the AutoSize values.
		/// </summary>
		/// <param name="ownerContext"></param>
		/// <param name="autoSizeEdit"></param>
		/// <param name="startSize"></param>
		/// <param name="maxSize"></param>
		/// <returns></returns>
		/// <remarks>WinGrid</remarks>
		public virtual bool GetAutoSizeEditInfo(object ownerContext, out bool autoSizeEdit, out Size startSize, out Size maxSize)
		{
			MonoEmbeddableEditorOwnerBase layoutDependent = this.GetDefaultOwner(ownerContext);
			if (layoutDependent != null)
				return layoutDependent.GetAutoSizeEditInfo(ownerContext, out autoSizeEdit, out startSize, out maxSize);
			else
			{
				autoSizeEdit = false;
				startSize = Size.Empty;
				maxSize = Size.Empty;
				return false;
			}
		}

		/// <summary>
		/// Gets the extended info.
		/// </summary>
		/// <param name="ownerContext"></param>
		/// <param name="info"></param>
		/// <returns></returns>
		/// <remarks>WinExplorerBar</remarks>
		public virtual bool GetExtendedInfo(object ownerContext, ref Object info)
		{
			MonoEmbeddableEditorOwnerBase layoutDependent = this.GetDefaultOwner(ownerContext);
			if (layoutDependent != null)
				return layoutDependent.GetExtendedInfo(ownerContext, ref info);
			else
			{
				info = null;
				return false;
			}
		}

		/// <summary>
		/// Returns true if the editor should use the default cursor when in edit mode.
		/// </summary>
		/// <param name="ownerContext"></param>
		/// <returns></returns>
		/// <remarks>WinExplorerBar</remarks>
		public virtual bool UseDefaultEditorCursor(object ownerContext)
		{
			MonoEmbeddableEditorOwnerBase layoutDependent = this.GetDefaultOwner(ownerContext);
			return layoutDependent != null ? layoutDependent.UseDefaultEditorCursor(ownerContext) : true;
		}

		/// <summary>
		/// Returns the scrollbars that should be displayed with the editor in a multiline size
		/// </summary>
		/// <param name="ownerContext"></param>
		/// <returns></returns>
		/// <remarks>WinExplorerBar</remarks>
		public virtual MonoScrollBars GetTextBoxScrollBars(object ownerContext)
		{
			MonoEmbeddableEditorOwnerBase layoutDependent = this.GetDefaultOwner(ownerContext);
			return layoutDependent != null ? layoutDependent.GetTextBoxScrollBars(ownerContext) : MonoScrollBars.None;
		}

		/// <summary>
		/// Returns a context designated by the owner so that an editor may get or set certain properties of the owner.
		/// </summary>
		/// <param name="ownerContext"></param>
		/// <returns></returns>
		/// <remarks>WinGrid</remarks>
		public virtual object GetEditorContext(object ownerContext)
		{
			// No editor context is returned by default, even after SetEditorContext. The setter
			// only forwards to a default owner and stores nothing here.
			return null;
		}

		/// <summary>
		/// Allows an editor to set its context that was set with SetEditorContext.
		/// </summary>
		/// <param name="ownerContext">The context of the owner.</param>
		/// <param name="editorContext">The context to be set.</param>
		/// <remarks>WinGrid</remarks>
		public virtual void SetEditorContext(object ownerContext, object editorContext)
		{
			// Nothing is kept on this object; without a default owner the context is dropped.
			MonoEmbeddableEditorOwnerBase layoutDependent = this.GetDefaultOwner(ownerContext);
			if (layoutDependent != null)
				layoutDependent.SetEditorContext(ownerContext, editorContext);

            return;
		}


		/// <summary>
		/// Returns a flag indicating whether the Hot key prefix in cell text should be rendered as underlined.
		/// </summary>
		/// <param name="ownerContext"></param>
		/// <returns></returns>
		/// <remarks>WinExplorerBar</remarks>
		public virtual bool ShowHotkeyPrefix(object ownerContext)
		{
			MonoEmbeddableEditorOwnerBase layoutDependent = this.GetDefaultOwner(ownerContext);
			return layoutDependent != null ? layoutDependent.ShowHotkeyPrefix(ownerContext) : false;
		}

		/// <summary>
		/// Returns an enum value indicating whether to show the ink button on the edit control.
		/// </summary>
		/// <param name="ownerContext"></param>
		/// <returns></returns>
		/// <remarks>WinGrid</remarks>
		public virtual MonoShowInkButton GetShowInkButton(object ownerContext)
		{
			MonoEmbeddableEditorOwnerBase layoutDependent = this.GetDefaultOwner(ownerContext);
			return layoutDependent != null ? layoutDependent.GetShowInkButton(ownerContext) : MonoShowInkButton.Default;
		}


		/// <summary>
		/// The specified editor (on which the method is called) calls the method to notify the accessibility clients that the value has been changed.
		/// </summary>
		/// <param name="ownerContext">An instance of the <see cref="EmbeddableEditorOwnerBase"/> class</param>
		/// <param name="eventId">The ID of the accessibility event.</param>
		public virtual void AccessibilityNotifyClients(object ownerContext, object eventId)
		{
			MonoEmbeddableEditorOwnerBase layoutDependent = this.GetDefaultOwner(ownerContext);
			if (layoutDependent != null)
				layoutDependent.AccessibilityNotifyClients(ownerContext, eventId);
			else
				return;
		}

		/// <summary>
		/// Returns the currently cached graphics object, or null if there is no cached graphics object.
		/// </summary>
		/// <param name="ownerContext"></param>
		/// <returns></returns>
		public virtual System.Drawing.Graphics GetCachedGraphics(object ownerContext)
		{
			// Null tells the caller that no cached Graphics exists. Any cached object that is
			// handed out is meant to go back through ReleaseCachedGraphics.
			return null;
		}

		/// <summary>
		/// Releases a graphics object aquired from the cached graphics.
		/// </summary>
		/// <param name="g"></param>
		/// <returns></returns>
		public virtual void ReleaseCachedGraphics(Graphics g)
		{
		}

		/// <summary>
		/// Returns true if the owner of the editor is currently printing.
		/// </summary>
		/// <param name="ownerContext"></param>
		/// <returns></returns>
		/// <remarks>WinGrid</remarks>
		public virtual bool IsPrinting(object ownerContext)
		{
			MonoEmbeddableEditorOwnerBase layoutDependent = this.GetDefaultOwner(ownerContext);
			return layoutDependent != null ? layoutDependent.IsPrinting(ownerContext) : false;
		}

		/// <summary>
		///	Returns the <see cref="MonoTextRenderingMode"/> to be used for text displayed in data cells.
		/// </summary>
		/// <param name="ownerContext"></param>
		/// <returns></returns>
		/// <remarks>External Interface</remarks>
		public virtual MonoTextRenderingMode GetTextRenderingMode(object ownerContext)
		{
			// if someone overrides the GetControl method then see if the control has an 
			// override of its own. we want to do this becuase the control property doesn't
			// use the ambient behavior (by design), so any mismatches between the grid and the
			// cell editor would be visible.
			MonoControlBase CC = this.GetControl(ownerContext) as MonoControlBase;
			// A control's own non-Default rendering mode takes precedence over the owner chain, so
			// the editor matches the control. GetControl is virtual; the base version yields null,
			// and then this step is skipped.
			if ( CC != null )
			{
				MonoTextRenderingMode TRM = CC.TextRenderingMode;
				if ( TRM != MonoTextRenderingMode.Default )
					return TRM;
			}
			
			MonoEmbeddableEditorOwnerBase layoutDependent = this.GetDefaultOwner(ownerContext);
			// Default when neither the control nor an owner sets a mode.
			return layoutDependent != null ? layoutDependent.GetTextRenderingMode(ownerContext) : MonoTextRenderingMode.Default;
		}

		/// <summary>
		/// Defines actionable areas that can be present in the element like hyperlink e.g.
		/// </summary>
		public enum ActionableArea
		{
			/// <summary>
			/// Link.
			/// </summary>
			Link = 0
		}

		/// <summary>
		/// Returns whether an editor supports an actionable area (such as a hyperlink)
		/// </summary>
		/// <param name="ownerContext"></param>
		/// <param name="area"></param>
		/// <remarks>WinGrid, WinTextEditor, WinExplorerBar</remarks>
		/// <remarks>WinGrid</remarks>
		public virtual bool IsActionableAreaSupported(object ownerContext, ActionableArea area)
		{
			MonoEmbeddableEditorOwnerBase layoutDependent = this.GetDefaultOwner(ownerContext);
			// Actionable areas such as links are reported as supported by default.
			return layoutDependent != null ? layoutDependent.IsActionableAreaSupported(ownerContext, area) : true;
		}

		/// <summary>
		/// Returns the component role.
		/// </summary>
		/// <param name="ownerContext">The owner context.</param>
		/// <returns></returns>
		public virtual MonoComponentRole GetComponentRole( object ownerContext )
		{
			// Null when GetControl returns null or a control that is not a MonoControlBase; the is
			// test covers both cases.
			MonoControl control = GetControl(ownerContext);
			return control is MonoControlBase ? ((MonoControlBase)control).ComponentRole : null;
		}

		/// <summary>
		/// Returns the ScrollBarLook that should be used by the editor when it needs to draw a scrollbar, or null if no ScrollBarLook is associated with the editor.
		/// </summary>
		/// <param name="ownerContext">The owner context.</param>
		/// <returns></returns>
		public virtual object GetScrollBarLook(object ownerContext)
		{
			return null;
		}

		/// <summary>
		/// Returns true if the button events should always be raised for the embedded editor, even if the button is not visible.
		/// </summary>
		/// <param name="ownerContext">The owner context.</param>
		/// <returns></returns>
		/// <remarks>WinExplorerBar</remarks>
		public virtual bool AlwaysRaiseEditorButtonEvents(object ownerContext)
		{
			return false;
		}

        #region Infragistics Source Cleanup (Region)




        /// <summary>
		/// Returns the appropriate scrollbar view style to be used by the scrollbars displayed in a text field.
		/// </summary>
		/// <param name="ownerContext">The owner context.</param>
		/// <returns></returns>
		/// <remarks>WinGrid</remarks>
		public virtual MonoScrollBar.MonoScrollBarViewStyle GetScrollBarViewStyle(object ownerContext)
		{
			return MonoScrollBar.MonoScrollBarViewStyle.Default;
		}

		/// <summary>
		/// Returns a boolean value indicating whether the editor should suppress Enter and Leave events and not invalidate.
		/// </summary>
		/// <param name="ownerContext">The owner context.</param>
		/// <returns></returns>
		/// <remarks>WinExplorerBar</remarks>
		public virtual bool SuppressEnterLeaveInvalidation(object ownerContext)
		{
			return false;
		}

		/// <summary>
		/// Returns true if keyboard cues should be shown by the editor.
		/// </summary>
		/// <param name="ownerContext">The owner context.</param>
		/// <returns></returns>
		public virtual bool ShowKeyboardCues(object ownerContext)
		{
			MonoEmbeddableEditorOwnerBase layoutDependent = this.GetDefaultOwner(ownerContext);
			// Keyboard cues are shown by default.
			return layoutDependent != null ? layoutDependent.ShowKeyboardCues(ownerContext) : true;
		}


		/// <summary>
		/// Returns the TypeConverter that should be used by the UI element. This method allows the element to override the type converter the element's owner normally returns when <see cref="GetFormatInfo"/> is called.
		/// </summary>
		/// <param name="ownerContext">The owner context.</param>
		/// <param name="ignoreTypeConverters"><c>true</c> if TypeConverters for the associated element should be ignored when converting values from the amp's internal representation to the text-based equivalent for data display and entry purposes.</param>
		/// <returns></returns>
		/// <remarks>WinGrid</remarks>
		public virtual TypeConverter GetTypeConverter(object ownerContext, out bool ignoreTypeConverters)
		{
			// Always false here; only an override can tell callers to bypass type converters.
			ignoreTypeConverters = false;
			// GetDataType falls back to typeof(string), so the base chain yields the string
			// converter. The result is null only when an override returns a null type.
			Type dataType = this.GetDataType(ownerContext);
			return dataType != null ? TypeDescriptor.GetConverter(dataType) : null;
		}

		/// <summary>
		/// Returns checked list settings for a given presentation control
		/// </summary>
		/// <param name="ownerContext">The owner context.</param>
		/// <returns></returns>
		/// <remarks>WinGrid</remarks>
		public virtual Object GetCheckedListSettings(object ownerContext)
		{
			MonoEmbeddableEditorOwnerBase layoutDependent = this.GetDefaultOwner(ownerContext);
			// The cast to Object only gives both branches of the conditional the same type.
			return layoutDependent != null ? (Object)layoutDependent.GetCheckedListSettings(ownerContext) : null;
		}
        #endregion // Infragistics Source Cleanup (Region)
        #endregion // Virtual Methods
        #region Private Methods



		/// <summary>
		/// Always returns null, so every member that delegates to it takes its fallback branch.
		/// Being private, it cannot be changed by subclasses; they override the delegating members
		/// instead.
		/// </summary>
		private MonoEmbeddableEditorOwnerBase GetDefaultOwner(object ownerContext)
		{
			return null;
		}

		#endregion //Private Methods

		#region EmbeddableEditorOwnerBase API

        /// <summary>
        /// Returns the current input method editor (IME) mode.
        /// </summary>
        /// <returns>The new IME mode.</returns>
        public virtual MonoImeMode GetImeMode(object ownerContext)
        {
            MonoEmbeddableEditorOwnerBase layoutDependent = this.GetDefaultOwner(ownerContext);
            // Inherit when no owner answers.
            return null != layoutDependent ? layoutDependent.GetImeMode(ownerContext) : MonoImeMode.Inherit;
        }

        #endregion EmbeddableEditorOwnerBase API


    }
}
