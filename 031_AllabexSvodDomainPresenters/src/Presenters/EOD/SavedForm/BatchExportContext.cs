using System.Collections.Generic;
using System.Data;
using Allabex.Core.Collections;
using Allabex.Svod.DomainModels;
using Allabex.Svod.Utils.Structures.Report.SavedForm;
using Allabex.Svod.Views.UI.EOD.SavedForm;

namespace Allabex.Svod.DomainPresenters.Presenters.EOD.SavedForm
{
    /// <summary>
    /// What the steps of a batch export of one saved report work with: the report's description, the
    /// folders and reports of the whole export so far, its protocol and options.
    /// </summary>
    public class BatchExportContext
    {
        public SvodDataSourcesMap DataSourcesMap { get; set; }

        /// <summary>The reports exported so far.</summary>
        public List<SavedFormOpenInfo> ExportedForms { get; set; }

        /// <summary>The folder of each saved report (by its link).</summary>
        public SerializableDictionary<int, string> Pathes { get; set; }

        public DataTable Protocol { get; set; }

        public string RootDirectory { get; set; }

        public DataRow SavedFormDescription { get; set; }

        /// <summary>The saved report being exported.</summary>
        public SavedFormOpenInfo SavedFormInfo { get; set; }

        public BatchExportSettings Settings { get; set; }
    }
}
