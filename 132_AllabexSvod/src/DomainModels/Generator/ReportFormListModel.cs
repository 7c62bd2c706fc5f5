using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Allabex.Core.DomainModels.Abstract;
using Allabex.Core.DomainObjects.Abstract;
using Allabex.Svod.DomainModels.Abstract;
using Allabex.Svod.DomainModels.Dictionary.Abstract;
using Allabex.Svod.DomainObjects.ModelIdentifiers.Abstract;
using Allabex.Utilities.Serialization;

namespace Allabex.Svod.DomainModels.Generator
{
    /// <summary>
    /// The model of the list of the report forms (dbo.get_dict_forms). The forms deleted from the list are
    /// deleted by dbo.report_form_delete: a form the saved forms use is kept and given back with ERROR -101,
    /// unless <see cref="ForceDelete"/> is set.
    /// </summary>
    public class ReportFormListModel : BaseDictionaryModel
    {
        public ReportFormListModel(BaseModelDeps baseModelDeps, LoadDataProxy loadDataProxy)
            : base(baseModelDeps, loadDataProxy)
        {
        }

        /// <summary>Delete the forms even when the saved forms use them.</summary>
        public bool ForceDelete { get; set; }

        protected override LoadDataIdentifier CreateLoadIdentifier(IEnumerable<int> links)
        {
            return new LoadDataIdentifier
            {
                EntityID = EntityID?.Value,
                StoredProcedure = "dbo.get_dict_forms",
                StoredProcedureIntParams = new SerializableDictionary<string, int?> { { "v_link_form", null } }
            };
        }

        /// <summary>Deletes the forms deleted from the list (dbo.report_form_delete); the result has the forms kept (ERROR -101).</summary>
        public override async Task<ISaveResult> SaveAsync(object saveParameters, CancellationToken cancellationToken = default)
        {
            var deleted = Data?.Select(null, null, DataViewRowState.Deleted) ?? new DataRow[0];
            if (deleted.Length == 0)
                return new Allabex.Svod.Utils.Structures.SvodSaveResult(); // ReportFormListPresenter.OnSaved reads the result as SvodSaveResult
            var links = string.Join(",", deleted.Select(r => Convert.ToString(r["link_form", DataRowVersion.Original])));
            var result = await SaveDataModel2.SaveDataAsync(DictionaryDataSource, new SaveDataIdentifier2
            {
                EntityID = EntityID?.Value,
                StoredProcedure = "dbo.report_form_delete",
                StoredProcedureIntParams = new SerializableDictionary<string, int?> { { "v_force_delete", ForceDelete ? 1 : 0 } },
                StoredProcedureStringParams = new SerializableDictionary<string, string> { { "v_links", links } }
            }, cancellationToken).ConfigureAwait(false);
            if (result.ReportOutputTable != null && result.ReportOutputTable.Rows.Count > 0)
                result.ErrorID = -101;
            else
                Data.AcceptChanges();
            return result;
        }
    }
}
