namespace Allabex.WebNext.TaskScheduler.Enums
{
	/// <summary>
	/// Unit a repeating schedule repeats in, as the web client sends it
	/// </summary>
	public enum FrequencyUnit
	{
		/// <summary>
		/// Daily
		/// </summary>
		Day = 0,
		/// <summary>
		/// Weekly
		/// </summary>
		Week = 1,
		/// <summary>
		/// Monthly
		/// </summary>
		Month = 2
	}
}
