using System.Collections.Generic;
using Allabex.Svod.Utils.Structures.Report.SavedForm;

namespace Allabex.Svod.Utils.Structures.EDS
{
    /// <summary>
    /// What to sign when reports are signed: the signing context with the saved forms whose data is signed
    /// (the model fills the objects to sign from them).
    /// </summary>
    public class EdsSavedFormSignContext : EdsSignContext
    {
        /// <summary>The saved forms to sign.</summary>
        public List<SavedFormPrintInfo> SavedForms { get; set; } = new List<SavedFormPrintInfo>();
    }
}
