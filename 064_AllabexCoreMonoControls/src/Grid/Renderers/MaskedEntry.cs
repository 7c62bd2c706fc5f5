using System;
using System.Text;
using Gtk;

namespace Allabex.Core.MonoControls.Grid.Renderers
{
	/// <summary>
	/// An entry that takes input through a mask: '#' and '9' take a digit, 'L' and '?' a letter,
	/// 'A' and 'a' a letter or digit, '&amp;' and 'C' any character; every other mask character is
	/// shown as it is. Unfilled places show the prompt character. TextChanged is raised when the
	/// last place has been filled, or when the text is set.
	/// </summary>
	public class MaskedEntry : Entry
	{
		private string m_mask = string.Empty;
		private char m_promptChar = '_';
		private bool m_updating;

		/// <summary>
		/// Raised when the masked text becomes complete (or is set from code).
		/// </summary>
		public event EventHandler TextChanged;

		public MaskedEntry()
		{
		}

		public string Mask
		{
			get { return m_mask; }
			set
			{
				m_mask = value ?? string.Empty;
				MaxLength = m_mask.Length;
				SetMaskedText(Text);
			}
		}

		public char PromptChar
		{
			get { return m_promptChar; }
			set { m_promptChar = value; }
		}

		/// <summary>
		/// The text; setting it fills the places of the mask with the characters given, in
		/// order, skipping characters a place does not take.
		/// </summary>
		public new string Text
		{
			get { return base.Text; }
			set
			{
				SetMaskedText(value);
				OnTextChanged();
			}
		}

		/// <summary>
		/// True when every place of the mask is filled.
		/// </summary>
		public bool IsComplete
		{
			get
			{
				string text = base.Text;
				for (int i = 0; i < m_mask.Length; i++)
				{
					if (IsPlace(m_mask[i]) && (i >= text.Length || text[i] == m_promptChar))
						return false;
				}

				return true;
			}
		}

		private static bool IsPlace(char maskChar)
		{
			return "#9L?Aa&C".IndexOf(maskChar) >= 0;
		}

		private static bool Accepts(char maskChar, char c)
		{
			switch (maskChar)
			{
				case '#':
				case '9':
					return char.IsDigit(c);
				case 'L':
				case '?':
					return char.IsLetter(c);
				case 'A':
				case 'a':
					return char.IsLetterOrDigit(c);
				default:
					return !char.IsControl(c);
			}
		}

		private void SetMaskedText(string value)
		{
			if (m_mask.Length == 0)
			{
				m_updating = true;
				base.Text = value ?? string.Empty;
				m_updating = false;
				return;
			}

			StringBuilder result = new StringBuilder(m_mask.Length);
			int source = 0;
			value = value ?? string.Empty;

			for (int i = 0; i < m_mask.Length; i++)
			{
				char maskChar = m_mask[i];
				if (!IsPlace(maskChar))
				{
					result.Append(maskChar);
					if (source < value.Length && value[source] == maskChar)
						source++;
					continue;
				}

				while (source < value.Length && !Accepts(maskChar, value[source]))
					source++;

				result.Append(source < value.Length ? value[source++] : m_promptChar);
			}

			m_updating = true;
			base.Text = result.ToString();
			m_updating = false;
		}

		protected override void OnInsertAtCursor(string str)
		{
			base.OnInsertAtCursor(str);
		}

		protected override void OnTextInserted(string text, ref int position)
		{
			if (m_updating || m_mask.Length == 0)
			{
				base.OnTextInserted(text, ref position);
				return;
			}

			// Typed characters overwrite the places from the cursor on, skipping the literals.
			StringBuilder current = new StringBuilder(base.Text);
			int pos = position;
			foreach (char c in text)
			{
				while (pos < m_mask.Length && !IsPlace(m_mask[pos]))
					pos++;

				if (pos >= m_mask.Length || !Accepts(m_mask[pos], c))
					break;

				current[pos++] = c;
			}

			while (pos < m_mask.Length && !IsPlace(m_mask[pos]))
				pos++;

			m_updating = true;
			base.Text = current.ToString();
			m_updating = false;
			position = pos;
			GLib.Idle.Add(() => { Position = pos; return false; });

			if (IsComplete)
				OnTextChanged();
		}

		protected override void OnTextDeleted(int start_pos, int end_pos)
		{
			if (m_updating || m_mask.Length == 0)
			{
				base.OnTextDeleted(start_pos, end_pos);
				return;
			}

			// Deleting clears the places (the literals stay).
			StringBuilder current = new StringBuilder(base.Text);
			int end = end_pos < 0 ? current.Length : Math.Min(end_pos, current.Length);
			for (int i = start_pos; i < end; i++)
			{
				if (IsPlace(m_mask[i]))
					current[i] = m_promptChar;
			}

			m_updating = true;
			base.Text = current.ToString();
			m_updating = false;
			GLib.Idle.Add(() => { Position = start_pos; return false; });
		}

		protected virtual void OnTextChanged()
		{
			if (TextChanged != null)
				TextChanged(this, EventArgs.Empty);
		}
	}
}
