using System.Data;
using Allabex.Core.Collections;
using Allabex.Core.Data;
using Allabex.Core.DomainModels.Abstract;
using Allabex.Core.DomainObjects.Abstract;
using Allabex.Core.Exceptions;
using Allabex.Core.Multithreading;
using Allabex.Svod.DomainModels.Abstract;
using Allabex.Svod.DomainModels.Options;
using Allabex.Svod.DomainObjects.ModelIdentifiers.Abstract;
using Allabex.Svod.DomainObjects.ModelIdentifiers.Dictionary.SystemDictions;
using Allabex.Svod.Utils.Constants;

namespace Allabex.Svod.DomainModels.Dictionary.SystemDictions
{
    /// <summary>
    /// An organisation of the dictionary of organisations (<see cref="OrganizationIdentifier"/>): its
    /// record (<see cref="HeaderRow"/>) and its synchronisation with the legal-entity register (EGRUL).
    /// </summary>
    public class OrganizationModel : BaseModel, ISimpleModel
    {
        private readonly LoadDataProxy m_loadDataProxy;
        private readonly OptionsLoader m_optionsLoader;
        private readonly ModelProvider<EgrulDictionaryModel> m_egrulDictionaryModelProvider;

        public OrganizationModel(BaseModelDeps baseModelDeps, LoadDataProxy loadDataProxy, OptionsLoader optionsLoader,
            ModelProvider<EgrulDictionaryModel> egrulDictionaryModelProvider)
            : base(baseModelDeps)
        {
            m_loadDataProxy = loadDataProxy;
            m_optionsLoader = optionsLoader;
            m_egrulDictionaryModelProvider = egrulDictionaryModelProvider;
        }

        /// <summary>The identifier the card was opened with.</summary>
        public OrganizationIdentifier OutcomeIdentifier => (OrganizationIdentifier)Identifier;

        /// <summary>The link of the organisation of the card.</summary>
        public int OrganizationLink => OutcomeIdentifier.Link;

        /// <summary>Keeps the model under its key (its type, data source, entity and identifier) where the screens find it.</summary>
        public void Store()
        {
            Allabex.Core.DomainModels.Storage.ModelSeeker.Store(
                new Allabex.Core.DomainModels.Storage.ModelKey(GetType(), DataSource, EntityID, OutcomeIdentifier), this);
        }

        /// <summary>
        /// Takes into the record the values <paramref name="data"/> of the register of participants of the budget process (UBP)
        /// for the fields <paramref name="ubpFields"/> (<paramref name="createHistory"/>: the changed values are kept in the
        /// history); the names of the fields that changed.
        /// </summary>
        public List<string> FillDataFromUbp(Allabex.Core.Collections.SerializableDictionary<string, object> data, List<string> ubpFields, bool createHistory)
        {
            throw new NotSupportedException("How the fields of the register of participants of the budget process (UBP) map onto the organisation's record is shown in no part.");
        }

        /// <summary>The record of the organisation (after <see cref="BuildAsync"/>).</summary>
        public DataRow HeaderRow { get; private set; }

        /// <summary>
        /// The requisites of the organisation (dbo.get_organization_req: LINK, NAME, LINK_ATTRIBUTE,
        /// LINK_DICTION, DICTION_COL_ORDER, VALUE, LINK_VALUE; after <see cref="BuildAsync"/>).
        /// </summary>
        public DataTable ReqTable { get; private set; }

        /// <summary>
        /// The versions of the organisation (dbo.get_organization_history: LINK, DATE_BEGIN, DATE_END,
        /// LINK_ORGANIZATION_TYPE, ORGANIZATION_TYPE; after <see cref="BuildAsync"/>).
        /// </summary>
        public DataTable HistoryTable { get; private set; }

        /// <summary>
        /// What the save does with the edit request the card was opened with (<see cref="OrganizationIdentifier.RequestLink"/>):
        /// Update keeps the request with the data, ConfirmRequisitEditingRequest applies it,
        /// CancelRequisitEditingRequest rejects it.
        /// </summary>
        public ModifyAction CurrentModifyAction { get; set; } = ModifyAction.Update;

