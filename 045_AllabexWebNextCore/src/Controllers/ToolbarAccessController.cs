/*
 * Loads and saves toolbar access settings through a ToolbarAccessAdapter proxy, open only to
 * sessions authorized as "IsGeneralAdmin". LoadOutcome asks the adapter for a navigation tree and
 * converts its direct child nodes with TreeNavigationCheck.GetTree. Save maps each posted item to
 * a NavigationItem and passes the list, with uid, linkVar and fromMaket, to the adapter's
 * SaveChangesAsync.
 */
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using Allabex.Core.Data;
using Allabex.Core.DomainObjects.Adapters;
using Allabex.Core.DomainObjects.Nodes;
using Allabex.Core.Extensions;
using Allabex.Core.Tree;
using Allabex.WebNext.Core.Dto;
using Allabex.WebNext.Core.Dto.Request;
using Microsoft.AspNetCore.Mvc;
using Microsoft.Extensions.Logging;

namespace Allabex.WebNext.Core.Controllers
{
    /// <summary>
    /// Контроллер по работе с доступом панели инструментов
    /// </summary>
    [UserSessionIsAuthorized("IsGeneralAdmin")]
    public class ToolbarAccessController : BaseController<ToolbarAccessAdapter>
    {
        public ToolbarAccessController(
            IProxy<ToolbarAccessAdapter> adapterProxy,
            ILoggerFactory loggerFactory,
            IUserSessionAccessor userSessionAccessor)
            : base(adapterProxy, loggerFactory, userSessionAccessor)
        { }

        /// <inheritdoc cref="TreeNavigationCheck"/>
        public async Task<ActionResult<List<TreeNavigationCheck.WebAccessNode>>> LoadOutcome(
            [FromBody] ToolbarAccessRequestDto requestDto, CancellationToken cancellationToken)
        {
            if (!ModelState.IsValid)
            {
                return ModelStateError();
            }

            // Built before the adapter call, so the lambda captures ready arguments; the token is
            // passed both to the adapter method and to ExecuteAsync.
            var args = CreateCommandArguments();
            NavigationTreeOutcome navigationTreeOutcome = await AdapterProxy.ExecuteAsync(
                a => a.LoadOutcomeAsync(args, requestDto.identifier, cancellationToken), cancellationToken);

            // Only the tree's direct children are converted, with an empty string as GetTree's
            // second argument; the conversion result is what the action returns.
            return navigationTreeOutcome.Tree.DirectChildren.Nodes.ReturnThanDispose(
                    childrenNodes => TreeNavigationCheck.GetTree(childrenNodes,
                        string.Empty));
        }

        /// <summary>
        /// Сохранение доступов панели инструментов
        /// </summary>
        public async Task<object> Save([FromBody] ToolbarAccessSaveRequestDto requestDto, CancellationToken cancellationToken)
        {
            if (!ModelState.IsValid)
            {
                return ModelStateError();
            }

            var changes = new List<INavigationItem>();

            foreach (ToolbarAccessSaveDto item in requestDto.data)
            {
                // Checked items get AccessBase 0 and unchecked ones 1: an item with Checked true
                // goes out as AccessBase 0.
                changes.Add(new NavigationItem()
                {
                    Code = item.Code,
                    Checked = item.Checked,
                    AccessBase = item.Checked ? 0 : 1
                });
            }

            // The changes and the request's uid, linkVar and fromMaket values are passed in this
            // order, unchanged.
            var args = CreateCommandArguments(
                changes,
                requestDto.uid,
                requestDto.linkVar,
                requestDto.fromMaket);

            var result = await AdapterProxy.ExecuteAsync(
                a => a.SaveChangesAsync(args, cancellationToken), cancellationToken);

            // Whatever SaveChangesAsync returns is sent back to the client as is.
            return result;
        }
    }
}
