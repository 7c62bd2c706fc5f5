using System;

namespace Allabex.Core.Scheduling
{
	/// <summary>
	/// Represents onday of month.
	/// </summary>
	[Serializable]
	public class DayOfMonth
	{
		#region Construction

		/// <summary>
		/// Default constructor for xml serializer.
		/// </summary>
		protected DayOfMonth()
		{
		}

		/// <summary>
		/// Picks a fixed day number of the month.
		/// </summary>
		public DayOfMonth(int day)
		{
			m_dayMode = DayModeEnum.NumberOfDay;
			m_numberOfDay = day;
		}

		/// <summary>
		/// Picks a day by order and kind, for example the last weekday.
		/// </summary>
		public DayOfMonth(DayOrderEnum dayOrder, DayKindEnum dayKind)
		{
			m_dayMode = DayModeEnum.KindOfDay;
			m_dayKind = dayKind;
			m_dayOrder = dayOrder;
		}

		#endregion

		#region Properties

		public DayModeEnum DayMode
		{
			get { return m_dayMode; }
			set { m_dayMode = value; }
		}

		public int NumberOfDay
		{
			get { return m_numberOfDay; }
			set { m_numberOfDay = value; }
		}

		public DayOrderEnum DayOrder
		{
			get { return m_dayOrder; }
			set { m_dayOrder = value; }
		}

		public DayKindEnum DayKind
		{
			get { return m_dayKind; }
			set { m_dayKind = value; }
		}

		#endregion

		#region Enum

		/// <summary>
		/// Represents a day of week.
		/// </summary>
		public enum DayKindEnum
		{
			/// <summary>
			/// Monday.
			/// </summary>
			Monday,
			/// <summary>
			/// Tuesday.
			/// </summary>
			Tuesday,
			/// <summary>
			/// Wednesday.
			/// </summary>
			Wednesday,
			/// <summary>
			/// Thursday.
			/// </summary>
			Thursday,
			/// <summary>
			/// Friday.
			/// </summary>
			Friday,
			/// <summary>
			/// Saturday.
			/// </summary>
			Saturday,
			/// <summary>
			/// Sunday.
			/// </summary>
			Sunday,
			/// <summary>
			/// Day.
			/// </summary>
			Day,
			/// <summary>
			/// Weekday.
			/// </summary>
			Weekday,
			/// <summary>
			/// WeekendDay.
			/// </summary>
			WeekendDay
		}

		/// <summary>
		/// Represents the mode for selecting the day of month.
		/// </summary>
		public enum DayModeEnum
		{
			NumberOfDay,
			KindOfDay
		}

		/// <summary>
		/// Represents the order of the day of month.
		/// </summary>
		public enum DayOrderEnum
		{
			/// <summary>
			/// First.
			/// </summary>
			First,
			/// <summary>
			/// Second
			/// </summary>
			Second,
			/// <summary>
			/// Third.
			/// </summary>
			Third,
			/// <summary>
			/// Fourth.
			/// </summary>
			Fourth,
			/// <summary>
			/// Last.
			/// </summary>
			Last
		}

		#endregion

		#region Fields

		private DayModeEnum m_dayMode;
		private int m_numberOfDay;
		private DayOrderEnum m_dayOrder;
		private DayKindEnum m_dayKind;

		#endregion
	}
}
