using System.Collections.Generic;

namespace Allabex.Svod.Views.UI.Dictionary.Abstract
{
    /// <summary>
    /// Data of the view's load excel data request.
    /// </summary>
    public class LoadExcelDataEventArgs : EventArgs
    {
        public Dictionary<string, object> Additional { get; set; }

        public object Data { get; set; }
    }
}
