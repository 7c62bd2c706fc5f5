namespace Allabex.Svod.Views.UI.Report.SavedForm
{
    /// <summary>
    /// Data of the view's parametrized request.
    /// </summary>
    public class ParametrizedEventArgs : EventArgs
    {
        public object Params { get; set; }
    }
}
