namespace Allabex.Svod.Views.UI.Report.SavedForm
{
    /// <summary>
    /// Data of the view's sidewall visible request.
    /// </summary>
    public class SidewallVisibleEventArgs : EventArgs
    {
        public SidewallVisibleEventArgs()
        {
        }

        public SidewallVisibleEventArgs(object model)
        {
            Model = model;
        }

        public bool OnShown { get; set; }

        public object Model { get; set; }
    }
}
