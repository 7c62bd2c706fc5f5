using Allabex.Core.DomainModels.Abstract;
using Allabex.Svod.DomainModels.Abstract;
using Allabex.Svod.DomainModels.Dictionary.Abstract;

namespace Allabex.Svod.DomainModels.Dictionary.UniDict
{
    /// <summary>
    /// The list of the universal dictionaries (the entity it is opened with) as the records of a generic list: read from the
    /// register of the dictionaries (dbo.unidict_list_get).
    /// </summary>
    public class UniDictTreeModel2 : BaseDictionaryModel
    {
        public UniDictTreeModel2(BaseModelDeps baseModelDeps, LoadDataProxy loadDataProxy)
            : base(baseModelDeps, loadDataProxy)
        {
        }

        protected override Allabex.Svod.DomainObjects.ModelIdentifiers.Abstract.LoadDataIdentifier CreateLoadIdentifier(System.Collections.Generic.IEnumerable<int> links)
        {
            var identifier = base.CreateLoadIdentifier(links);
            identifier.StoredProcedure = "dbo.unidict_list_get";
            return identifier;
        }
    }
}
