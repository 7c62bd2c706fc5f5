using Allabex.Core.Data;
using Allabex.Core.DomainModels.Abstract;
using Allabex.Core.DomainObjects.Abstract;
using Allabex.Core.Identifiers;
using Allabex.Svod.DomainObjects.ModelIdentifiers.Report.TaskList;
using Allabex.Svod.Utils.Structures;

namespace Allabex.Svod.DomainModels.Report.TaskList
{
    /// <summary>
    /// The model of the comparison of reports: the report list identifier (periods, forms,
    /// organizations in the compare mode) its navigation and its report list are opened with, the model's
    /// identifier; the navigation finds it by its entity.
    /// </summary>
    [Allabex.Core.DomainControllers.Abstract.KnownEntityID("CompareReportModel")]
    public class CompareReportModel : BaseModel, ISimpleModel
    {
        public CompareReportModel(BaseModelDeps baseModelDeps)
            : base(baseModelDeps)
        {
        }

        /// <summary>The identifier the compared report list is opened with.</summary>
        public ReportTaskListIdentifier IdentifierExt => Identifier as ReportTaskListIdentifier;

        public ISaveResult Save(object saveParameters)
        {
            return new SvodSaveResult();
        }
    }
}
