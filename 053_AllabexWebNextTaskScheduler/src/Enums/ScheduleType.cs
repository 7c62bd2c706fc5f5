namespace Allabex.WebNext.TaskScheduler.Enums
{
	/// <summary>
	/// Kind of the schedule of a scheduled trigger, as the web client sends it
	/// </summary>
	public enum ScheduleType
	{
		/// <summary>
		/// Once
		/// </summary>
		OneTime = 0,
		/// <summary>
		/// Repeating
		/// </summary>
		Repetition = 1
	}
}
