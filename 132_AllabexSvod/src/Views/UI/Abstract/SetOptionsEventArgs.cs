using System;
using System.Collections.Generic;

namespace Allabex.Svod.Views.UI.Abstract
{
    /// <summary>
    /// Save the options <see cref="Settings"/> (option code and value).
    /// </summary>
    public class SetOptionsEventArgs : EventArgs
    {
        public Dictionary<string, object> Settings { get; set; } = new Dictionary<string, object>();
    }
}
