using System;

namespace Allabex.Svod.Views.UI.Dictionary.Abstract
{
    /// <summary>
    /// Data of the view's grid row filter drop down populate request.
    /// </summary>
    public class GridRowFilterDropDownPopulateEventArgs : EventArgs
    {
        public Action Callback { get; set; }

        public object BandKey { get; set; }

        public object Column { get; set; }

        public bool AllowFilter { get; set; }

        public object Filter { get; set; }

        public object FilterValues { get; set; }

        public List<object> Values { get; set; }
    }
}
