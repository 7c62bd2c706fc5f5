using System.Collections.Generic;
using System.Data;
using Allabex.Svod.Utils.Structures.Report.SavedForm;

namespace Allabex.Svod.Utils.Utils
{
    /// <summary>
    /// Data of the view's print report request.
    /// </summary>
    public class PrintReportEventArgs : EventArgs, ICloneable
    {
        public PrintReportEventArgs()
        {
        }

        public PrintReportEventArgs(object model)
        {
            Model = model;
        }

        public List<SavedFormPrintInfo> SavedForms { get; set; }

        public bool SyncPrint { get; set; }

        public PrintMode PrintMode { get; set; }

        public DataTable PrintOptions { get; set; }

        public DataTable PrintReports { get; set; }

        public string PathToSave { get; set; }

        public bool SaveOldPrintOptions { get; set; }

        public object Model { get; set; }

        /// <summary>
        /// A shallow copy of the arguments (the lists and tables are shared).
        /// </summary>
        public object Clone()
        {
            return MemberwiseClone();
        }
    }
}
