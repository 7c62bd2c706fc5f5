using Allabex.WorkScheduler;
using System;
using System.Xml.Serialization;

namespace Allabex.Core.Scheduling
{
	/// <summary>
	/// Represents a daily frequency for scheduling.
	/// </summary>
	[Serializable]
	public class DailyFrequency
	{
		#region Construction

		/// <summary>
		/// Default constructor for xml serializer.
		/// </summary>
		protected DailyFrequency()
		{
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="DailyFrequency"/> class.
		/// </summary>
		/// <param name="startTime">Time to occur.</param>
		public DailyFrequency(TimeSpan startTime)
		{
			// Once-at runs at startTime only, and LastTime starts at that time.
			m_occursType = Occurs.OnceAt;
			m_startTime = startTime;
			m_lastTime = startTime;
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="DailyFrequency"/> class.
		/// </summary>
		/// <param name="quantity">Quantity to recur every.</param>
		/// <param name="unit">Time unit to recur every.</param>
		/// <param name="startTime">Start time within the day.</param>
		/// <param name="endTime">End time within the day.</param>
		public DailyFrequency(int quantity, TimeUnit unit, TimeSpan startTime, TimeSpan endTime)
		{
			// Repeats every quantity units between startTime and endTime; LastTime starts at
			// startTime, so the grid is aligned to the start.
			m_occursType = Occurs.Every;
			m_quantity = quantity;
			m_unit = unit;
			m_startTime = startTime;
			m_endTime = endTime;
			m_lastTime = startTime;
		}

		#endregion

		#region Methods

		/// <summary>
		/// Get next available appoint time.
		/// </summary>
		/// <param name="nowTime"> now time.</param>

		/// <returns>Returns next appoint time.</returns>
		public TimeSpan NextAppointTime(TimeSpan nowTime)
		{
			TimeSpan result;
			// Three seconds of slack keep a run that comes just before StartTime inside the
			// repeating window.
			if (OccursType != Occurs.OnceAt && nowTime + TimeSpan.FromSeconds(3.0) >= StartTime && nowTime <= EndTime)
			{
				TimeSpan interval = Unit == TimeUnit.Hour ? TimeSpan.FromHours(Quantity) : (Unit == TimeUnit.Minute ? TimeSpan.FromMinutes(Quantity) : TimeSpan.FromSeconds(Quantity));
				// Aligns to the grid from LastTime. Example: interval 15 min, LastTime 10:00, now
				// 10:07 gives 10:07 + 15 - 7 = 10:15.
				result = nowTime + interval - TimeSpan.FromTicks((nowTime - LastTime).Ticks % interval.Ticks); ;
				if (result > EndTime)
					result = TimeSpan.MaxValue;
			}
			else
			{
				// TimeSpan.MaxValue means no more runs today; the caller then moves on to a later
				// day.
				result = StartTime - nowTime < TimeSpan.FromSeconds(3.0d) ? TimeSpan.MaxValue : StartTime;
			}

			// Keeps only the time of day so the next call aligns within a single day.
			LastTime = result.Subtract(new TimeSpan(result.Days, 0, 0, 0));
			return result;

		}

		#endregion
		#region Enums

		/// <summary>
		/// Indicates whether or not to occur once at a specific time
		/// or occur every x with a start and end time.
		/// </summary>
		public enum Occurs
		{
			/// <summary>
			/// Occur once at a specific time.
			/// </summary>
			OnceAt,

			/// <summary>
			/// Occur every x with a start and end time.
			/// </summary>
			Every,
		}

		/// <summary>
		/// Indecates unit for recurrence.
		/// </summary>
		public enum TimeUnit
		{
			/// <summary>
			/// Recur every second.
			/// </summary>
			Second,
			/// <summary>
			/// Recur every minute.
			/// </summary>
			Minute,
			/// <summary>
			/// Recur every hour.
			/// </summary>
			Hour
		}
		#endregion

		#region Properties

		/// <summary>
		/// Gets or sets the quantity for the recurrence.
		/// </summary>
		public int Quantity
		{
			get { return m_quantity; }
			set { m_quantity = value; }
		}

		/// <summary>
		/// Gets or sets the time unit for the recurrence.
		/// </summary>
		public TimeUnit Unit
		{
			get { return m_unit; }
			set { m_unit = value; }
		}

		/// <summary>
		/// Gets or sets the start time. When OccursType is OccursOnceAt
		/// this is the time the event occurs.
		/// </summary>
		[XmlIgnore]
		public TimeSpan StartTime
		{
			get { return m_startTime; }
			set { m_startTime = value; }
		}

		/// <summary>
		/// Proxy property for serializing StartTime.
		/// </summary>
		[XmlElement("StartTime", DataType = "duration")]
		public string XmlStartTime
		{
			get { return m_startTime.ToString(); }
			set { m_startTime = TimeSpan.Parse(value); }
		}

		/// <summary>
		/// Gets or sets the end time if OccursType is MultipleTimes.
		/// </summary>
		[XmlIgnore]
		public TimeSpan EndTime
		{
			get { return m_endTime; }
			set { m_endTime = value; }
		}

		/// <summary>
		/// Proxy property for serializing EndTime.
		/// </summary>
		[XmlElement("EndTime", DataType = "duration")]
		public string XmlEndTime
		{
			get { return m_endTime.ToString(); }
			set { m_endTime = TimeSpan.Parse(value); }
		}

		/// <summary>
		/// Gets or sets the last time.
		/// </summary>
		[XmlIgnore]
		public TimeSpan LastTime
		{
			get { return m_lastTime; }
			set { m_lastTime = value; }
		}

		/// <summary>
		/// Proxy property for serializing LastTime.
		/// </summary>
		[XmlElement("LastTime", DataType = "duration")]
		public string XmlLastTime
		{
			get { return m_lastTime.ToString(); }
			set { m_lastTime = TimeSpan.Parse(value); }
		}


		/// <summary>
		/// Gets or sets the occurence type.
		/// </summary>
		public Occurs OccursType
		{
			get { return m_occursType; }
			set { m_occursType = value; }
		}
		#endregion

		#region Fields
		private Occurs m_occursType;
		private int m_quantity;
		private TimeUnit m_unit;
		private TimeSpan m_startTime;
		private TimeSpan m_endTime;
		private TimeSpan m_lastTime;
		#endregion
	}

	/// <summary>
	/// Represents event schedule that notifies the subscribers
	/// when the appointed times are arrived. The schedule period is day.
	/// </summary>
	[Serializable]
	public class DailySchedule : RecurringSchedule
	{
		#region Construction

		/// <summary>
		/// Default constructor for xml serializer.
		/// </summary>
		protected DailySchedule()
		{
		}

		public DailySchedule(int period, DateTime startDate)
			: this(period, new DailyFrequency(TimeSpan.Zero), startDate, DateTime.MaxValue)
		{
		}

		public DailySchedule(int period, DailyFrequency dailyFrequency, DateTime startDate)
			: this(period, dailyFrequency, startDate, DateTime.MaxValue)
		{
		}

		public DailySchedule(int period, DailyFrequency dailyFrequency, DateTime startDate, DateTime endDate)
			: base(period, FrequencyUnit.Daily, dailyFrequency, startDate, endDate)
		{
		}

		#endregion

		#region Methods

		/// <summary>
		/// Get next available appoint time.
		/// </summary>
		/// <param name="now"> now time.</param>

		/// <returns>Returns next appoint time.</returns>
		public override DateTime NextAppointTime(DateTime now)
		{
			// MaxValue means there is no further run.
			DateTime result = DateTime.MaxValue;
			if (now <= EndDate)
			{
				TimeSpan startTime = DailyFrequency.StartTime;
				TimeSpan diff;
				if (now < StartDate)
				{
					// Before the start date, the first run is on the start date at the start time.
					diff = TimeSpan.FromDays((StartDate.Date - now.Date).Days) + startTime;
				}
				else
				{
					// Runs happen only on days a whole number of periods after the start date.
					int mod = Math.Abs((now.Date - StartDate.Date).Days % Period);
					if (mod == 0)
					{
						TimeSpan nowTime = now.TimeOfDay;
						TimeSpan nextTime = DailyFrequency.NextAppointTime(nowTime);
						if (nextTime != TimeSpan.MaxValue)
							diff = nextTime;
						else
							diff = TimeSpan.FromDays(Period) + startTime;

					}
					else
					{
						// Example: period 3, two days past a run day gives mod 2, so the next run
						// is in 1 day.
						diff = TimeSpan.FromDays(Period - mod) + startTime;
					}
				}
				result = now.Date.Add(diff);
			}
			// A run computed past EndDate is turned into no run.
			return result <= EndDate ? result : DateTime.MaxValue;
		}

		#endregion
	}
}
