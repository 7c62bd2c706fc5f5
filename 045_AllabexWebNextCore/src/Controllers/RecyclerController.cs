/*
 * Two async endpoints restore documents from the recycle bin or remove them from it. Each checks
 * the bound request first. It then asks the adapter proxy to run the matching adapter method with
 * the base controller's command arguments and the request's values. The adapter's HtmlResult is
 * returned as is; invalid input returns ModelStateError instead.
 */
using Allabex.Core.Data;
using Allabex.Core.DomainObjects;
using Allabex.Core.DomainObjects.Adapters;
using Allabex.WebNext.Core.Dto.Request;
using Allabex.Core.WebNext.Dto.Request;
using Microsoft.AspNetCore.Mvc;
using Microsoft.Extensions.Logging;
using System;
using System.Threading;
using System.Threading.Tasks;

namespace Allabex.WebNext.Core.Controllers
{
    public class RecyclerController : BaseController<RecyclerAdapter>
    {
        /// <summary>
        /// Dependencies are only forwarded to the base controller, which supplies AdapterProxy.
        /// </summary>
        public RecyclerController(IProxy<RecyclerAdapter> adapterProxy, ILoggerFactory loggerFactory, IUserSessionAccessor userSessionAccessor)
            : base(adapterProxy, loggerFactory, userSessionAccessor) { }

        /// <summary>
        /// Метод восстанавливает удаленные документы из корзины.
        /// </summary>
        /// <param name="requestDto">Запрос на список данных.</param>
        /// <param name="cancellationToken"></param>
        /// <returns>Результат.</returns>
        public async Task<ActionResult<HtmlResult>> RestoreDoc([FromBody] ListLinksRequestDto requestDto, CancellationToken cancellationToken = default)
        {
            // On a failed binding or validation the adapter is never called.
            if (ModelState.IsValid)
            {
                // CreateCommandArguments runs inside the lambda, so it is evaluated only when the
                // proxy invokes it. The same token is given to both the proxy and the adapter
                // call.
                var result = await AdapterProxy
                    .ExecuteAsync(a => a.RestoreDocumentsAsync(CreateCommandArguments(), requestDto.values,
                        cancellationToken), cancellationToken).ConfigureAwait(false);
                // The HtmlResult converts implicitly to ActionResult<HtmlResult>.
                return result;
            }
            else
                return ModelStateError();
        }

        /// <summary>
        /// Метод удаляет документы из корзины.
        /// </summary>
        /// <param name="requestDto">Запрос на список данных.</param>
        /// <param name="cancellationToken"></param>
        /// <returns>Результат.</returns>
        public async Task<ActionResult<HtmlResult>> RemoveDoc([FromBody] ListLinksRequestDto requestDto, CancellationToken cancellationToken = default)
        {
            if (ModelState.IsValid)
            {
                // This mirrors RestoreDoc; only the adapter method differs.
                var result = await AdapterProxy
                    .ExecuteAsync(a => a.RemoveDocumentsAsync(CreateCommandArguments(), requestDto.values,
                        cancellationToken), cancellationToken).ConfigureAwait(false);
                return result;
            }
            else
                return ModelStateError();
        }
    }
}
