using System;

namespace Allabex.Core.MonoControls
{
	/// <summary>
	/// Keys: the key part holds the X11 hardware keycode that GDK reports (the controls cast Gdk.EventKey.HardwareKeycode to this type); the modifier bits lie above it.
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
		Escape = 9,
		D9 = 18,
		D0 = 19,
		Back = 22,
		Tab = 23,
		O = 32,
		OemCloseBrackets = 35,
		Return = 36,
		Enter = Return,
		A = 38,
		F = 41,
		H = 43,
		Z = 52,
		C = 54,
		Space = 65,
		F3 = 69,
		NumPad9 = 81,
		NumPad0 = 90,
		Home = 110,
		Up = 111,
		PageUp = 112,
		Left = 113,
		Right = 114,
		End = 115,
		Down = 116,
		MonoDown = Down,
		PageDown = 117,
		Next = PageDown,
		Delete = 119,
		Apps = 135,
	}
}
