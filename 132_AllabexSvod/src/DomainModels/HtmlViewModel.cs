using Allabex.Core.DomainModels.Abstract;
using Allabex.Svod.DomainModels.Abstract;
using Allabex.Svod.DomainModels.Dictionary.Abstract;

namespace Allabex.Svod.DomainModels
{
    /// <summary>
    /// The document shown on a web page (the entity it is opened with): the records of the base dictionary list.
    /// </summary>
    public class HtmlViewModel : BaseDictionaryModel
    {
        public HtmlViewModel(BaseModelDeps baseModelDeps, LoadDataProxy loadDataProxy)
            : base(baseModelDeps, loadDataProxy)
        {
        }
    }
}
