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
    /// The list of the reorganisations of the organisations (entity DICTIONARY_REORGANIZATION): the records of the base dictionary list
    /// with the organisation picked for each (LINK_ORGANIZATION, NAME_SHORT, INN; dbo.dictionary_reorganization_get, written by
    /// dbo.dictionary_reorganization_save).
    /// </summary>
    [KnownEntityID("DICTIONARY_REORGANIZATION")]
    public class DictionaryReorganizationModel : BaseDictionaryModel
    {
        public DictionaryReorganizationModel(BaseModelDeps baseModelDeps, LoadDataProxy loadDataProxy)
            : base(baseModelDeps, loadDataProxy)
        {
        }

        /// <summary>The records shown as a tree.</summary>
        public DataTable Tree => Data;

        protected override LoadDataIdentifier CreateLoadIdentifier(IEnumerable<int> links)
        {
            var identifier = base.CreateLoadIdentifier(links);
            identifier.StoredProcedure = "dbo.dictionary_reorganization_get";
            return identifier;
        }

        protected override string SaveProcedure => "dbo.dictionary_reorganization_save";
    }
}
