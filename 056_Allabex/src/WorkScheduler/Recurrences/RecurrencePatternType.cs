namespace Allabex.WorkScheduler.Recurrences
{
	/// <summary>
	///     Summary description for RecurrencePatternType.
	/// </summary>
	public enum RecurrencePatternType
	{
		Explicit,
		Calculated
	}
}
