using System.Collections.Generic;

namespace Allabex.Svod.Views.UI.CheckSums
{
    /// <summary>
    /// Data of the view's group operation request.
    /// </summary>
    public class GroupOperationArgs : EventArgs
    {
        public string Code { get; set; }

        public List<int> Links { get; set; }

        public object Data { get; set; }

        public object Additional { get; set; }
    }
}
