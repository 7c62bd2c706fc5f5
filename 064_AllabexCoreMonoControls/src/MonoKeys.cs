using System;

namespace Allabex.Core.MonoControls
{
	/// <summary>
	/// Keys: the key part holds the virtual-key code the callers compare (A..Z, D0..D9 and NumPad0..NumPad9 are runs; Back | LButton is Tab), made from a GDK key event by MonoKeysConverter; the modifier bits lie above it.
	/// </summary>
	[Flags]
	public enum MonoKeys
	{
		None = 0,
		LButton = 1,
		/// <summary>Mask of the key code part.</summary>
		KeyCode = 0xFFFF,
		/// <summary>Mask of the modifier part.</summary>
		Modifiers = unchecked((int)0xFFFF0000),
		Shift = 0x10000,
		Control = 0x20000,
		Alt = 0x40000,
		Escape = 27,
		D9 = 57,
		D0 = 48,
		Back = 8,
		Tab = 9,
		O = 79,
		OemCloseBrackets = 221,
		Return = 13,
		Enter = Return,
		A = 65,
		F = 70,
		H = 72,
		Z = 90,
		C = 67,
		Space = 32,
		F3 = 114,
		NumPad9 = 105,
		NumPad0 = 96,
		Home = 36,
		Up = 38,
		PageUp = 33,
		Left = 37,
		Right = 39,
		End = 35,
		Down = 40,
		MonoDown = Down,
		PageDown = 34,
		Next = PageDown,
		Delete = 46,
		Apps = 93,
	}
}
