/*
 * Loads and saves the accounts and corrs open to a given user, through UserCorrSelectionsAdapter
 * via the base AdapterProxy. Each action checks model state first. It then calls InitUserContext,
 * which runs the session's admin check, before it touches the adapter. Load builds an identifier
 * from the posted user id and name and returns the first table of the accounts data set and the
 * first table of the corrs data set. Save forwards the posted user id and the six permission lists
 * unchanged.
 */
using Allabex.Budget.DomainObjects;
using Allabex.Budget.DomainObjects.Adapters;
using Allabex.Budget.DomainObjects.OutcomeIdentifiers;
using Allabex.Core.WebNext.Controllers.Core;
using Allabex.WebNext.Budget.Controllers.Dto;
using Microsoft.AspNetCore.Mvc;
using System.Threading;
using System.Threading.Tasks;
using Allabex.Core.Data;
using Allabex.Core.DomainObjects.Abstract;
using Allabex.Core.WebNext;
using Allabex.Core.WebNext.Controllers;
using Allabex.Core.WebNext.Models;

namespace Allabex.WebNext.Budget.Controllers
{
    /// <summary>
    /// Контроллер получения доступных счетов и корресподдентов пользователя.
    /// </summary>
    public class UserCorrSelectionsController : BaseAdapterController<UserCorrSelectionsAdapter>
    {
        public UserCorrSelectionsController(AdapterControllerDeps<UserCorrSelectionsAdapter> deps) : base(deps)
        {
        }

        /// <summary>
        /// Загрузка состава таблиц доступных корреспондентов и счетов пользователя.
        /// </summary>
        /// <param name="requestDto">Тело запроса с идентификатором и именем пользователя.</param>
        /// <param name="cancellationToken">Отмена операции.</param>
        public async Task<ActionResult> Load([FromBody] UsersCorrLoadRequestDto requestDto, CancellationToken cancellationToken)
        {
            if (!ModelState.IsValid)
            {
                return ModelStateError();
            }

            // Placed before the identifier is built and the adapter is called, so the admin check
            // comes ahead of any load.
            InitUserContext();

            var identifier = new UserCorrSelectionsIdentifier
            {
                UserId = requestDto.userId,
                UserName = requestDto.userName
            };

            var outcome = await AdapterProxy.ExecuteAsync(na => na.LoadOutcomeAsync(identifier, cancellationToken), cancellationToken);

            // Only Tables[0] of each data set reaches the client, as an anonymous object with
            // AccountsTable and CorrsTable. Any further tables in either data set are dropped.
            return ActionResult(new 
            { 
                AccountsTable = outcome.Accounts.Tables[0],
                CorrsTable = outcome.Corrs.Tables[0]
            });
        }
        
        /// <summary>
        /// Сохранение доступных корреспондентов и счетов пользователя.
        /// </summary>
        /// <param name="requestDto">Тело запроса с идентификатором пользователя и списками прав.</param>
        /// <param name="cancellationToken">Отмена операции.</param>
        public async Task<ActionResult<ISaveResult>> Save([FromBody] UsersCorrSaveRequestDto requestDto, CancellationToken cancellationToken)
        {
            if (!ModelState.IsValid)
            {
                return ModelStateError();
            }

            // Same admin check as in Load, run before any change reaches the adapter.
            InitUserContext();

            // The six lists go to the adapter in a fixed order: corrIns, corrSel, corrAdm, then
            // accIns, accSel, accAdm. This order must match SaveChangesAsync's parameters, because
            // swapping two arguments would silently apply one set of rights to the other list.
            var saveResult = await AdapterProxy.ExecuteAsync(a => a.SaveChangesAsync(
                requestDto.userId, 
                requestDto.corrIns, 
                requestDto.corrSel, 
                requestDto.corrAdm, 
                requestDto.accIns, 
                requestDto.accSel, 
                requestDto.accAdm, 
                cancellationToken), cancellationToken);

            // Serialized with Json rather than the ActionResult helper that Load uses.
            return Json(saveResult);
        }

        private void InitUserContext()
        {
            UserSession.CheckIsAdmin();
        }
    }
}
