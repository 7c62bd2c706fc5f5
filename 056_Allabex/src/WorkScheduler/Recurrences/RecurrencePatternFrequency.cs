namespace Allabex.WorkScheduler.Recurrences
{
	/// <summary>
	///     Summary description for RecurrenceFrequency.
	/// </summary>
	public enum RecurrencePatternFrequency
	{
		Daily,
		Weekly,
		Monthly,
		Yearly
	}
}
