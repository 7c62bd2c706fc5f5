using Allabex.Budget.DomainObjects.OutcomeIdentifiers;
using Allabex.Budget.DomainObjects.Adapters;
using Allabex.Core.DomainObjects;
using Allabex.Core.WebNext.Controllers;
using Allabex.Core.WebNext.Controllers.Lists;
using Allabex.Core.WebNext.Models;
using Allabex.Core.WebNext.Models.List;
using Microsoft.AspNetCore.Mvc;
using Allabex.WebNext.Budget.Controllers.Dto;
using System.Diagnostics;
using Allabex.Core.Collections;
using System.Threading;
using System.Threading.Tasks;

namespace Allabex.WebNext.Budget.Controllers
{
    /// <summary>
    /// Контроллер для списка движений по 706 контролирующий
    /// </summary>
    public class AccStateMoveCtrlController : ListBaseController<AccStateMoveCtrlAdapter, AccStateMoveCtrlIdentifier, DocumentListOutcome>
    {
        #region Внутренние переменные

        /// <summary>
        /// Объект адаптера
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)] private readonly AccStateMoveCtrlAdapter _accStateMoveCtrlAdapter;

        #endregion     

        /// <summary>
        /// Конструктор контроллера
        /// </summary>
        /// <param name="deps">Контейнер зависимостей</param>
        /// <param name="listProvider">Провайдер списка</param>
        /// <param name="accStateMoveCtrlAdapter">Объект адаптера</param>
        public AccStateMoveCtrlController(
            BaseControllerDeps deps,
            ListProvider<AccStateMoveCtrlAdapter, AccStateMoveCtrlIdentifier, DocumentListOutcome>
                listProvider,
            AccStateMoveCtrlAdapter accStateMoveCtrlAdapter) : base(deps, listProvider)
        {
            // The adapter is injected alongside the list provider so the direct action can call it
            // without going through the provider.
            _accStateMoveCtrlAdapter = accStateMoveCtrlAdapter;
        }

        #region Методы

        /// <summary>
        /// Метод возвращающий контролирующие движения по ЗС - список.
        /// </summary>
        /// <param name="requestDto">Объект со структурой запроса</param>
        /// <param name="cancellationToken">Токен отмены операции</param>
        /// <returns>Список контролирующих движений по ЗС</returns>
        [HttpPost("~/[controller]/[action]")]
        public async Task<ActionResult<ListResult>> AccStateMoveCtrl(
            [FromBody] AccStateCtrlIdentifierRequestDto requestDto, CancellationToken cancellationToken)
        {
            if (!ModelState.IsValid)
                return ModelStateError();

            // A missing identifier is replaced by a new one here, so this action still runs when
            // the body carries only the filter fields.
            var identifier = requestDto.identifier ?? new AccStateMoveCtrlIdentifier();

            // The parameter set is always rebuilt from the request fields, so parameters sent
            // inside the identifier are discarded and never merged.
            identifier.SpParameters = null;
            // Keys are the stored procedure parameter names; all seven are always added, including
            // fields the client left unset.
            identifier.SpParameters = new SerializableStringDictionary
            {
                { "nLink", requestDto.nLink },
                { "nDocLink", requestDto.nDocLink },
                { "nObject", requestDto.nObject },
                { "dDate", requestDto.dDate },
                { "cField", requestDto.cField },
                { "cGrpVars", requestDto.cGrpVars },
                { "cGrpVals", requestDto.cGrpVals }
            };

            // Like Flow, this goes through the list provider under RequestId and returns a
            // ListResult.
            var result = await ListProvider.Init(identifier, RequestId, cancellationToken: cancellationToken, progressMessage: ProgressMessage);
            return ActionResult(result);
        }

        /// <summary>
        /// Метод возвращающий контролирующие движения по ЗС - список. Без использования задания - синхронно.
        /// </summary>
        /// <param name="requestDto">Объект со структурой запроса</param>
        /// <param name="cancellationToken">Токен отмены операции</param>
        /// <returns>Список контролирующих движений по ЗС без кэширования</returns>
        [HttpPost("~/[controller]/[action]")]
        public async Task<ActionResult<DocumentListOutcome>> AccStateMoveCtrlDirect(
            [FromBody] AccStateCtrlIdentifierRequestDto requestDto, CancellationToken cancellationToken)
        {
            if (!ModelState.IsValid)
                return ModelStateError();

            // As in AccStateMoveCtrl, a missing identifier is replaced by a new one; when the
            // identifier carries no SpParameters, the nLink and other filter fields of the request
            // are copied into them.
            var identifier = requestDto.identifier ?? new AccStateMoveCtrlIdentifier();

            identifier.SpParameters ??= new SerializableStringDictionary
            {
                { "nLink", requestDto.nLink },
                { "nDocLink", requestDto.nDocLink },
                { "nObject", requestDto.nObject },
                { "dDate", requestDto.dDate },
                { "cField", requestDto.cField },
                { "cGrpVars", requestDto.cGrpVars },
                { "cGrpVals", requestDto.cGrpVals }
            };

            identifier.TableName = "#t_acc_move";

            // The adapter is called directly, with no list provider and no proxy, so the outcome
            // is returned in the same request.
            var result = await _accStateMoveCtrlAdapter.LoadOutcomeAsync(identifier, cancellationToken);
            return ActionResult(result);
        }

        #endregion
    }
}
