using Allabex.Core.DomainControllers.Abstract;
using Allabex.Core.DomainModels.Abstract;
using Allabex.Svod.DomainModels.Abstract;
using Allabex.Svod.DomainModels.Dictionary.Abstract;

namespace Allabex.Svod.DomainModels.Dictionary.Heat
{
    /// <summary>
    /// The list of the tasks of the orders of the heat tariffs (entity DICTIONARY_HEAT_TASK_PRIKAZ): the records of the base dictionary
    /// list with the report's task and the order picked for each (LINK_TASK, LINK_PRIKAZ, NUMBER, DATE, BEGIN_DATE, END_DATE;
    /// dbo.heat_task_prikaz_get, written by dbo.heat_task_prikaz_save).
    /// </summary>
    [KnownEntityID("DICTIONARY_HEAT_TASK_PRIKAZ")]
    public class DictionaryHeatTaskPrikazModel : BaseDictionaryModel
    {
        public DictionaryHeatTaskPrikazModel(BaseModelDeps baseModelDeps, LoadDataProxy loadDataProxy)
            : base(baseModelDeps, loadDataProxy)
        {
        }

        protected override Allabex.Svod.DomainObjects.ModelIdentifiers.Abstract.LoadDataIdentifier CreateLoadIdentifier(System.Collections.Generic.IEnumerable<int> links)
        {
            var identifier = base.CreateLoadIdentifier(links);
            identifier.StoredProcedure = "dbo.heat_task_prikaz_get";
            return identifier;
        }

        protected override string SaveProcedure => "dbo.heat_task_prikaz_save";
    }
}
