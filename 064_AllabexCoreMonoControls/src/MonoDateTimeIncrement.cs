using System;
using System.Globalization;

namespace Allabex.Core.MonoControls
{
	public class MonoDateTimeIncrement
	{
		#region Contructors

		public MonoDateTimeIncrement()
		{
		}

		public MonoDateTimeIncrement(int years, int months, int days,
			int hours, int minutes, int seconds, int milliseconds)
		{
			// Only non-negative parts are stored. Direction comes from AdjustDateTime's up flag.
			if (years < 0 || months < 0 || days < 0 || hours < 0 || minutes < 0 ||
				seconds < 0 || milliseconds < 0) {
				throw new System.NotSupportedException("LE_NotSupportedException_2");
			}

			this.years = years;
			this.months = months;
			this.days = days;
			this.hours = hours;
			this.minutes = minutes;
			this.seconds = seconds;
			this.milliseconds = milliseconds;
		}

		#endregion

		#region Parse

		/// <summary>
		/// Converts the passed string value to a <see cref="MonoDateTimeIncrement">MonoDateTimeIncrement</see> object.
		/// </summary>
		/// <param name="value">String value to convert.</param>
		/// <returns>Converted <see cref="MonoDateTimeIncrement">MonoDateTimeIncrement</see> object></returns>
		public static MonoDateTimeIncrement Parse(string value)
		{
			// Null gives null rather than a zero increment. Blank text gives a zero increment.
			if (value == null)
				return null;

			// trim the value
			string trimmedValue = value.Trim();

			// if it's an empty string, then it's a reset of the date/time increments
			if (trimmedValue.Length == 0)
				return new MonoDateTimeIncrement();

			// get the list separator from the current culture;
			// validation happens in the constructor
			//
			string listSeparator = CultureInfo.CurrentCulture.TextInfo.ListSeparator;

			// split the passed string into individual numeric values;
			// there can only be from 1 to 7 values
			//
			string[] vals = trimmedValue.Split(new char[] { listSeparator[0] });
			// Fewer than seven values fill from years onward, and the rest stay zero. For example,
			// "1,2" means 1 year and 2 months.
			if (vals.Length > 7) { throw new FormatException("LE_FormatException_1"); }

			// initialize array with 0's and parse the non-empty values
			int[] intVals = new int[7];

			try
			{
				// An empty item, as in "1,,2", fails int.Parse and throws FormatException like any
				// other bad or out-of-range number.
				for (int i = 0; i < vals.Length; i++)
					intVals[i] = int.Parse(vals[i]);
			}
			catch
			{
				throw new FormatException("LE_FormatException_1");
			}

			// Negative numbers parse, but the constructor rejects them with NotSupportedException
			// rather than FormatException.
			return new MonoDateTimeIncrement(
						intVals[0], intVals[1], intVals[2], intVals[3], intVals[4], intVals[5],
						intVals[6]);
		}

		#endregion

		#region Fields

		private int years;
		private int months;
		private int days;
		private int hours;
		private int minutes;
		private int seconds;
		private int milliseconds;

		#endregion

		#region Public Properties

		/// <summary>
		/// Gets or sets the number of years to increment the <see cref="MonoDateTimeIncrement"/> by
		/// </summary>
		[System.ComponentModel.DefaultValue(0)]
		public int Years
		{
			get { return this.years; }
			set
			{
				if (value < 0)
					throw new System.NotSupportedException("LE_NotSupportedException_3");

				this.years = value;
			}
		}

		/// <summary>
		/// Gets or sets the number of months to increment the <see cref="MonoDateTimeIncrement"/> by
		/// </summary>
		[System.ComponentModel.DefaultValue(0)]
		public int Months
		{
			get { return this.months; }
			set
			{
				if (value < 0)
					throw new System.NotSupportedException("LE_NotSupportedException_3");

				this.months = value;
			}
		}

		/// <summary>
		/// Gets or sets the number of days to increment the <see cref="MonoDateTimeIncrement"/> by.
		/// </summary>
		[System.ComponentModel.DefaultValue(0)]
		public int Days
		{
			get { return this.days; }
			set
			{
				if (value < 0)
					throw new System.NotSupportedException("LE_NotSupportedException_3");

				this.days = value;
			}
		}

		/// <summary>
		/// Gets or sets the number of hours to increment the <see cref="MonoDateTimeIncrement"/> by.
		/// </summary>
		[System.ComponentModel.DefaultValue(0)]
		public int Hours
		{
			get { return this.hours; }
			set
			{
				if (value < 0)
					throw new System.NotSupportedException("LE_NotSupportedException_3");

				this.hours = value;
			}
		}

		/// <summary>
		/// Gets or sets the number of minutes to increment the <see cref="MonoDateTimeIncrement"/> by.
		/// </summary>
		[System.ComponentModel.DefaultValue(0)]
		public int Minutes
		{
			get { return this.minutes; }
			set
			{
				if (value < 0)
					throw new System.NotSupportedException("LE_NotSupportedException_3");

				this.minutes = value;
			}
		}

		/// <summary>
		/// Gets or sets the number of seconds to increment the <see cref="MonoDateTimeIncrement"/> by.
		/// </summary>
		[System.ComponentModel.DefaultValue(0)]
		public int Seconds
		{
			get { return this.seconds; }
			set
			{
				if (value < 0)
					throw new System.NotSupportedException("LE_NotSupportedException_3");

				this.seconds = value;
			}
		}

