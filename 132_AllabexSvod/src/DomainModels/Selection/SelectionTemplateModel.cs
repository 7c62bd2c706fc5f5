using Allabex.Core.DomainModels.Abstract;
using Allabex.Svod.DomainModels.Abstract;
using Allabex.Svod.DomainModels.Dictionary.Abstract;

namespace Allabex.Svod.DomainModels.Selection
{
    /// <summary>
    /// The list of the templates of the filters of the selections (the entity it is opened with): the records of the base dictionary list.
    /// </summary>
    public class SelectionTemplateModel : BaseDictionaryModel
    {
        public SelectionTemplateModel(BaseModelDeps baseModelDeps, LoadDataProxy loadDataProxy)
            : base(baseModelDeps, loadDataProxy)
        {
        }
    }
}
