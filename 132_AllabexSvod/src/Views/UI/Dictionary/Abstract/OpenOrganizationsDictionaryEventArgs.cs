using System;

namespace Allabex.Svod.Views.UI.Dictionary.Abstract
{
    /// <summary>
    /// Data of the view's open organizations dictionary request.
    /// </summary>
    public class OpenOrganizationsDictionaryEventArgs : EventArgs
    {
        public DateTime Date { get; set; }

        public object Container { get; set; }

        public bool? MultiSelect { get; set; }

        public int HistoryLink { get; set; }
    }
}
