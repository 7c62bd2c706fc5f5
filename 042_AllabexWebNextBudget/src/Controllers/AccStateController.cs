/*
 * Exposes account-state endpoints that pass request identifiers to adapter proxies and return
 * their outcomes. LoadOutcome loads an edit outcome, turns its sixth table into a navigation tree
 * and clears that table before returning it. FormDocument fills the first table of the client's
 * outcome from the third table before asking the account-state adapter to form a document.
 * CalcAccState runs the calculation adapter and caches a non-empty result under a new GUID for the
 * client. GetVariant returns a variant string for an account.
 */
using System.Linq.Expressions;
using Allabex.Budget.DomainObjects.Adapters;
using Allabex.Budget.DomainObjects.Adapters.MacroAdapters;
using Allabex.Core.WebNext.Controllers;
using Allabex.Core.WebNext.Models.Cache;
using Allabex.Core.WebNext.Models.Providers.DocumentProviders;
using Allabex.Core.WebNext.Models.Trees;
using Allabex.WebNext.Budget.Controllers.Dto;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Mvc;
using Allabex.Core.WebNext.Controllers.Core;
using Allabex.Core.DomainObjects;
using Allabex.Core.Data;
using Allabex.Core.DomainObjects.OutcomeIdentifiers;
using Allabex.Core.DomainObjects.Results;
using Allabex.Budget.DomainObjects.OutcomeIdentifiers;
using Newtonsoft.Json;

namespace Allabex.WebNext.Budget.Controllers
{
    public class AccStateController : BaseAdapterController<CalculateAccStateAdapter>
    {
        private readonly IProxy<AccStateEditAdapter> m_accStateEditProxy;
        private readonly Func<string, ISchemaProvider> m_schemaProviderFactory;
        private readonly IProxy<AccStateAdapter> m_accStateProxy;
        private readonly ICacheStorage m_cacheStorage;

        private ISchemaProvider? m_schemaProviderInner;
        /// <summary>
        /// Created from the factory with "core" on first access and reused for the rest of this
        /// controller instance's lifetime.
        /// </summary>
        private ISchemaProvider SchemaProviderInner => m_schemaProviderInner ??= m_schemaProviderFactory("core");

        public AccStateController(AdapterControllerDeps<CalculateAccStateAdapter> deps,
            Func<string, ISchemaProvider> schemaProviderFactory,
            ICacheStorage cacheStorage, IProxy<AccStateEditAdapter> accStateEditProxy, 
            IProxy<AccStateAdapter> accStateProxy)
        : base(deps)
        {
            m_schemaProviderFactory = schemaProviderFactory;
            m_cacheStorage = cacheStorage;
            m_accStateEditProxy=accStateEditProxy;
            m_accStateProxy = accStateProxy;
        }

        // Загрузка исхода
        // на вход подаем: код документа, номер связи
        public async Task<object> LoadOutcome([FromBody]AccStateRequestDto requestDto,
            CancellationToken cancellationToken)
        {
            if (!ModelState.IsValid)
            {
                return ModelStateError();
            }

            var identifier = requestDto.identifier;

            var documentOutcome = await m_accStateEditProxy.ExecuteAsync(
                a => a.LoadOutcomeAsync(identifier, cancellationToken),
                cancellationToken);

            // Table 5 holds the variable rows; the tree must be built before that table is cleared
            // further down.
            var navItemsTree = AccStateAdapter.BuildVariablesTree(documentOutcome.Data.Tables[5]);

            var navTree = TreeNavigation.GetTree(navItemsTree.DirectChildren.Nodes);

            // Once the rows exist as the "fields" tree, emptying the table keeps them from being
            // returned a second time inside documentOutcome.
            documentOutcome.Data.Tables[5].Clear();

            // FilterData may be null, in which case a null document code is passed along with the
            // link.
            SchemaProviderInner.CleanEditSchema("DOCUMENTS_ACCSTATE", identifier.FilterData?.DocCode, identifier.Link);

            return ActionResult(new
            {
                identifier,
                documentOutcome,
                fields = navTree
            });
        }

        public async Task<ActionResult<DocumentEditOutcome>> FormDocument([FromBody] AccStateFormDocumentRequestDto requestDto, CancellationToken cancellationToken)
        {
            if (!ModelState.IsValid)
            {
                return ModelStateError();
            }

            var identifier = requestDto.identifier;
            // Set on the incoming identifier before it is handed to FormDocument2Async.
            identifier.UseAllScripts = true;

            //наполнение данными таблицы базового счета

            var dt1 = identifier.DocumentEditOutcome.Data.Tables[0];
            var dt3 = identifier.DocumentEditOutcome.Data.Tables[2];

            //копируем одну строку количество строк новой таблице равное количеству выделенных проводок, 
            //чтобы скопировать структуру

            for (var i = 1; i < dt3.Rows.Count; i++)
            {
                dt1.Rows.Add(dt1.Rows[0].ItemArray);
            }

            var linkValue = -1;

            for (var i = 0; i < dt3.Rows.Count; i++)
            {
                // Each row gets a descending negative link: -1, -2, -3 for three rows.
                dt1.Rows[i]["link"]= linkValue--;

                dt1.Rows[i]["corr"] = dt3.Rows[i]["corr"];
                dt1.Rows[i]["account"] = dt3.Rows[i]["account"];
                dt1.Rows[i]["baccount"] = dt3.Rows[i]["baccount"];
            }
            // Marks the copied and edited rows as unchanged, so the adapter receives them as
            // current rows rather than as additions or modifications.
            dt1.AcceptChanges();
           
            var formDocumentResult = await m_accStateProxy.ExecuteAsync(
                a => a.FormDocument2Async(identifier, requestDto.objCodeForm, cancellationToken),
                cancellationToken);

            return ActionResult(formDocumentResult);
        }

        public async Task<ActionResult<DocumentEditOutcome>> CalcAccState([FromBody] AccStateCalculateIdentifierRequestDto requestDto, CancellationToken cancellationToken)
        {
            if (!ModelState.IsValid)
            {
                return ModelStateError();
            }
            #region День без даты

            var identifier = requestDto.identifier;
            // The string is parsed with the current culture. A begin date that equals that parsed
            // value, midnight included, becomes DateTime.MinValue; any other date passes through
            // unchanged.
            if (identifier.BeginDate == DateTime.Parse("01.01.1970"))
                identifier.BeginDate = DateTime.MinValue;

            #endregion

            var documentOutcome = await AdapterProxy.ExecuteAsync(
                a => a.LoadOutcomeAsync(identifier, cancellationToken),
                cancellationToken);

            // Only results whose first table has rows are cached; an empty outcome is returned
            // without an ID.
            if (documentOutcome.Data.Tables.Count > 0 && documentOutcome.Data.Tables[0].Rows.Count > 0)
            {
                var guid = Guid.NewGuid().ToString();

                // The cache entry is keyed by both the client and the new GUID, and the same GUID
                // is returned to the caller in ID.
                await m_cacheStorage.PutAsync(ClientId, guid, documentOutcome, cancellationToken);

                documentOutcome.ID = guid;
            }

            return ActionResult(documentOutcome);
        }

        public async Task<ActionResult<string>> GetVariant(int account)
        {
            if (!ModelState.IsValid)
            {
                return ModelStateError();
            }

            // CancellationToken.None is passed, so an aborted request does not cancel this adapter
            // call.
            var outcome =
                await m_accStateProxy.ExecuteAsync(
                    a => a.GetAccStateVariantAsync(account, CancellationToken.None), CancellationToken.None);

            return outcome.Value;
        }
    }
}
