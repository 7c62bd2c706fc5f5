using Allabex.Core.DomainControllers.Abstract;
using Allabex.Core.DomainModels.Abstract;
using Allabex.Svod.DomainModels.Abstract;
using Allabex.Svod.DomainModels.Dictionary.Abstract;

namespace Allabex.Svod.DomainModels.Dictionary.SystemDictions
{
    /// <summary>
    /// The list of the forms sent to the electronic archive (entity SVOD_EOD_MSKEARC_FORM): the records of the base dictionary list
    /// with the form and the archive's nomenclature item picked for each (FORM_CODE, NUM_CODE, PID; dbo.eod_mskearc_form_get,
    /// written by dbo.eod_mskearc_form_save).
    /// </summary>
    [KnownEntityID("SVOD_EOD_MSKEARC_FORM")]
    public class DictionaryEODMskEarcModel : BaseDictionaryModel
    {
        public DictionaryEODMskEarcModel(BaseModelDeps baseModelDeps, LoadDataProxy loadDataProxy)
            : base(baseModelDeps, loadDataProxy)
        {
        }

        protected override Allabex.Svod.DomainObjects.ModelIdentifiers.Abstract.LoadDataIdentifier CreateLoadIdentifier(System.Collections.Generic.IEnumerable<int> links)
        {
            var identifier = base.CreateLoadIdentifier(links);
            identifier.StoredProcedure = "dbo.eod_mskearc_form_get";
            return identifier;
        }

        protected override string SaveProcedure => "dbo.eod_mskearc_form_save";
    }
}
