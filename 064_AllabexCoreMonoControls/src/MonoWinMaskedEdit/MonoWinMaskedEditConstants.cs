using System;

namespace Allabex.Core.MonoControls.MonoWinMaskedEdit
{
	public enum MonoAutoFillDate
	{
		None,
		Year,
		MonthAndYear
	}
	public enum MonoAutoFillTime
	{
		None,
		CurrentTime,
		Midnight,
		/// <summary>The names the scheduler form uses: the current time, and the start of the day.</summary>
		Now = CurrentTime,
		Start = Midnight,
		/// <summary>Fills the hours and minutes of a time entered in part.</summary>
		HourAndMinute
	}
	public enum MonoEditAsType
	{
		AutoSense,
		UseSpecifiedMask,
		Currency,
		Date,
		DateTime,
		Integer,
		String,
		Double,
		Time,
		/// <summary>
		/// Long is set to 11 explicitly, leaving 9 and 10 unnamed after Time (8).
		/// </summary>
		Long = 11
	}
	public enum MonoEventIds
	{
		MaskChanged,
		DataTypeChanged,
		TextChanged,
		InvalidChar,
		InvalidOperation,
		MaskValidationError,
		/// <summary>
		/// LastEventId takes the value 6 by position, and ValueChanged is then set to 6 as well, so
		/// both names share one value and compare equal.
		/// </summary>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		LastEventId,
		ValueChanged = 6
	}
	public enum MonoMaskMode
	{
		Raw,
		IncludeLiterals,
		IncludePromptChars,
		IncludeBoth,
		IncludeLiteralsWithPadding,
		/// <summary>The mask is shown only while the user edits the control.</summary>
		UserActive,
		/// <summary>Literals are kept in the text, prompt characters are left out.</summary>
		KeepLiterals
	}
	public enum MonoMaskSelectAllBehavior
	{
		SelectAllCharacters,
		SelectEnteredCharacters
	}
	public enum MonoMaskedEditAction
	{
		/// <summary>
		/// Numbering starts at 1, so 0 is not a valid action.
		/// </summary>
		NextCharacter = 1,
		PrevCharacter,
		FirstCharacter,
		AfterLastCharacter,
		NextSection,
		PrevSection,
		Delete,
		Backspace,
		Copy,
		Cut,
		Paste,
		ToggleInsertionMode,
		SetPivot,
		SelectSection,
		UpKeyAction,
		DownKeyAction,
		NextControl,
		PrevControl,
	}
	/// <summary>
	/// Bit flags that can be combined; 0x80 is skipped, so AfterLastCharacter is 0x100, not the
	/// next bit after LastCharacterInSection.
	/// </summary>
	[Flags]
	public enum MonoMaskedEditState
	{
		Character = 0x1,
		FirstCharacter = 0x2,
		LastCharacter = 0x4,
		FirstSection = 0x8,
		LastSection = 0x10,
		FirstCharacterInSection = 0x20,
		LastCharacterInSection = 0x40,
		AfterLastCharacter = 0x100,
		Selected = 0x200,
		UnInitialized = 0x400,
		FirstEditSection = 0x800,
		LastEditSection = 0x1000,
		NotInEditMode = 0x2000,
		TabBySections = 0x4000,
		NextSectionFraction = 0x8000
	}
	public enum MonoMaskedEditTabNavigation
	{
        NextControl,
        NextSection
	}
}
