using System.Data;
using System.Threading;
using System.Threading.Tasks;
using Allabex.Core.DomainModels.Abstract;
using Allabex.Core.Identifiers;
using Allabex.Svod.DomainModels.Abstract;
using Allabex.Svod.DomainModels.Dictionary.Abstract;
using Allabex.Svod.DomainObjects.ModelIdentifiers.Abstract;
using Allabex.Utilities.Serialization;

namespace Allabex.Svod.DomainModels.RPN
{
    /// <summary>
    /// The list of the notices (entity RPN_NOTICE_LIST, the navigator's code: it opens the list by no entity): the records of
    /// the base dictionary list, with the details of a new notice (dbo.notice_list_details_get) and the description of the
    /// notices' primary form (dbo.notice_list_primary_form_get: its values by name).
    /// </summary>
    [Allabex.Core.DomainControllers.Abstract.KnownEntityID("RPN_NOTICE_LIST")]
    public class NoticeListModel : BaseDictionaryModel
    {
        private readonly LoadDataProxy m_loadDataProxy;

        public NoticeListModel(BaseModelDeps baseModelDeps, LoadDataProxy loadDataProxy)
            : base(baseModelDeps, loadDataProxy)
        {
            m_loadDataProxy = loadDataProxy;
        }

        /// <summary>The details of a new notice.</summary>
        public DataTable Details { get; private set; }

        /// <summary>The description of the notices' primary form (LINK_FORM ...).</summary>
        public Allabex.Core.Collections.SerializableDictionary<string> PrimaryFormDescription { get; private set; }

        public override async Task ReloadAsync(IOutcomeIdentifier outcomeIdentifier, CancellationToken cancellationToken = default)
        {
            await base.ReloadAsync(outcomeIdentifier, cancellationToken).ConfigureAwait(false);
            var parameters = new SerializableDictionary<string, string> { { "v_entity_id", EntityID?.Value } };
            Details = await m_loadDataProxy.GetDataTableAsync(DictionaryDataSource, new LoadDataIdentifier
            {
                StoredProcedure = "dbo.notice_list_details_get",
                StoredProcedureStringParams = parameters
            }, cancellationToken, true).ConfigureAwait(false);
            var form = await m_loadDataProxy.GetDataTableAsync(DictionaryDataSource, new LoadDataIdentifier
            {
                StoredProcedure = "dbo.notice_list_primary_form_get",
                StoredProcedureStringParams = parameters
            }, cancellationToken, true).ConfigureAwait(false);
            PrimaryFormDescription = new Allabex.Core.Collections.SerializableDictionary<string>();
            if (form.Rows.Count > 0)
                foreach (DataColumn column in form.Columns)
                    PrimaryFormDescription[column.ColumnName.ToUpperInvariant()] = form.Rows[0][column];
        }
    }
}
