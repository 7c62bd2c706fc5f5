/*
 * Web endpoints over BudgetsAdapter, reached through the base class's AdapterProxy. Load fetches
 * the budgets outcome with an empty identifier and wraps it in an action result. Save validates
 * the model, then passes the posted list of links to the adapter's SaveChangesAsync and returns
 * its QueryResult.
 */
using Allabex.Budget.DomainObjects.Adapters;
using Allabex.Budget.DomainObjects;
using Allabex.Core.WebNext.Controllers.Core;
using Microsoft.AspNetCore.Mvc;
using System.Threading;
using System.Threading.Tasks;
using Allabex.Core.WebNext.Controllers;
using Allabex.Core.WebNext.Dto.Request;
using System.Linq.Expressions;
using Allabex.Core.Data;
using Allabex.Core.DomainObjects.OutcomeIdentifiers;

namespace Allabex.WebNext.Budget.Controllers
{
    /// <summary>
    /// Контроллер получения структуры бюджетов пользователя.
    /// </summary>
    public class UserBudgetsController : BaseAdapterController<BudgetsAdapter>
    {
        public UserBudgetsController(AdapterControllerDeps<BudgetsAdapter> deps) : base(deps)
        {
        }

        /// <summary>
        /// Загрузка данных.
        /// </summary>
        /// <param name="cancellationToken">Отмена операции.</param>
        public async Task<ActionResult<BudgetsOutcome>> Load(CancellationToken cancellationToken)
        {
            // No request body is read. A fresh empty identifier is all the adapter receives.
            var outcome = await AdapterProxy.ExecuteAsync(a => a.LoadOutcomeAsync(new EmptyIdentifier(), cancellationToken), cancellationToken);
            return ActionResult(outcome);
        }
        
        /// <summary>
        /// Сохранение связей пользователя с бюджетами.
        /// </summary>
        public async Task<ActionResult<QueryResult>> Save(
            [FromBody] ListLinksRequestDto requestDto,
            CancellationToken cancellationToken)
        {
            if (!ModelState.IsValid)
            {
                return ModelStateError();
            }

            var queryResult = await AdapterProxy.ExecuteAsync(a => a.SaveChangesAsync(requestDto.links, cancellationToken), cancellationToken);
            // The QueryResult converts implicitly to ActionResult<QueryResult>, so it is returned
            // without the ActionResult helper that Load uses.
            return queryResult;
        }
    }
}
