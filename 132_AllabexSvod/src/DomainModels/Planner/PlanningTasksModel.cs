using System.Data;
using Allabex.Core.DomainModels.Abstract;
using Allabex.Svod.DomainModels.Abstract;
using Allabex.Svod.DomainModels.Dictionary.Abstract;

namespace Allabex.Svod.DomainModels.Planner
{
    /// <summary>
    /// The model of the list of the planning tasks: the tasks (the records of its entity, the first
    /// table of <see cref="DataSet"/>) with the values of their attributes (its second table), and
    /// the map of the databases the tasks' reports are kept in.
    /// </summary>
    public class PlanningTasksModel : BaseDictionaryModel
    {
        public PlanningTasksModel(BaseModelDeps baseModelDeps, LoadDataProxy loadDataProxy)
            : base(baseModelDeps, loadDataProxy)
        {
        }

        /// <summary>All the tables loaded.</summary>
        public DataSet DataSet => LocalDbOutcome?.Data;

        /// <summary>The databases the reports are kept in (set by the caller).</summary>
        public SvodDataSourcesMap DataSourcesMap { get; set; }
    }
}
