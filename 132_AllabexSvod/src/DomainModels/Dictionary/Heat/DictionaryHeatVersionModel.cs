using Allabex.Core.DomainControllers.Abstract;
using Allabex.Core.DomainModels.Abstract;
using Allabex.Svod.DomainModels.Abstract;
using Allabex.Svod.DomainModels.Dictionary.Abstract;

namespace Allabex.Svod.DomainModels.Dictionary.Heat
{
    /// <summary>
    /// The list of the versions of the heat tariffs (entity HEAT_VERSION): the records of the base dictionary list with the tariff
    /// and the variant picked for each (LINK_TARIF, CODE_TARIF, LINK_VARIANT, CODE_VARIANT; dbo.heat_version_get, written by
    /// dbo.heat_version_save).
    /// </summary>
    [KnownEntityID("HEAT_VERSION")]
    public class DictionaryHeatVersionModel : BaseDictionaryModel
    {
        public DictionaryHeatVersionModel(BaseModelDeps baseModelDeps, LoadDataProxy loadDataProxy)
            : base(baseModelDeps, loadDataProxy)
        {
        }

        protected override Allabex.Svod.DomainObjects.ModelIdentifiers.Abstract.LoadDataIdentifier CreateLoadIdentifier(System.Collections.Generic.IEnumerable<int> links)
        {
            var identifier = base.CreateLoadIdentifier(links);
            identifier.StoredProcedure = "dbo.heat_version_get";
            return identifier;
        }

        protected override string SaveProcedure => "dbo.heat_version_save";
    }
}
