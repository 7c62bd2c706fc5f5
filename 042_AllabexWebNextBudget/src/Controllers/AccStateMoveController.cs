/*
 * Serves a list of movements over account states through three POST endpoints, each of which first
 * returns a model-state error when request validation fails. Flow passes the request identifier to
 * the inherited list provider, which starts a list load bound to the current request id and
 * reports progress messages. FlowDirect skips the list provider and loads the outcome at once
 * through the movement adapter proxy. SchemaFlow loads the schema of the selected accounts through
 * a separate schema adapter proxy. Flow and FlowDirect each overwrite the identifier's TableName
 * with their own table name before loading.
 */
using Autofac;
using Allabex.Budget.DomainObjects.Adapters;
using Allabex.Budget.DomainObjects.OutcomeIdentifiers;
using Allabex.Core.Data;
using Allabex.Core.WebNext.Controllers;
using Allabex.Core.WebNext.Controllers.Lists;
using Allabex.Core.WebNext.Models.List;
using Allabex.Core.WebNext.Models;
using Microsoft.AspNetCore.Mvc;
using System.Threading;
using System.Threading.Tasks;
using Allabex.Core.DomainObjects;
using Allabex.WebNext.Budget.Controllers.Dto;
using Newtonsoft.Json;
using Allabex.Core.Collections;

namespace Allabex.WebNext.Budget.Controllers
{
    /// <summary>
    /// Контроллер для списка движений по 706
    /// </summary>
    public class AccStateMoveController : ListBaseController<AccStateMoveAdapter2, AccStateMoveIdentifier, DocumentListOutcome>
    {
        #region Внутренние переменные

        /// <summary>
        /// Within this class, only SchemaFlow uses this proxy.
        /// </summary>
        private readonly IProxy<AccStateSchemaAdapter> _accStateSchemaProxy;        
        /// <summary>
        /// Within this class, only FlowDirect uses this proxy, while Flow goes through the
        /// inherited ListProvider instead.
        /// </summary>
        private readonly IProxy<AccStateMoveAdapter2> _accStateMoveProxy;

        #endregion

        /// <summary>
        /// Конструктор контроллера
        /// </summary>
        /// <param name="deps">Контейнер зависимостей</param>
        /// <param name="listProvider">Объект провайдера состояний списка</param>
        /// <param name="accStateSchemaProxy">Прокси адаптера схемы счетов</param>
        /// <param name="accStateMoveProxy">Прокси адаптера движений</param>
        public AccStateMoveController(
            BaseControllerDeps deps,
            ListProvider<AccStateMoveAdapter2, AccStateMoveIdentifier, DocumentListOutcome>
                listProvider,
                    IProxy<AccStateSchemaAdapter> accStateSchemaProxy,
                    IProxy<AccStateMoveAdapter2> accStateMoveProxy) : base(deps, listProvider)
        {
            _accStateSchemaProxy = accStateSchemaProxy;
            _accStateMoveProxy = accStateMoveProxy;
        }

        #region Методы


        //Загрузка данных
        [HttpPost("~/[controller]/[action]")]
        public async Task<ActionResult<ListResult>> Flow(
            [FromBody] AccStateMoveIdentifierRequestDto requestDto, CancellationToken cancellationToken)
        {
            if (!ModelState.IsValid)
                return ModelStateError();


            // The request must carry an identifier, because the next line writes to it without a
            // null check.
            var identifier = requestDto.identifier;

            // Whatever table name the client sent is replaced here, so every list load through
            // Flow uses this name.
            identifier.TableName = "#TABLE_ACC_STATE_MOVE";

            // RequestId and ProgressMessage come from the base controller and tie the list state
            // to this request. The provider's result is then wrapped by the inherited ActionResult
            // helper.
            var result = await ListProvider.Init(identifier, RequestId, cancellationToken: cancellationToken, progressMessage: ProgressMessage);
            return ActionResult(result);
        }


        /// <summary>
        /// Метод получения cхемы списка выбранных счетов движений по 706
        /// </summary>
        /// <param name="requestDto">Объект со структурой запроса</param>
        /// <param name="cancellationToken">Токен отмены операции</param>
        /// <returns>Схема списка выбранных счетов движений по 706</returns>
        [HttpPost("~/[controller]/[action]")]
        public async Task<ActionResult<IOutcome>> SchemaFlow(
            [FromBody] AccStateSchemaIdentifierRequestDto requestDto, CancellationToken cancellationToken)
        {
            if (!ModelState.IsValid)
                return ModelStateError();

            // The proxy supplies the adapter instance to the lambda. The same token is passed both
            // to the proxy and to the load so that either can stop on cancellation.
            var result = await _accStateSchemaProxy.ExecuteAsync(a =>
                a.LoadOutcomeAsync(requestDto.identifier, cancellationToken), cancellationToken);
            return ActionResult(result);
        }
      
        /// <summary>
        /// Метод получения прямой информации
        /// </summary>
        /// <param name="requestDto">Объект со структурой запроса</param>
        /// <param name="cancellationToken">Токен отмены операции</param>
        /// <returns>Список движений по 706</returns>
        [HttpPost("~/[controller]/[action]")]
        public async Task<ActionResult<DocumentListOutcome>> FlowDirect(
            [FromBody] AccStateMoveIdentifierRequestDto requestDto, CancellationToken cancellationToken)
        {
            if (!ModelState.IsValid)
                return ModelStateError();

            var identifier = requestDto.identifier;

            // This name differs from the one Flow sets, so direct loads and list-provider loads
            // read different tables.
            identifier.TableName = "#t_acc_move";

            // The outcome is returned as it comes from the adapter, with no list state created for
            // it.
            var result = await _accStateMoveProxy.ExecuteAsync(a =>
                a.LoadOutcomeAsync(identifier, cancellationToken), cancellationToken);
            return ActionResult(result);
        }

        #endregion
    }
}
