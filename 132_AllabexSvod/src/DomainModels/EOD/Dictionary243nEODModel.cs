using Allabex.Core.DomainModels.Abstract;
using Allabex.Svod.DomainModels.Abstract;
using Allabex.Svod.DomainModels.Dictionary.Abstract;

namespace Allabex.Svod.DomainModels.EOD
{
    /// <summary>
    /// The model of the dictionary of the exchange of the forms of order 243n: the records of its entity (the navigator's code: it
    /// opens the list by no entity) with the form, the organisation and the budget picked for each (dbo.dictionary_243n_eod_get,
    /// written by dbo.dictionary_243n_eod_save).
    /// </summary>
    [Allabex.Core.DomainControllers.Abstract.KnownEntityID("SVOD_243N_EOD")]
    public class Dictionary243nEODModel : BaseDictionaryModel
    {
        public Dictionary243nEODModel(BaseModelDeps baseModelDeps, LoadDataProxy loadDataProxy)
            : base(baseModelDeps, loadDataProxy)
        {
        }

        protected override Allabex.Svod.DomainObjects.ModelIdentifiers.Abstract.LoadDataIdentifier CreateLoadIdentifier(System.Collections.Generic.IEnumerable<int> links)
        {
            var identifier = base.CreateLoadIdentifier(links);
            identifier.StoredProcedure = "dbo.dictionary_243n_eod_get";
            return identifier;
        }

        protected override string SaveProcedure => "dbo.dictionary_243n_eod_save";
    }
}
