using System;
using System.Threading;
using System.Threading.Tasks;
using Allabex.Core.DomainModels.Abstract;
using Allabex.Svod.DomainModels.Abstract;
using Allabex.Svod.DomainModels.Dictionary.Abstract;
using Allabex.Svod.Utils.Structures.Report.SavedForm;

namespace Allabex.Svod.DomainModels.EDS
{
    /// <summary>
    /// The list of the files of a saved form with their signatures (the records of the base dictionary
    /// list) and the export of those files and signatures.
    /// </summary>
    public class ReportEdsFileInfoModel : BaseDictionaryModel
    {
        public ReportEdsFileInfoModel(BaseModelDeps baseModelDeps, LoadDataProxy loadDataProxy)
            : base(baseModelDeps, loadDataProxy)
        {
        }

        /// <summary>Exports the files of <paramref name="data"/> with their signatures to <paramref name="path"/>.</summary>
        public Task<SavedFormEdsExportResult> ExportEdsAsync(object data, string path, CancellationToken cancellationToken)
        {
            throw new NotSupportedException("Where the signatures of a saved form are kept and the layout of the exported package are shown in no file.");
        }
    }
}
