using System;

namespace Allabex.Svod.Views.UI.Abstract
{
    /// <summary>
    /// Load the settings of the user <see cref="UserLink"/> from the database.
    /// </summary>
    public class LoadUserOptionsEventArgs : EventArgs
    {
        public int UserLink { get; set; }
    }
}