		/// <summary>
		/// Gets or sets the number of milliseconds to increment the <see cref="MonoDateTimeIncrement"/> by.
		/// </summary>
		[System.ComponentModel.DefaultValue(0)]
		public int Milliseconds
		{
			get { return this.milliseconds; }
			set
			{
				if (value < 0)
					throw new System.NotSupportedException("LE_NotSupportedException_3");

				this.milliseconds = value;
			}
		}

		/// <summary>
		/// Gets a flag indicating whether the increment values are zero
		/// </summary>
		[System.ComponentModel.Browsable(false)]
		public bool IsZero
		{
			get {
				return	this.years == 0 &&
						this.months == 0 &&
						this.days == 0 &&
						this.hours == 0 &&
						this.minutes == 0 &&
						this.seconds == 0 &&
						this.milliseconds == 0;
			}
		}

		#endregion

		#region Public Methods

		/// <summary>
		/// Returns a value indicating whether the passed object is equal to the current instance
		/// </summary>
		/// <param name="obj">Object that is being compared with the current instance</param>
		/// <returns><b>True</b> if passed object equals the current instance; otherwise, <b>false</b>.</returns>
		public override bool Equals(object obj)
		{
			if (Object.ReferenceEquals(this, obj))
				return true;

			MonoDateTimeIncrement dtiObj = obj as MonoDateTimeIncrement;

			if (dtiObj == null ||
				this.Years != dtiObj.Years ||
				this.Months != dtiObj.Months ||
				this.Days != dtiObj.Days ||
				this.Hours != dtiObj.Hours ||
				this.Minutes != dtiObj.Minutes ||
				this.Seconds != dtiObj.Seconds)
				return false;

			return (this.Milliseconds == dtiObj.Milliseconds) ? true : false;
		}

		/// <summary>
		/// Returns a hashcode for this instance.
		/// </summary>
		/// <returns>A hashcode for this instance, suitable for use in hashing algorithms and data structures like a hashtable.</returns>
		public override int GetHashCode()
		{
			// Shifted fields overlap, so unequal instances can share a hash. Equal instances
			// always hash alike, because only the fields compared by Equals are used. Instances
			// are mutable, so a changed key no longer hashes as before.
			return	this.years.GetHashCode() |
					(this.months.GetHashCode() << 8) |
					(this.days.GetHashCode() << 16) |
					(this.hours.GetHashCode() << 24) |
					this.minutes.GetHashCode() |
					(this.seconds.GetHashCode() << 8) |
					(this.milliseconds.GetHashCode() << 16);
		}

		/// <summary>
		/// Returns a string that represents the current state of the instance.
		/// </summary>
		/// <returns>A <see cref="string">string</see> that represents the current state of 
		/// the instance.</returns>
		public override string ToString()
		{
			// Prints a space after each separator. Parse accepts this, because int.Parse allows
			// surrounding whitespace, so ToString and Parse round-trip.
			return string.Format("{1}{0} {2}{0} {3}{0} {4}{0} {5}{0} {6}{0} {7}",
							CultureInfo.CurrentCulture.TextInfo.ListSeparator[0],
							this.years,
							this.months,
							this.days,
							this.hours,
							this.minutes,
							this.seconds,
							this.milliseconds);
		}

		public System.DateTime AdjustDateTime(bool up, DateTime date)
		{
			// Every field is non-negative, so negating it cannot overflow.
			int	mult = (up) ? 1 : -1;
			
			try {
				// Years go first, then months, each step clamping the day to the target month's
				// length. For example, 29 Feb 2024 plus one year and one month gives 28 Feb 2025
				// and then 28 Mar 2025. Moving down uses the same order, so a step down does not
				// always undo a step up: 31 Mar minus one month is 29 Feb, and plus one month
				// again is 29 Mar.
				DateTime	result = date.AddYears(this.years * mult);
				result = result.AddMonths(this.months * mult);
				result = result.AddDays(this.days * mult);
				result = result.AddHours(this.hours * mult);
				result = result.AddMinutes(this.minutes * mult);
				result = result.AddSeconds(this.seconds * mult);

				return result.AddMilliseconds(this.Milliseconds * mult);
			}
			catch (ArgumentOutOfRangeException) {
				// Any step that would pass the calendar's limits clamps to the limit in the
				// direction of travel, instead of throwing.
				return (up) ? DateTime.MaxValue : DateTime.MinValue;
			}
		}

		/// <summary>
		/// Used by design-time serializers to determine whether the instance 
		/// has information to serialize.
		/// </summary>
		/// <returns>Returns <b>true</b> if the instance has information to serialize.</returns>
		public bool ShouldSerialize()
		{
			// An all-zero increment matches the parameterless constructor and Reset, so there is
			// nothing to write.
			return !this.IsZero;
		}

		/// <summary>
		/// Resets the values of the <see cref="MonoDateTimeIncrement"/> to zero.
		/// </summary>
		public void Reset()
		{
			this.years = this.months = this.days = this.hours = this.minutes = 
				this.seconds = this.milliseconds = 0;
		}
		#endregion
	}
}
