namespace Allabex.Svod.Views.ViewStates.Selection
{
    /// <summary>
    /// Data of the view's open organization route list request.
    /// </summary>
    public class OpenOrganizationRouteListEventArgs : EventArgs
    {
        public Allabex.Svod.Views.ViewStates.ReportFilterViewState ViewState { get; set; }

        public int OrganizationLink { get; set; }
    }
}
