namespace Allabex.Core.Views.ViewStates.TaskScheduler
{
    /// <summary>
    /// Where the task scheduler is: the computer's name (empty for this computer), and whether the
    /// user confirmed the choice.
    /// </summary>
    public class RemoteConnectionViewState : IViewState
    {
        public string HostName { get; set; }

        public bool DialogResult { get; set; }
    }
}
