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

namespace Allabex.Svod.DomainModels.Dictionary.SystemDictions
{
    /// <summary>
    /// The list of the regulations of the forms (entity SVOD_DICT_FORM_REGLAMENT): the records of the base dictionary list with their own columns (dbo.form_reglament_get, written by dbo.form_reglament_save).
    /// </summary>
    [KnownEntityID("SVOD_DICT_FORM_REGLAMENT")]
    public class DictionaryFormReglamentModel : BaseDictionaryModel
    {
        public DictionaryFormReglamentModel(BaseModelDeps baseModelDeps, LoadDataProxy loadDataProxy)
            : base(baseModelDeps, loadDataProxy)
        {
        }

        /// <summary>The read of the records with their own columns (the form, the organisation and the budget picked): dbo.form_reglament_get.</summary>
        protected override Allabex.Svod.DomainObjects.ModelIdentifiers.Abstract.LoadDataIdentifier CreateLoadIdentifier(System.Collections.Generic.IEnumerable<int> links)
        {
            var identifier = base.CreateLoadIdentifier(links);
            identifier.StoredProcedure = "dbo.form_reglament_get";
            return identifier;
        }

        /// <summary>The records are written with their own columns: dbo.form_reglament_save.</summary>
        protected override string SaveProcedure => "dbo.form_reglament_save";
    }
}
