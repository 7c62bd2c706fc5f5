using Allabex.Core.DomainControllers.Abstract;
using Allabex.Core.DomainModels.Abstract;
using Allabex.Svod.DomainModels.Abstract;
using Allabex.Svod.DomainModels.Dictionary.Abstract;

namespace Allabex.Svod.DomainModels
{
    /// <summary>
    /// The list of the columns to assign (entity ASSIGN_COLUMNS): the records of the base dictionary list.
    /// </summary>
    [KnownEntityID("ASSIGN_COLUMNS")]
    public class AssignColumnsModel : BaseDictionaryModel
    {
        public AssignColumnsModel(BaseModelDeps baseModelDeps, LoadDataProxy loadDataProxy)
            : base(baseModelDeps, loadDataProxy)
        {
        }
    }
}
