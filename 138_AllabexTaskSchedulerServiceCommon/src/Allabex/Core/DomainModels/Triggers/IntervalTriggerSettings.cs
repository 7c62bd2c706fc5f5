namespace Allabex.Core.DomainModels.Triggers
{
    /// <summary>
    /// Settings of a trigger that fires again and again at an interval.
    /// </summary>
    public class IntervalTriggerSettings
    {
        /// <summary>Seconds between two firings.</summary>
        public int Interval { get; set; }
    }
}
