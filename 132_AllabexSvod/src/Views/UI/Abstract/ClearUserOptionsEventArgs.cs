using System;

namespace Allabex.Svod.Views.UI.Abstract
{
    /// <summary>
    /// Delete the stored settings of the user <see cref="UserLink"/>.
    /// </summary>
    public class ClearUserOptionsEventArgs : EventArgs
    {
        public int UserLink { get; set; }
    }
}