        /// <summary>
        /// Loads the record of the organisation of the identifier, its requisites and its versions; a new organisation
        /// (a negative link) gets the record of the one it copies (<see cref="OrganizationIdentifier.CopyLink"/>; none: an empty one) as its new record.
        /// </summary>
        public async Task BuildAsync(IProgress<ProgressInfo> progress = null, CancellationToken cancellationToken = default)
        {
            var newLink = ((OrganizationIdentifier)Identifier).Link;
            var link = newLink < 0 ? ((OrganizationIdentifier)Identifier).CopyLink ?? newLink : newLink;
            var table = await m_loadDataProxy.GetDictOrganizationsAsync(DataSource, link, null, cancellationToken).ConfigureAwait(false);
            if (newLink < 0 && table.Rows.Count == 0)
                table.Rows.Add(table.NewRow());
            if (table.Rows.Count == 0)
                throw new SoftException($"Организация {link} не найдена");
            // the card edits the record (the function's columns come read-only)
            foreach (DataColumn column in table.Columns)
                column.ReadOnly = false;
            HeaderRow = table.Rows[0];
            if (newLink < 0)
                HeaderRow["link_organization"] = newLink;
            // the record is the card's outcome: the answer to an edit request marks it changed before the save
            Outcome = new RelationalOutcome { Data = table.DataSet ?? new DataSet { Tables = { table } } };
            ReqTable = await LoadOrganizationTableAsync("dbo.get_organization_req", link, cancellationToken).ConfigureAwait(false);
            HistoryTable = await LoadOrganizationTableAsync("dbo.get_organization_history", link, cancellationToken).ConfigureAwait(false);
        }

        private async Task<DataTable> LoadOrganizationTableAsync(string procedure, int link, CancellationToken cancellationToken)
        {
            return await m_loadDataProxy.GetDataTableAsync(DataSource, new LoadDataIdentifier
            {
                StoredProcedure = procedure,
                StoredProcedureIntParams = new Allabex.Utilities.Serialization.SerializableDictionary<string, int?> { { "v_link_organization", link } }
            }, cancellationToken).ConfigureAwait(false);
        }

        /// <summary>Loads the record of the organisation of the identifier (the caller waits).</summary>
        public void Build(IBackgroundHandler backgroundHandler)
        {
            BuildAsync().GetAwaiter().GetResult();
        }

        /// <summary>
        /// The register's current records of the organisation's INN; a fault of the service stops
        /// with its message.
        /// </summary>
        public async Task<DataTable> GetDataFromEGRULAsync(CancellationToken cancellationToken = default)
        {
            var egrulData = await m_egrulDictionaryModelProvider.ResolveModel(DataSource)
                .GetDataFromEGRULAsync(HeaderRow["inn"].ToString(), false, cancellationToken).ConfigureAwait(false);
            if (!string.IsNullOrEmpty(egrulData.ErrorMessage))
                throw new SoftException($"Сервис ЕГРЮЛ: {egrulData.ErrorMessage}");
            return egrulData.EgrulDataTable;
        }

        /// <summary>
        /// Takes the fields <paramref name="checkedFields"/> that the organisation and the register's
        /// record <paramref name="egrulRow"/> both have from the record; the names of the fields that
        /// changed.
        /// </summary>
        public List<string> FillDataFromEgrul(DataRow egrulRow, List<string> checkedFields)
        {
            var changed = new List<string>();
            foreach (var field in checkedFields)
            {
                if (!HeaderRow.Table.Columns.Contains(field) || !egrulRow.Table.Columns.Contains(field))
                    continue;
                var value = egrulRow[field];
                if (Equals(Convert.ToString(HeaderRow[field]), Convert.ToString(value)))
                    continue;
                HeaderRow.Table.Columns[field].ReadOnly = false;
                HeaderRow[field] = value is DBNull ? DBNull.Value : Convert.ChangeType(value, HeaderRow.Table.Columns[field].DataType);
                changed.Add(field);
            }
            return changed;
        }

        /// <summary>The register's current records of the organisation's INN (the caller waits).</summary>
        public DataTable GetDataFromEGRUL(IBackgroundHandler backgroundHandler)
        {
            return GetDataFromEGRULAsync().GetAwaiter().GetResult();
        }

        /// <summary>The type of report of the picked row of a universal dictionary: its column <paramref name="column"/>.</summary>
        public static object GetDataValueReportType(DictionaryList selectedValues, string column)
        {
            return selectedValues[0][column];
        }

