namespace Allabex.WorkScheduler.Recurrences
{
	/// <summary>
	///     Summary description for RecurrenceRange.
	/// </summary>
	public enum RecurrenceRangeLimit
	{
		NoLimit,
		LimitByNumberOfOccurrences,
		LimitByDate
	}
}
