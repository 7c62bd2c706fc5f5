using System;
using System.Collections.Generic;
using System.Data;
using System.Threading;
using System.Threading.Tasks;
using Allabex.Core.DomainControllers.Abstract;
using Allabex.Core.DomainModels.Abstract;
using Allabex.Core.Multithreading;
using Allabex.Svod.DomainModels.Abstract;
using Allabex.Svod.DomainModels.Dictionary.Abstract;
using Allabex.Svod.DomainObjects.ModelIdentifiers.Abstract;

namespace Allabex.Svod.DomainModels.Dictionary.SystemDictions
{
    /// <summary>
    /// The list of the exclusions (the entity it is opened with): the records of the base dictionary list with their own columns (dbo.exclusion_dictionary_get, written by dbo.exclusion_dictionary_save).
    /// </summary>
    public class ExclusionDictionaryModel : BaseDictionaryModel
    {
        public ExclusionDictionaryModel(BaseModelDeps baseModelDeps, LoadDataProxy loadDataProxy)
            : base(baseModelDeps, loadDataProxy)
        {
        }

        /// <summary>
        /// Fills the columns of the rows (by their links) the entity fills from other dictionaries;
        /// which columns and from where, no file shows.
        /// </summary>
        public void AutoFill(IBackgroundHandler backgroundHandler, Dictionary<int, DataRow> rows)
        {
            AutoFillAsync(rows, CancellationToken.None).GetAwaiter().GetResult();
        }

        public Task AutoFillAsync(Dictionary<int, DataRow> rows, CancellationToken cancellationToken)
        {
            throw new NotSupportedException("Which columns of an extended dictionary are filled automatically, and from where, is not known");
        }

        /// <summary>The read of the records with their own columns (FORM_CODE, LINK_ORGANIZATION, ORGANIZATION, LINK_BUDGET, BUDGET, MDKS): dbo.exclusion_dictionary_get.</summary>
        protected override LoadDataIdentifier CreateLoadIdentifier(IEnumerable<int> links)
        {
            var identifier = base.CreateLoadIdentifier(links);
            identifier.StoredProcedure = "dbo.exclusion_dictionary_get";
            return identifier;
        }

        /// <summary>The records are written with their own columns: dbo.exclusion_dictionary_save.</summary>
        protected override string SaveProcedure => "dbo.exclusion_dictionary_save";
    }
}
