namespace Allabex.WorkScheduler.Recurrences
{
	/// <summary>
	///     Occurrence of day in a month. Like as (First/Second/Third/Fourth/Last) day of month.
	/// </summary>
	public enum RecurrencePatternOccurrenceOfDayInMonth
	{
		None,
		First,
		Second,
		Third,
		Fourth,
		Last
	}
}
