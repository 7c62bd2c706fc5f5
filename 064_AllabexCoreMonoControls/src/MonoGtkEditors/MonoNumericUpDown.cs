using System;
using System.ComponentModel;
using System.Globalization;

namespace Allabex.Core.MonoControls.MonoGtkEditors
{
	/// <summary>
	/// A spin box for a number between Minimum and Maximum: the up and down buttons add and
	/// subtract Increment, and typed text becomes the Value once it is validated (Enter, focus
	/// leaving, or Value being read).
	/// </summary>
	public class MonoNumericUpDown : MonoUpDownBase, ISupportInitialize
	{
		private static readonly object EVENT_VALUECHANGED = new object();

		private decimal m_value;
		private decimal m_minimum;
		private decimal m_maximum = 100m;
		private decimal m_increment = 1m;
		private int m_decimalPlaces;
		private bool m_thousandsSeparator;
		private bool m_initializing;

		public MonoNumericUpDown()
		{
			UpButtonClicked += (sender, e) => UpButton();
			DownButtonClicked += (sender, e) => DownButton();
			TextChanged += (sender, e) =>
			{
				if (!ChangingText)
					UserEdit = true;
			};
			UpdateEditText();
		}

		public event EventHandler ValueChanged
		{
			add { Events.AddHandler(EVENT_VALUECHANGED, value); }
			remove { Events.RemoveHandler(EVENT_VALUECHANGED, value); }
		}

		/// <summary>
		/// The number; it must lie between Minimum and Maximum.
		/// </summary>
		public decimal Value
		{
			get
			{
				if (UserEdit)
					ValidateEditText();

				return m_value;
			}
			set
			{
				if (!m_initializing && (value < m_minimum || value > m_maximum))
					throw new ArgumentOutOfRangeException("value", value, "Value must lie between Minimum and Maximum.");

				if (m_value != value)
				{
					m_value = value;
					OnValueChanged(EventArgs.Empty);
				}

				UpdateEditText();
			}
		}

		public decimal Minimum
		{
			get { return m_minimum; }
			set
			{
				m_minimum = value;
				if (m_maximum < value)
					m_maximum = value;
				Value = Constrain(m_value);
			}
		}

		public decimal Maximum
		{
			get { return m_maximum; }
			set
			{
				m_maximum = value;
				if (m_minimum > value)
					m_minimum = value;
				Value = Constrain(m_value);
			}
		}

		public decimal Increment
		{
			get { return m_increment; }
			set
			{
				if (value < 0)
					throw new ArgumentOutOfRangeException("value");

				m_increment = value;
			}
		}

		public int DecimalPlaces
		{
			get { return m_decimalPlaces; }
			set
			{
				if (value < 0 || value > 99)
					throw new ArgumentOutOfRangeException("value");

				m_decimalPlaces = value;
				UpdateEditText();
			}
		}

		public bool ThousandsSeparator
		{
			get { return m_thousandsSeparator; }
			set
			{
				m_thousandsSeparator = value;
				UpdateEditText();
			}
		}

		public void BeginInit()
		{
			m_initializing = true;
		}

		public void EndInit()
		{
			m_initializing = false;
			Value = Constrain(m_value);
		}

		public override void UpButton()
		{
			if (UserEdit)
				ValidateEditText();

			Value = Constrain(m_value + m_increment);
		}

		public override void DownButton()
		{
			if (UserEdit)
				ValidateEditText();

			Value = Constrain(m_value - m_increment);
		}

		/// <summary>
		/// Shows the value with DecimalPlaces decimals (and group separators when
		/// ThousandsSeparator is on).
		/// </summary>
		protected override void UpdateEditText()
		{
			ChangingText = true;
			Text = m_value.ToString((m_thousandsSeparator ? "N" : "F") + m_decimalPlaces.ToString(CultureInfo.InvariantCulture), CultureInfo.CurrentCulture);
			ChangingText = false;
			UserEdit = false;
		}

		/// <summary>
		/// Takes the typed text as the value (kept between Minimum and Maximum); text that is not
		/// a number leaves the value as it was.
		/// </summary>
		protected override void ValidateEditText()
		{
			decimal parsed;
			UserEdit = false;

			if (decimal.TryParse(Text, NumberStyles.Number, CultureInfo.CurrentCulture, out parsed))
				Value = Constrain(parsed);
			else
				UpdateEditText();
		}

		protected virtual void OnValueChanged(EventArgs e)
		{
			EventHandler handler = (EventHandler)Events[EVENT_VALUECHANGED];
			if (handler != null)
				handler(this, e);
		}

		private decimal Constrain(decimal value)
		{
			return Math.Max(m_minimum, Math.Min(m_maximum, value));
		}
	}
}
