using Allabex.Core.DomainModels.Abstract;
using Allabex.Svod.DomainModels.Abstract;
using Allabex.Svod.DomainModels.Dictionary.Abstract;

namespace Allabex.Svod.DomainModels.Dictionary._86N
{
    /// <summary>
    /// The list of the organisations of the OGS (order 86n) (the entity it is opened with): the records of the base dictionary list.
    /// </summary>
    public class OGSDictionaryEditModel : BaseDictionaryModel
    {
        public OGSDictionaryEditModel(BaseModelDeps baseModelDeps, LoadDataProxy loadDataProxy)
            : base(baseModelDeps, loadDataProxy)
        {
        }

        /// <summary>The link of the universal dictionary of the OGS, once looked up (null: not yet).</summary>
        public int? OgsDictionaryLink { get; set; }
    }
}
