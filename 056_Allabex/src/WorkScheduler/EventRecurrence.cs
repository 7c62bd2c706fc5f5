using System;

namespace Allabex.WorkScheduler
{
	/// <summary>
	/// Представляет класс с детальной информацией о повторении события
	/// </summary>
	[Serializable]
	public class EventRecurrence
	{
		#region Свойства

		/// <summary>
		/// Продолжительность события
		/// </summary>
		public TimeSpan OccurrenceDuration { get; set; }

		/// <summary>
		/// Дата и время начала события
		/// </summary>
		public DateTime OccurrenceStartTime { get; set; }

		/// <summary>
		/// Выбранный день Патерна
		/// </summary>
		public int PatternDayOfMonth { get; set; }

		/// <summary>
		/// Выбранный День из недели
		/// </summary>
		public RecurrencePatternDaysOfWeek PatternDaysOfWeek { get; set; }

		/// <summary>
		/// Формат повторения
		/// </summary>
		public RecurrencePatternFrequency PatternFrequency { get; set; }

		/// <summary>
		/// Интервал повторения
		/// </summary>
		public int PatternInterval { get; set; }

		/// <summary>
		/// Месяц в году для Паттерна
		/// </summary>
		public int PatternMonthOfYear { get; set; }

		/// <summary>
		/// Номер вхождения дня в месяце
		/// </summary>
		public RecurrencePatternOccurrenceOfDayInMonth PatternOccurrenceOfDayInMonth { get; set; }

		/// <summary>
		/// Тип патерна
		/// </summary>
		public RecurrencePatternType PatternType { get; set; }

		/// <summary>
		/// Дата окончания повторения
		/// </summary>
		public DateTime RangeEndDate { get; set; }

		/// <summary>
		/// Тип повторения
		/// </summary>
		public RecurrenceRangeLimit RangeLimit { get; set; }

		/// <summary>
		/// Максимальное кол-во повторений
		/// </summary>
		public int RangeMaxOccurrences { get; set; }

		/// <summary>
		/// ДАта старта повторения
		/// </summary>
		public DateTime RangeStartDate { get; set; }

		#endregion
	}
}
