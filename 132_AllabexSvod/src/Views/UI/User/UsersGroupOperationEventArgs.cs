using System.Collections.Generic;

namespace Allabex.Svod.Views.UI.User
{
    /// <summary>
    /// Data of the view's users group operation request.
    /// </summary>
    public class UsersGroupOperationEventArgs : EventArgs
    {
        public List<int> UserLinks { get; set; }

        public string Code { get; set; }
    }
}
