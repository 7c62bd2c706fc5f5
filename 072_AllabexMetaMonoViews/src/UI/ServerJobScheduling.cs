/*
 * Holds one job schedule as plain mutable state: each property reads or writes only its own
 * backing field, with no checks. Nothing ties StartDate to EndDate or FreqType to the interval
 * fields, so callers must keep them consistent. A new instance has FreqType and FreqSubDayType
 * equal to 0, which matches no named member until set.
 */
namespace Allabex.Meta.MonoViews.UI
{
	public class ServerJobScheduling
	{
		/// <summary>
		/// Members carry explicit, distinct power-of-two values, so a stored or compared value is
		/// that number, not the declaration order.
		/// </summary>
		public enum FreqTypes
		{
			Day = 4,
			Week = 8,
			Month = 16
		}

		/// <summary>
		/// The values 1, 4 and 8 are set explicitly; 2 is not a member.
		/// </summary>
		public enum FreqSubDayTypes
		{
			Once = 1,
			Minute = 0x4,
			Hour = 0x8
		}

		private int id;

		private string name;

		private bool enabled;

		private FreqTypes freqType;

		private FreqSubDayTypes freqSubDayType;

		private int freqSubDayInterval;

		private int freqInterval;

		private int freqRecurrenceFactor;

		private int freqRelativeInterval;

		private System.DateTime startDate;

		private System.DateTime endDate;

		private bool continuity;

		public int Id
		{
			get
			{
				return id;
			}

			set
			{
				id = value;
			}
		}

		public string Name
		{
			get
			{
				return name;
			}

			set
			{
				name = value;
			}
		}

		public bool Enabled
		{
			get
			{
				return enabled;
			}

			set
			{
				enabled = value;
			}
		}

		public FreqTypes FreqType
		{
			get
			{
				return freqType;
			}

			set
			{
				freqType = value;
			}
		}

		public FreqSubDayTypes FreqSubDayType
		{
			get
			{
				return freqSubDayType;
			}

			set
			{
				freqSubDayType = value;
			}
		}

		public int FreqSubDayInterval
		{
			get
			{
				return freqSubDayInterval;
			}

			set
			{
				freqSubDayInterval = value;
			}
		}


		public int FreqInterval
		{
			get
			{
				return freqInterval;
			}

			set
			{
				freqInterval = value;
			}
		}


		public int FreqRecurrenceFactor
		{
			get
			{
				return freqRecurrenceFactor;
			}

			set
			{
				freqRecurrenceFactor = value;
			}
		}


		public int FreqRelativeInterval
		{
			get
			{
				return freqRelativeInterval;
			}

			set
			{
				freqRelativeInterval = value;
			}
		}


		public System.DateTime StartDate
		{
			get
			{
				return startDate;
			}

			set
			{
				startDate = value;
			}
		}


		public System.DateTime EndDate
		{
			get
			{
				return endDate;
			}

			set
			{
				endDate = value;
			}
		}


		public bool Continuity
		{
			get
			{
				return continuity;
			}

			set
			{
				continuity = value;
			}
		}

		/// <summary>
		/// Sets nothing: strings stay null, numbers zero, dates DateTime.MinValue and flags false.
		/// </summary>
		public ServerJobScheduling()
		{
		}
	}
}
