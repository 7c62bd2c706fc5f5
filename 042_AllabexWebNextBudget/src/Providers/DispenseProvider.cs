/*
 * Runs a dispense editing session whose state lives only in the text cache, keyed by the session's
 * client id and a generated dispense key. GetDataAsync loads a document's data through the edit
 * proxy, stores the DataSet under a new GUID key and returns that key with the outcome. Later
 * calls pass the key back: they read the cached set, which must hold the to_dispense,
 * dispensed_corr and dispensed_sum tables, and let DispenseHelper read or change it. Calls that
 * change it write it back under the same key. ClearCacheAsync removes the entry, and
 * LoadSplitSchemaAsync works apart from the cache.
 */
using Allabex.Budget.DomainObjects.Adapters;
using Allabex.Core.Data;
using Allabex.Core.Exceptions;
using Allabex.Core.DomainObjects;
using Allabex.Core.DomainObjects.Adapters;
using Allabex.Core.DomainObjects.OutcomeIdentifiers;
using Allabex.Core.Extensions;
using Allabex.Core.WebNext.Dto;
using Allabex.Core.WebNext.Dto.Request;
using Allabex.Core.WebNext.Models.Cache;
using Allabex.Core.WebNext.Models.Core;
using Allabex.Core.WebNext.Models.Providers.DocumentProviders;
using Allabex.Core.WebNext.Models.Utils;
using Allabex.WebNext.Budget.Models;
using Allabex.WebNext.Budget.Controllers.Dto;
using System;
using System.Data;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace Allabex.WebNext.Budget.Providers
{
    public class DispenseProvider : IDispenseProvider
    {
        private readonly Func<string, ISchemaProvider> m_schemaProviderFactory;
        private readonly IProxy<DocumentEditAdapter> m_documentEditProxy;
        private readonly DispenseEditSchemaAdapter m_dispenseEditSchemaAdapter;
        private readonly DocumentSettingsAdapter m_documentSettingsAdapter;
        private readonly UserSession m_userSession;
        private readonly ITextCacheStorage m_cacheStorage;
        private readonly string m_sourceDocument;

        /// <summary>
        /// A new schema provider is taken from the factory on every access, always for the source
        /// document captured at construction.
        /// </summary>
        private ISchemaProvider SchemaProvider { get => m_schemaProviderFactory(m_sourceDocument); }
        private DataSource DataSource { get => m_userSession.DataSource; }
        private string ClientId { get => m_userSession.ClientId; }

        public DispenseProvider(
            Func<string, ISchemaProvider> schemaProviderFactory,
            IProxy<DocumentEditAdapter> documentEditProxy,
            DispenseEditSchemaAdapter dispenseEditSchemaAdapter,
            DocumentSettingsAdapter documentSettingsAdapter,
            IUserSessionAccessor userSessionAccessor,
            ITextCacheStorage cacheStorage)
        {
            m_schemaProviderFactory = schemaProviderFactory;
            m_documentEditProxy = documentEditProxy;
            m_dispenseEditSchemaAdapter = dispenseEditSchemaAdapter;
            m_documentSettingsAdapter = documentSettingsAdapter;
            // The session and source document are read once here, so every cache entry this
            // instance touches is scoped to that one client id.
            m_userSession = userSessionAccessor.UserSession;
            m_sourceDocument = userSessionAccessor.SourceDocument;
            m_cacheStorage = cacheStorage;
        }

        public async Task<GetOpenResultDto> GetDataAsync(DocumentEditRequestDto requestDto, CancellationToken cancellationToken)
        {
            var identifier = requestDto.identifier;
            var modifyDateTime = requestDto.modificationTime;
            // Cached settings are allowed whether or not they hold data; their key fields and
            // table aliases go onto the identifier before loading, and both become null when
            // ObjectAliases is null.
            var settings = await SchemaProvider.GetSettingsAsync(identifier.ObjectCode, modifyDateTime, useCacheIfData: true, useCacheIfNodata: true, cancellationToken: cancellationToken).ConfigureAwait(false);

            identifier.KeyFields = settings.ObjectAliases?.GetKeyFields();
            identifier.TableAliases = settings.ObjectAliases?.GetTableAliases();

            var documentEditOutcome = await m_documentEditProxy.ExecuteAsync(a => a.LoadOutcomeAsync(identifier, cancellationToken), cancellationToken).ConfigureAwait(false);

            // True when the outcome, its Data or its Tables is null, or there are zero tables,
            // because a null comparison is false; nothing is cached then and the empty key starts
            // no session.
            if (!(documentEditOutcome?.Data?.Tables?.Count > 0))
            {
                return new GetOpenResultDto
                {
                    Deo = documentEditOutcome,
                    DispenseKey = string.Empty
                };
            }

            bool isNegative = Allabex.Utilities.Utils.IsNegative(requestDto.identifier.Link);

            if (isNegative)
            {
                // For a negative link, every DBNull in a decimal column becomes 0 before the data
                // is cached.
                ClearDecimalColumns(documentEditOutcome.Data);
            }

            var dispenseKey = Guid.NewGuid().ToString();

            // The put comes before the clear below, and the clear acts on the DataSet that is
            // returned; for a negative link dispensed_corr is returned as loaded.
            await m_cacheStorage.PutAsync(ClientId, dispenseKey, documentEditOutcome.Data, cancellationToken);

            if (!isNegative && documentEditOutcome.Data.Tables.Contains("dispensed_corr"))
            {
                documentEditOutcome.Data.Tables["dispensed_corr"].Clear();
            }

            return new GetOpenResultDto
            {
                Deo = documentEditOutcome,
                DispenseKey = dispenseKey
            };
        }

        public async Task<DataTable> LoadDataAsync(DispenseLoadDataRequestDto requestDto, CancellationToken cancellationToken)
        {
            // DispenseHelper.LoadData changes the cached set, the set is saved, and only its
            // to_dispense table is returned.
            var cacheData = await UpdateCacheAsync(requestDto.DispenseKey, data => DispenseHelper.LoadData(requestDto, data), cancellationToken);
            return cacheData.Tables["to_dispense"];
        }

        public async Task<LoadDataDto> LoadDispenseAsync(DispenseLoadRequestDto requestDto, CancellationToken cancellationToken)
        {
            var cacheData = await LoadCacheDataAsync(requestDto.DispenseKey, cancellationToken);
            // Read-only: nothing is written back to the cache here.
            var result = DispenseHelper.LoadDispense(cacheData.Tables["dispensed_corr"], cacheData.Tables["dispensed_sum"], requestDto.Link);
            return result;
        }

        public async Task<SchemasEditDto> LoadSplitSchemaAsync(DispenseLoadSplitSchemaRequestDto requestDto, CancellationToken cancellationToken)
        {
            var identifier = requestDto.Identifier;
            // The flag is set on the request's own identifier object, so the schema load below
            // sees split mode; settings are looked up by object code alone.
            identifier.DispenseSplitMode = true;

            var settingsIdentifier = new DocumentSchemaIdentifier(identifier.ObjectCode);
            var settings = await m_documentSettingsAdapter.LoadOutcomeAsync(settingsIdentifier, cancellationToken);
            var documentSchema = await m_dispenseEditSchemaAdapter.LoadOutcomeAsync(identifier, cancellationToken);

            // Each control is pointed at dispensed_sum, the cached table the split editing works
            // on.
            foreach (var controlSchema in documentSchema.ControlSchemas.Values)
            {
                controlSchema.TableName = "dispensed_sum";
            }

            return new SchemasEditDto
            {
                EditSchema = documentSchema,
                Settings = settings
            };
        }

        public async Task EditToDispenseTableAsync(EditToDispenseRequestDto requestDto, CancellationToken cancellationToken)
        {
            await UpdateCacheAsync(requestDto.DispenseKey, data => DispenseHelper.ApplyToDispenseChange(data, requestDto.Record, requestDto.Operation), cancellationToken);
        }

        public async Task<DataSet> EditDispensedCorrTableAsync(EditDispensedCorrRequestDto requestDto, CancellationToken cancellationToken)
        {
            return await UpdateCacheAsync(requestDto.DispenseKey, data => DispenseHelper.ApplyDispensedCorrChanges(requestDto, data), cancellationToken);
        }

        public async Task<DataTable> DispenseBreakdownIndicatorLoadAsync(DispenseLoadRequestDto requestDto, CancellationToken cancellationToken)
        {
            var cacheData = await LoadCacheDataAsync(requestDto.DispenseKey, cancellationToken);
            var result = DispenseHelper.BreakdownIndicatorLoad(cacheData, requestDto.Link);
            // Unlike UpdateCacheAsync this returns the helper's table rather than the set, but it
            // still writes the set back so any change made by BreakdownIndicatorLoad is kept.
            await m_cacheStorage.PutAsync(ClientId, requestDto.DispenseKey, cacheData, cancellationToken);
            return result;
        }

        public async Task<DataSet> DispenseBreakdownIndicatorSaveAsync(DispenseBreakdownSaveRequestDto requestDto, CancellationToken cancellationToken)
        {
            // Only the first table of the posted SumTable reaches the helper.
            return await UpdateCacheAsync(requestDto.DispenseKey, data => DispenseHelper.BreakdownIndicatorSave(data, requestDto.SumTable.Tables[0], requestDto.Link), cancellationToken);
        }

        public async Task<DocumentEditOutcome> PrepareForSaveAsync(EditToDispenseRequestDto requestDto, CancellationToken cancellationToken)
        {
            var cacheData = await LoadCacheDataAsync(requestDto.DispenseKey, cancellationToken);

            // No put follows, so this call leaves the cache entry as stored; the change is only in
            // the returned outcome.
            DispenseHelper.ApplyDispenseChange(cacheData.Tables["dispense"], requestDto.Record);

            return new DocumentEditOutcome { Data = cacheData };
        }

        public async Task ClearCacheAsync(string dispenseKey, CancellationToken cancellationToken)
        {
            // A missing key is a no-op, so calling this twice for the same session does not fail.
            if (await m_cacheStorage.ContainsKeyAsync(ClientId, dispenseKey, cancellationToken))
            {
                await m_cacheStorage.RemoveAsync(ClientId, dispenseKey, cancellationToken);
            }
        }

        private async Task<DataSet> LoadCacheDataAsync(string key, CancellationToken cancellationToken)
        {
            var cacheData = await m_cacheStorage.GetAsync<DataSet>(ClientId, key, cancellationToken);

            // A missing entry or any one of the three tables missing ends the call with a
            // SoftException telling the user to reload the dispense.
            if (cacheData == null || !cacheData.Tables.Contains("to_dispense")
                || !cacheData.Tables.Contains("dispensed_corr")
                || !cacheData.Tables.Contains("dispensed_sum"))
            {
                throw new SoftException(LocalizableResources.DispenseProvider_Нет_данных_кеша__Возможно__кеш_был_очищен,
                    LocalizableResources.DispenseProvider_Перезагрузите_распределение
                );
            }

            return cacheData;
        }

        /// <summary>
        /// Load, change, then store: if updateAction throws, nothing is written and the stored
        /// entry stays as it was; the changed instance itself is returned.
        /// </summary>
        private async Task<DataSet> UpdateCacheAsync(string key, Action<DataSet> updateAction, CancellationToken cancellationToken)
        {
            var cacheData = await LoadCacheDataAsync(key, cancellationToken);
            updateAction(cacheData);
            await m_cacheStorage.PutAsync(ClientId, key, cacheData, cancellationToken);
            return cacheData;
        }

        /// <summary>
        /// Only DBNull cells in decimal columns change; for a row with Amount DBNull and Qty 5,
        /// Amount becomes 0 and Qty stays 5, and tables without decimal columns are skipped.
        /// </summary>
        private static void ClearDecimalColumns(DataSet dataSet)
        {
            foreach (DataTable table in dataSet.Tables)
            {
                var decimalColumnsList = table.GetColumnsListForType(typeof(decimal));

                if (decimalColumnsList.Count == 0)
                {
                    continue;
                }

                foreach (DataRow row in table.Rows)
                {
                    // The filter is checked per row against that row's cells, and the column list
                    // itself is never modified while it is walked.
                    foreach (var column in decimalColumnsList.Where(column => row[column] == DBNull.Value))
                    {
                        row[column] = 0.0M;
                    }
                }
            }
        }
    }
}
