using System;

namespace Allabex.Core.MonoControls
{
	/// <summary>
	/// Makes MonoKeys from a GDK key event: the key of the first keyboard group without modifiers
	/// (so a letter reads the same on every layout), with Shift, Control and Alt as the modifier bits.
	/// </summary>
	public static class MonoKeysConverter
	{
		public static MonoKeys FromGdk(Gdk.EventKey e)
		{
			uint keyval;
			int group, level;
			Gdk.ModifierType consumed;
			if (!Gdk.Keymap.Default.TranslateKeyboardState(e.HardwareKeycode, 0, 0, out keyval, out group, out level, out consumed))
				keyval = e.KeyValue;
			return FromKeyval(keyval, e.State);
		}

		/// <summary>
		/// The character KeyPress gets for a key: '\r' for Enter, '\t' for Tab, the control character
		/// of a letter held with Control (Ctrl+E is 5), else the character the key types.
		/// </summary>
		public static char KeyChar(Gdk.EventKey e)
		{
			MonoKeys key = FromGdk(e);
			MonoKeys code = key & MonoKeys.KeyCode;
			if (key == MonoKeys.Return)
				return '\r';
			if (code == MonoKeys.Tab)
				return '\t';
			if ((key & (MonoKeys.Control | MonoKeys.Alt)) == MonoKeys.Control && code >= MonoKeys.A && code <= MonoKeys.Z)
				return (char)(code - MonoKeys.A + 1);
			return (char)Gdk.Keyval.ToUnicode(e.KeyValue);
		}

		public static MonoKeys FromKeyval(uint keyval, Gdk.ModifierType state)
		{
			MonoKeys key = KeyCode(Gdk.Keyval.ToUpper(keyval));
			if ((state & Gdk.ModifierType.ShiftMask) != 0) key |= MonoKeys.Shift;
			if ((state & Gdk.ModifierType.ControlMask) != 0) key |= MonoKeys.Control;
			if ((state & Gdk.ModifierType.Mod1Mask) != 0) key |= MonoKeys.Alt;
			return key;
		}

		private static MonoKeys KeyCode(uint keyval)
		{
			if ((keyval >= '0' && keyval <= '9') || (keyval >= 'A' && keyval <= 'Z'))
				return (MonoKeys)keyval;
			if (keyval >= (uint)Gdk.Key.KP_0 && keyval <= (uint)Gdk.Key.KP_9)
				return MonoKeys.NumPad0 + (int)(keyval - (uint)Gdk.Key.KP_0);
			if (keyval >= (uint)Gdk.Key.F1 && keyval <= (uint)Gdk.Key.F24)
				return (MonoKeys)(112 + keyval - (uint)Gdk.Key.F1);
			switch ((Gdk.Key)keyval)
			{
				case Gdk.Key.BackSpace: return MonoKeys.Back;
				case Gdk.Key.Tab: case Gdk.Key.ISO_Left_Tab: return MonoKeys.Tab;
				case Gdk.Key.Return: case Gdk.Key.KP_Enter: return MonoKeys.Return;
				case Gdk.Key.Escape: return MonoKeys.Escape;
				case Gdk.Key.space: return MonoKeys.Space;
				case Gdk.Key.Page_Up: case Gdk.Key.KP_Page_Up: return MonoKeys.PageUp;
				case Gdk.Key.Page_Down: case Gdk.Key.KP_Page_Down: return MonoKeys.PageDown;
				case Gdk.Key.End: case Gdk.Key.KP_End: return MonoKeys.End;
				case Gdk.Key.Home: case Gdk.Key.KP_Home: return MonoKeys.Home;
				case Gdk.Key.Left: case Gdk.Key.KP_Left: return MonoKeys.Left;
				case Gdk.Key.Up: case Gdk.Key.KP_Up: return MonoKeys.Up;
				case Gdk.Key.Right: case Gdk.Key.KP_Right: return MonoKeys.Right;
				case Gdk.Key.Down: case Gdk.Key.KP_Down: return MonoKeys.Down;
				case Gdk.Key.Delete: case Gdk.Key.KP_Delete: return MonoKeys.Delete;
				case Gdk.Key.Menu: return MonoKeys.Apps;
				case Gdk.Key.bracketright: return MonoKeys.OemCloseBrackets;
			}
			return MonoKeys.None;
		}
	}
}
