using System.Collections.Generic;

namespace Allabex.Svod.Views.UI.User
{
    /// <summary>
    /// Data of the view's kill useres request.
    /// </summary>
    public class KillUseresEventArgs : EventArgs
    {
        /// <summary>
        /// Logins of the users whose sessions are ended.
        /// </summary>
        public List<string> Logins { get; set; }
    }
}
