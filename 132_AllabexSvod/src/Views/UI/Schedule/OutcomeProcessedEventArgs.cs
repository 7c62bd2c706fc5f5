namespace Allabex.Svod.Views.UI.Schedule
{
    /// <summary>
    /// Data of the view's outcome processed request.
    /// </summary>
    public class OutcomeProcessedEventArgs : EventArgs
    {
        public object OutcomeInfo { get; set; }
    }
}
