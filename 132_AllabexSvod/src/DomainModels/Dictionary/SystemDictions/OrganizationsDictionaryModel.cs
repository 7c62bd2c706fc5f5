using System.Data;
using Allabex.Core.DomainControllers.Abstract;
using Allabex.Core.DomainModels.Abstract;
using Allabex.Core.DomainObjects.Abstract;
using Allabex.Svod.DomainModels.Abstract;
using Allabex.Svod.DomainModels.Dictionary.Abstract;
using Allabex.Svod.DomainObjects.ModelIdentifiers.Abstract;
using Allabex.Svod.Utils.Structures;

namespace Allabex.Svod.DomainModels.Dictionary.SystemDictions
{
    /// <summary>
    /// The list of the organisations (entity DICTIONARY_UCHR): the records of the base dictionary list.
    /// </summary>
    [KnownEntityID("DICTIONARY_UCHR")]
    public class OrganizationsDictionaryModel : BaseDictionaryModel
    {
        public OrganizationsDictionaryModel(BaseModelDeps baseModelDeps, LoadDataProxy loadDataProxy)
            : base(baseModelDeps, loadDataProxy)
        {
        }

        /// <summary>
        /// The next save deletes the organisations marked deleted even when reports use them (else
        /// such organisations stay and the save answers them with error -102).
        /// </summary>
        public bool ForceDelete { get; set; }

        /// <summary>
        /// Deletes the organisations marked deleted (dbo.organizations_delete: the rows ERROR,
        /// LINK_ERROR of those it kept, returned in the result's ReportOutputTable), then writes the
        /// other changed records.
        /// </summary>
        public override async Task<ISaveResult> SaveAsync(object saveParameters, CancellationToken cancellationToken = default)
        {
            var deleted = Data?.GetChanges(DataRowState.Deleted);
            if (deleted == null)
                return await base.SaveAsync(saveParameters, cancellationToken).ConfigureAwait(false);

            var key = deleted.Columns.Contains("LINK_ORGANIZATION") ? "LINK_ORGANIZATION" : "link";
            var links = string.Join(",", deleted.Rows.Cast<DataRow>().Select(r => Convert.ToString(r[key, DataRowVersion.Original])));
            var result = await SaveDataModel2.SaveDataAsync(DictionaryDataSource, new SaveDataIdentifier2
            {
                EntityID = EntityID?.Value,
                StoredProcedure = "dbo.organizations_delete",
                StoredProcedureIntParams = new Allabex.Utilities.Serialization.SerializableDictionary<string, int?> { { "force_delete", ForceDelete ? 1 : 0 } },
                StoredProcedureStringParams = new Allabex.Utilities.Serialization.SerializableDictionary<string, string> { { "links", links } }
            }, cancellationToken).ConfigureAwait(false);

            var changes = Data.GetChanges(DataRowState.Added | DataRowState.Modified);
            if (changes != null)
            {
                var saved = await SaveRecordsAsync(changes, cancellationToken).ConfigureAwait(false);
                result.ErrorID = saved.ErrorID;
            }
            if (result.ErrorID == 0 && (result.ReportOutputTable == null || result.ReportOutputTable.Rows.Count == 0))
                Data.AcceptChanges();
            return result;
        }
    }
}
