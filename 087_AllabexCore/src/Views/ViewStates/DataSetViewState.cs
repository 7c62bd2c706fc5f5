using System.Collections.Generic;
using System.Data;

namespace Allabex.Core.Views.ViewStates
{
    /// <summary>
    /// State of a view of a list of rows: the caption and the names of its buttons, the table of
    /// the rows, the columns shown with their captions and the column of the rows' keys.
    /// </summary>
    public class DataSetViewState : IViewState
    {
        /// <summary>Caption of the view.</summary>
        public string Header { get; set; }

        /// <summary>Name of the OK button.</summary>
        public string OkButtonName { get; set; }

        /// <summary>Name of the cancel button.</summary>
        public string CancleButtonName { get; set; }

        /// <summary>The columns shown, by name, with their captions.</summary>
        public Dictionary<string, string> VisibleFields { get; set; }

        /// <summary>The rows.</summary>
        public DataTable Data { get; set; }

        /// <summary>The column of the rows' keys.</summary>
        public string CloseCode { get; set; }
    }
}
