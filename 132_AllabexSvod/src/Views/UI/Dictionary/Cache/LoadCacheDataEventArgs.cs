using System;

namespace Allabex.Svod.Views.UI.Dictionary.Cache
{
    /// <summary>
    /// Data of the view's load cache data request.
    /// </summary>
    public class LoadCacheDataEventArgs : EventArgs
    {
        public int LinkCache { get; set; }

        public DateTime Date { get; set; }
    }
}
