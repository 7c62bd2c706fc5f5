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
    /// The list of the sources of the document exchange (entity EOD_SOURCES_SETTINGS): the records of the base dictionary list with their own columns (dbo.eod_sources_get, written by dbo.eod_sources_save).
    /// </summary>
    [KnownEntityID("EOD_SOURCES_SETTINGS")]
    public class EODSourcesDictionaryModel : BaseDictionaryModel
    {
        public EODSourcesDictionaryModel(BaseModelDeps baseModelDeps, LoadDataProxy loadDataProxy)
            : base(baseModelDeps, loadDataProxy)
        {
        }

        /// <summary>The read of the records with their own columns (FORM_CODE): dbo.eod_sources_get.</summary>
        protected override LoadDataIdentifier CreateLoadIdentifier(IEnumerable<int> links)
        {
            var identifier = base.CreateLoadIdentifier(links);
            identifier.StoredProcedure = "dbo.eod_sources_get";
            return identifier;
        }

        /// <summary>The records are written with their own columns: dbo.eod_sources_save.</summary>
        protected override string SaveProcedure => "dbo.eod_sources_save";
    }
}
