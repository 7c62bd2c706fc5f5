/*
 * Defines the event handler signatures and the enumerations the editor controls share: an
 * identifier for each editor property, the steps a spin button can take, the numeric kinds an
 * editor can hold, and what to do with text that fails to validate. None of these types hold state
 * or run code; they only name values that other code passes around.
 */
using System;

namespace Allabex.Core.MonoControls.MonoGtkEditors
{
	public delegate void BeforeCheckStateChangedEventHandler(object sender, BeforeCheckStateChangedEventArgs e);
	/// <summary>
	/// Unlike the handler above it, this one takes the framework's CancelEventArgs, whose Cancel
	/// flag a handler can set, instead of an argument class of its own.
	/// </summary>
	public delegate void BeforeCheckStateChangedHandler(object sender, System.ComponentModel.CancelEventArgs e);
	public delegate void InitializeCheckStateEventHandler(object sender, InitializeCheckStateEventArgs e);
	public delegate void MonoEditorButtonEventHandler(object sender, MonoEditorButtonEventArgs e);
	public delegate void SpinButtonClickEventHandler(object sender, SpinButtonClickEventArgs e);
	public delegate void ValidateCheckStateHandler(object sender, ValidateCheckStateEventArgs e);
	/// <summary>
	/// No member has an explicit value, so each takes its position in declaration order: Button is
	/// 0, Buttons is 1, and SpinButtonVisible, the last, is 119. Adding a member anywhere but the
	/// end shifts the value of every member after it.
	/// </summary>
	public enum MonoPropertyID
	{
		Button,
		Buttons,
		DisplayStyle,
		AcceptsReturn,
		AcceptsTab,
		AutoSize,
		BorderStyle,
		CharacterCasing,
		HideSelection,
		Lines,
		MaxLength,
		Modified,
		Multiline,
		PasswordChar,
		ReadOnly,
		Scrollbars,
		SelectedText,
		SelectionStart,
		SelectionLength,
		Text,
		WordWrap,
		NullText,
		ContextMenu,
		SelectedItem,
		SelectedIndex,
		ButtonAlignment,
		ButtonStyle,
		ButtonWidth,
		DropDownListAlignment,
		DropDownListWidth,
		DropDownStyle,
		HasMRUList,
		MaxDropDownLines,
		MaxDropDownItems,
		MaxMRUItems,
		SortStyle,
		MRUList,
		ShowFontTypeIndicator,
		ShowFontNamesInFont,
		FontSizeInPoints,
		MinDate,
		MaxDate,
		DateTime,
		MaskInput,
		DataMode,
		DisplayMode,
		ClipMode,
		FormatProvider,
		FormatString,
		DropDownCalendarAlignment,
		DropDownButtonAlignment,
		SpinButtonAlignment,
		DropDownButtonDisplayStyle,
		SpinButtonDisplayStyle,
		Value,
		MinValue,
		MaxValue,
		NumericType,
		Appearance,
		ImageList,
		AlwaysInEditMode,
		ImageTransparentColor,
		AutoComplete,
		Nullable,
		PromptChar,
		CalculatorStyle,
		Format,
		ShowMemoryButtons,
		Visible,
		ShowCustomButtons,
		KeyCode,
		KeyCodeAlternate,
		ValueObject,
		UseMnemonics,
		FocusedIndex,
		CheckedValue,
		TabNavigation,
		SpinWrap,
		LimitToList,
		ShowOverflowIndicator,
		OverflowIndicatorImage,
		NullTextAppearance,
		DataSource,
		DataMember,
		DisplayMember,
		ValueMember,
		SpellChecker,
		InvalidTextBehavior,
		GlyphStyle,
		AutoCompleteMode,
        GlyphInfo,
        ThreeState,
        CheckState,
        Checked,
        CheckAlign,
        Style,
        HotTrackingAppearance,
        CheckedAppearance,
        IndeterminateAppearance,
        DataFilter,
        CheckedItem,
        CheckedIndex,
        ValueList,
        ItemAppearance,
        ItemSpacingHorizontal,
        ItemSpacingVertical,
        TextIndentation,
        ItemOrigin,
        MinColumnWidth,
        MaxColumnWidth,
        DroppedDown,
        ButtonAppearance,
        SyncWithCurrencyManager,
        CheckBoxStyle,
        CheckBoxAlignment,
        CheckedListSettings,
        AutoSuggestFilterMode,
        FormatInfo,
        TimeSpan,
        SpinButtonVisible
	}
	public enum MonoSpinButtonItem
	{
		PreviousItem,
		NextItem,
		PreviousPage,
		NextPage,
		First,
		Last
	}
	/// <summary>
	/// Int is declared equal to Integer, so the two names share the value 0 and compare equal,
	/// while Double is 1 and Decimal is 2.
	/// </summary>
	public enum NumericType
	{
		Integer,
		Double,
		Decimal,
		/// <summary>Same as Integer (a 32-bit integer).</summary>
		Int = Integer
	}
	public enum MonoInvalidTextBehavior
	{
		/// <summary>
		/// Numbering starts at 1, so the three members are 1, 2 and 3, and the enum's default
		/// value, 0, matches none of them.
		/// </summary>
		RevertToLastValidValue = 1,
		RevertToOriginalValue,
		PreserveWhileInEditMode
	}
}
