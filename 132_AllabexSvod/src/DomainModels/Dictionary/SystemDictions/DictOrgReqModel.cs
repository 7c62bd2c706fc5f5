using Allabex.Core.DomainControllers.Abstract;
using Allabex.Core.DomainModels.Abstract;
using Allabex.Svod.DomainModels.Abstract;
using Allabex.Svod.DomainModels.Dictionary.Abstract;

namespace Allabex.Svod.DomainModels.Dictionary.SystemDictions
{
    /// <summary>
    /// The list of the requisites of the organisations (entity DICTIONARY_ORG_REQ): the records of the base dictionary list.
    /// </summary>
    [KnownEntityID("DICTIONARY_ORG_REQ")]
    public class DictOrgReqModel : BaseDictionaryModel
    {
        public DictOrgReqModel(BaseModelDeps baseModelDeps, LoadDataProxy loadDataProxy)
            : base(baseModelDeps, loadDataProxy)
        {
        }

        /// <summary>The read of the records with their own columns (the type of the data, the dictionary and its column picked): dbo.dict_org_req_get.</summary>
        protected override Allabex.Svod.DomainObjects.ModelIdentifiers.Abstract.LoadDataIdentifier CreateLoadIdentifier(System.Collections.Generic.IEnumerable<int> links)
        {
            var identifier = base.CreateLoadIdentifier(links);
            identifier.StoredProcedure = "dbo.dict_org_req_get";
            return identifier;
        }

        /// <summary>The records are written with their own columns: dbo.dict_org_req_save.</summary>
        protected override string SaveProcedure => "dbo.dict_org_req_save";

        /// <summary>The rows of the universal dictionaries read for the screen, by their links (UniDictModel.LoadDictionary keeps them here).</summary>
        public System.Collections.Generic.Dictionary<int, System.Data.DataTable> Dictionaries { get; } = new System.Collections.Generic.Dictionary<int, System.Data.DataTable>();
    }
}
