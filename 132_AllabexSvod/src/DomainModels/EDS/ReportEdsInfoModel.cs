using System;
using Allabex.Core.DomainModels.Abstract;
using Allabex.Core.Multithreading;
using Allabex.Svod.DomainModels.Abstract;
using Allabex.Svod.DomainModels.Dictionary.Abstract;
using Allabex.Svod.Utils.Structures.Report.SavedForm;

namespace Allabex.Svod.DomainModels.EDS
{
    /// <summary>
    /// The list of the signatures of saved forms (the records of the base dictionary list) and the
    /// export of a form's signatures.
    /// </summary>
    public class ReportEdsInfoModel : BaseDictionaryModel
    {
        public ReportEdsInfoModel(BaseModelDeps baseModelDeps, LoadDataProxy loadDataProxy)
            : base(baseModelDeps, loadDataProxy)
        {
        }

        /// <summary>Exports the files and signatures of the saved form <paramref name="savedFormLink"/> to <paramref name="path"/>.</summary>
        public SavedFormEdsExportResult ExportEds(IBackgroundHandler bghandler, int savedFormLink, string path)
        {
            throw new NotSupportedException("Where the signatures of a saved form are kept and the layout of the exported package are shown in no file.");
        }
    }
}