        /// <summary>
        /// The link of the universal dictionary of the code (dbo.unidict_link_get; null: no such
        /// dictionary).
        /// </summary>
        public static int? GetDictionaryUnidictLink(IBackgroundHandler backgroundHandler, DataSource dataSource, string code)
        {
            var table = new LoadDataProxy().GetDataTableAsync(dataSource, new LoadDataIdentifier
            {
                StoredProcedure = "dbo.unidict_link_get",
                StoredProcedureStringParams = new Allabex.Utilities.Serialization.SerializableDictionary<string, string> { { "v_code", code } }
            }).GetAwaiter().GetResult();
            return table.Rows.Count == 0 ? null : Convert.ToInt32(table.Rows[0]["link_diction"]);
        }

        /// <summary>Writes the record of the organisation (the caller waits).</summary>
        public ISaveResult Save(object saveParameters)
        {
            SaveAsync().GetAwaiter().GetResult();
            return new Allabex.Core.DomainObjects.SaveResult(false);
        }

        /// <summary>Writes the record of the organisation (dbo.organization_save, the record as XML; a new one is added).</summary>
        public async Task SaveAsync(CancellationToken cancellationToken = default)
        {
            var header = HeaderRow.Table.Clone();
            header.TableName = "tabOrganization";
            header.ImportRow(HeaderRow);
            var requestLink = OutcomeIdentifier.RequestLink.GetValueOrDefault(0);
            // A card opened from an edit request keeps, applies or rejects the request instead of
            // writing the organisation.
            await SaveDataModel2.SaveDataAsync(DataSource, requestLink > 0
                ? new SaveDataIdentifier2
                {
                    EntityID = "ORGANIZATION_REQUEST_SAVE",
                    StoredProcedure = "dbo.organization_request_save",
                    StoredProcedureIntParams = new Allabex.Utilities.Serialization.SerializableDictionary<string, int?>
                    {
                        { "v_request_link", requestLink },
                        { "v_action", (int)CurrentModifyAction }
                    },
                    SaveData = new DataSet { Tables = { header } }
                }
                : new SaveDataIdentifier2
                {
                    EntityID = "ORGANIZATION_SAVE",
                    StoredProcedure = "dbo.organization_save",
                    SaveData = new DataSet { Tables = { header } }
                }, cancellationToken).ConfigureAwait(false);
        }

        /// <summary>
        /// Synchronises the organisation with the register: takes the fields of the option
        /// ORG_EGRUL_FIELDS from the one record of its INN and saves it when they changed. Each
        /// organisation adds a line (its code, the result) to <paramref name="protocol"/>: no INN, no
        /// data, more than one record, updated (with the fields) or no update needed.
        /// </summary>
        public async Task SyncOrgWithEGRULAsync(DataTable protocol, CancellationToken cancellationToken = default)
        {
            // the option lists the fields taken from the register, separated by commas or semicolons
            var options = await m_optionsLoader.GetOptionsAsync(DataSource, SvodOptionsModel.Path.ORG_EGRUL_FIELDS).ConfigureAwait(false);
            var checkedFields = options.GetString(SvodOptionsModel.Path.ORG_EGRUL_FIELDS, string.Empty)
                .Split(new[] { ',', ';' }, StringSplitOptions.RemoveEmptyEntries | StringSplitOptions.TrimEntries).ToList();

            var code = HeaderRow["code"];
            var inn = HeaderRow["inn"];
            // Without an INN there is nothing to look up.
            if (inn is DBNull || string.IsNullOrEmpty(inn.ToString()))
            {
                protocol.Rows.Add(code, "Не заполнен инн");
                return;
            }

            var dataTable = await GetDataFromEGRULAsync(cancellationToken).ConfigureAwait(false);
            if (dataTable == null || dataTable.Rows.Count == 0)
            {
                protocol.Rows.Add(code, string.Format("Нет данных для инн = {0}", inn));
                return;
            }

            // Several records of one INN cannot be told apart.
            if (dataTable.Rows.Count > 1)
            {
                protocol.Rows.Add(code, string.Format("Найдено более 1 записи для инн = {0}", inn));
                return;
            }

            var compareResult = FillDataFromEgrul(dataTable.Rows[0], checkedFields);
            if (compareResult.Any())
            {
                await SaveAsync(cancellationToken).ConfigureAwait(false);
                protocol.Rows.Add(code, string.Format("Реквизиты организации обновлены: {0}", string.Join(",", compareResult)));
            }
            else
            {
                protocol.Rows.Add(code, "Обновление не требуется");
            }
        }
    }
}
