/*
 * Dictionary list controller that fills in the client's checked selection from the budgets
 * returned by the budgets adapter before it initializes the list. Init validates the model first.
 * It then looks at checkedOnClient. Only when that value arrives null or empty does Init load
 * budgets through the injected proxy and serialize their keys into a JSON array of objects with a
 * link field. The base class's InitDictInner then builds the list from the request, which may now
 * be filled in.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Allabex.Budget.DomainObjects;
using Allabex.Budget.DomainObjects.Adapters;
using Allabex.Core.Data;
using Allabex.Core.DomainModels.Abstract;
using Allabex.Core.DomainModels.Dictionary;
using Allabex.Core.DomainObjects;
using Allabex.Core.DomainObjects.Abstract;
using Allabex.Core.DomainObjects.Adapters;
using Allabex.Core.DomainObjects.OutcomeIdentifiers;
using Allabex.Core.WebNext.Controllers;
using Allabex.Core.WebNext.Controllers.Lists;
using Allabex.Core.WebNext.Controllers.Lists.Dto;
using Allabex.Core.WebNext.Models;
using Allabex.Core.WebNext.Models.List;
using Microsoft.AspNetCore.Mvc;
using Newtonsoft.Json;

namespace Allabex.WebNext.Budget.Controllers
{
    /// <summary>
    /// Контроллер справочников с учетом доступа пользователя к бюджетам.
    /// </summary>
    public class UserBudgetDictController : ListDictController
    {
        /// <summary>
        /// Proxy to BudgetsAdapter, used only when Init has to build checkedOnClient. It is
        /// separate from the dictionary list provider that the base class receives.
        /// </summary>
        private readonly IProxy<BudgetsAdapter> _budgetsProxy;

        public UserBudgetDictController(
            BaseControllerDeps deps, 
            ListProvider<DictionaryAdapter, DictionaryIdentifier, DocumentListOutcome> listProvider, 
            ModelProvider<GetDictionaryFromServiceModel> getDictionaryFromServiceModelProvider,
            IProxy<BudgetsAdapter> budgetsProxy)
            : base(deps, listProvider, getDictionaryFromServiceModelProvider)
        {
            _budgetsProxy = budgetsProxy;
        }

        /// <summary>
        /// Инициализация списка.
        /// </summary>
        [HttpPost]
        public async Task<ActionResult<ListResult>> Init([FromBody] ListDictInitRequestDto requestDto, CancellationToken cancellationToken = default)
        {
            if (!ModelState.IsValid)
            {
                return ModelStateError();
            }
            
            // A non-empty value sent by the client is kept as is. The budget lookup runs only when
            // the value is null or empty, so no adapter call happens when the client already
            // supplied one.
            if (string.IsNullOrEmpty(requestDto.checkedOnClient))
            {
                requestDto.checkedOnClient = await BuildCheckedOnClientBudgetsString(cancellationToken);
            }
            
            var listResult = await InitDictInner(requestDto, cancellationToken);

            return ActionResult(listResult);
        }
        
        /// <summary>
        /// Формирует список идентификаторов бюджетов, к которым у пользователя есть доступ.
        /// </summary>
        private async Task<string> BuildCheckedOnClientBudgetsString(CancellationToken cancellationToken)
        {
            // Loads the budgets outcome with the shared EmptyIdentifier instance. The token is
            // passed both to the adapter call and to the proxy itself.
            var budgets = await _budgetsProxy.ExecuteAsync(a => a.LoadOutcomeAsync(EmptyIdentifier.Instance, cancellationToken), cancellationToken);

            // Each budget key becomes a one-entry dictionary whose value is the key turned into a
            // string by ToString. For example, key 15 gives a link entry of "15".
            var checkedList = budgets.Budgets.Select(budget => new Dictionary<string, object> { { "link", budget.Key.ToString() } }).ToList();
            // With budgets keyed 3 and 7 this yields [{"link":"3"},{"link":"7"}]. With no budgets
            // it yields [], which is still a non-empty string.
            var checkedString = JsonConvert.SerializeObject(checkedList);

            return checkedString;
        }
    }
}
