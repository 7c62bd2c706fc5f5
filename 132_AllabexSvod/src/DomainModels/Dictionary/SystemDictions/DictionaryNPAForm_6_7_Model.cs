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
    /// The list of the regulatory acts of the forms 6 and 7 (entity DICTIONARY_NPA_FORM_6_7): the records of the base dictionary list.
    /// </summary>
    [KnownEntityID("DICTIONARY_NPA_FORM_6_7")]
    public class DictionaryNPAForm_6_7_Model : BaseDictionaryModel
    {
        public DictionaryNPAForm_6_7_Model(BaseModelDeps baseModelDeps, LoadDataProxy loadDataProxy)
            : base(baseModelDeps, loadDataProxy)
        {
        }

        /// <summary>The read of the records with their own columns (the type of the act picked): dbo.npa_form_6_7_get.</summary>
        protected override Allabex.Svod.DomainObjects.ModelIdentifiers.Abstract.LoadDataIdentifier CreateLoadIdentifier(System.Collections.Generic.IEnumerable<int> links)
        {
            var identifier = base.CreateLoadIdentifier(links);
            identifier.StoredProcedure = "dbo.npa_form_6_7_get";
            return identifier;
        }

        /// <summary>The records are written with their own columns: dbo.npa_form_6_7_save.</summary>
        protected override string SaveProcedure => "dbo.npa_form_6_7_save";

        /// <summary>Writes the one record (its changes) right away.</summary>
        public void SaveItem(DataRow row)
        {
            var table = row.Table.Clone();
            table.ImportRow(row);
            SaveRecords(table);
            row.AcceptChanges();
        }
    }
}
