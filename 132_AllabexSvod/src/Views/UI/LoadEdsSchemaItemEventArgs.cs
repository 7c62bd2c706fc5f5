namespace Allabex.Svod.Views.UI
{
    /// <summary>
    /// Data of the view's load eds schema item request.
    /// </summary>
    public class LoadEdsSchemaItemEventArgs : EventArgs
    {
        public string ItemName { get; set; }

        public object Container { get; set; }

        public object SelectedOrganisationsBugets { get; set; }

        public object SelectedForms { get; set; }
    }
}
