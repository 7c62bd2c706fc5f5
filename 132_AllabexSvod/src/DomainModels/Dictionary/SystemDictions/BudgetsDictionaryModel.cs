using System.Collections.Generic;
using Allabex.Core.DomainControllers.Abstract;
using Allabex.Core.DomainModels.Abstract;
using Allabex.Svod.DomainModels.Abstract;
using Allabex.Svod.DomainModels.Dictionary.Abstract;
using Allabex.Svod.DomainObjects.ModelIdentifiers.Abstract;

namespace Allabex.Svod.DomainModels.Dictionary.SystemDictions
{
    /// <summary>
    /// The list of the budgets (entity DICTIONARY_BUDG): the records of the base dictionary list with their own columns (dbo.budgets_dictionary_get, written by dbo.budgets_dictionary_save).
    /// </summary>
    [KnownEntityID("DICTIONARY_BUDG")]
    public class BudgetsDictionaryModel : BaseDictionaryModel
    {
        public BudgetsDictionaryModel(BaseModelDeps baseModelDeps, LoadDataProxy loadDataProxy)
            : base(baseModelDeps, loadDataProxy)
        {
        }

        /// <summary>The read of the records with their own columns (LINK_BUDGET_TYPE): dbo.budgets_dictionary_get.</summary>
        protected override LoadDataIdentifier CreateLoadIdentifier(IEnumerable<int> links)
        {
            var identifier = base.CreateLoadIdentifier(links);
            identifier.StoredProcedure = "dbo.budgets_dictionary_get";
            return identifier;
        }

        /// <summary>The records are written with their own columns: dbo.budgets_dictionary_save.</summary>
        protected override string SaveProcedure => "dbo.budgets_dictionary_save";
    }
}
