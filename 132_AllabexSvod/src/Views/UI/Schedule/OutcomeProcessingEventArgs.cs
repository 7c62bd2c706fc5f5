namespace Allabex.Svod.Views.UI.Schedule
{
    /// <summary>
    /// Data of the view's outcome processing request.
    /// </summary>
    public class OutcomeProcessingEventArgs : EventArgs
    {
        public object OutcomeInfo { get; set; }
    }
}
