namespace Allabex.Svod.Views.UI.User
{
    /// <summary>
    /// Data of the view's update form write permission request.
    /// </summary>
    public class UpdateFormWritePermissionEventArgs : EventArgs
    {
        public object Rights { get; set; }
    }
}
