using System.Collections.Generic;
using System.Data;
using Allabex.Core.Collections;
using Allabex.Svod.Views.UI.EOD.SavedForm;

namespace Allabex.Svod.DomainPresenters.Presenters.EOD.SavedForm.Export
{
    /// <summary>
    /// What the steps of a batch export of one saved report work with: the report's description, the
    /// folders and reports of the whole export so far, its protocol and options.
    /// </summary>
    public class BatchExportContext
    {
        /// <summary>The links of the reports exported so far.</summary>
        public List<int> ExportedForms { get; set; }

        /// <summary>The folder of each saved report (by its link).</summary>
        public SerializableDictionary<int, string> Pathes { get; set; }

        public DataTable Protocol { get; set; }

        public string RootDirectory { get; set; }

        public DataRow SavedFormDescription { get; set; }

        public BatchExportSettings Settings { get; set; }
    }
}
