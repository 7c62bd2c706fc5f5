/*
 * Wraps one MonoKeys value for a preview key-down event and splits it with bit masks into the key
 * code, the modifiers and the Alt, Control and Shift flags; IsInputKey is the only writable
 * member, left for handlers to set.
 */
using System;

namespace Allabex.Core.MonoControls
{
	public class MonoPreviewKeyDownEventArgs : EventArgs
	{
		private bool m_isInputKey;
		private readonly MonoKeys m_keyData;

		public MonoPreviewKeyDownEventArgs(MonoKeys keyData) { m_keyData = keyData; }

		public bool Alt
		{
			get { return (m_keyData & MonoKeys.Alt) == MonoKeys.Alt; }
		}

		public bool Control
		{
			get { return (m_keyData & MonoKeys.Control) == MonoKeys.Control; }
		}

		public bool IsInputKey
		{
			get { return m_isInputKey; }
			set { m_isInputKey = value; }
		}

		public MonoKeys KeyCode
		{
			get
			{
				// Bits outside the KeyCode mask are dropped, and a result that is not a named
				// MonoKeys member comes back as None.
				MonoKeys code = m_keyData & MonoKeys.KeyCode;
				if (!Enum.IsDefined(typeof (MonoKeys), code))
				{
					return MonoKeys.None;
				}
				return code;
			}
		}

		public MonoKeys KeyData
		{
			get { return m_keyData; }
		}

		public int KeyValue
		{
			// Keeps only the low 16 bits of the combined key data.
			get { return (int)m_keyData & 0xffff; }
		}

		public MonoKeys Modifiers
		{
			get { return m_keyData & MonoKeys.Modifiers; }
		}

		public bool Shift
		{
			get { return (m_keyData & MonoKeys.Shift) == MonoKeys.Shift; }
		}
	}
}
