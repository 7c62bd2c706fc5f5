/*
 * Builds an HTML report from the NRD registration log for a comma-separated list of service-module
 * links. Each link is parsed as an integer, and its protocol is fetched through the adapter proxy
 * using shared command arguments and the request's ObjCode. Non-empty HTML bodies are
 * concatenated, while any unparsable link or empty body marks the whole response as failed.
 */
using Allabex.Core.Data;
using Allabex.Core.DomainObjects;
using Allabex.Core.DomainObjects.Adapters;
using Allabex.WebNext.Core.Dto.Request;
using Microsoft.AspNetCore.Mvc;
using Microsoft.Extensions.Logging;
using System.Text;

namespace Allabex.WebNext.Core.Controllers
{
    /// <summary>
    /// Контроллер для отчета из журнала регистрации НРД
    /// </summary>
    public class NrdLogController : BaseController<NrdLogAdapter>
    {

        public NrdLogController(IProxy<NrdLogAdapter> nrdLogProxy, ILoggerFactory loggerFactory, IUserSessionAccessor userSessionAccessor)
          : base(nrdLogProxy, loggerFactory, userSessionAccessor)
        { }


        /// <summary>
        /// Получает html-отчет с журналом регистрации для выбранных сервисных модулей.
        /// </summary>
        /// <param name="requestDto">Request-объект.</param>
        /// <returns>ActionResult содержащий html-представление отчета.</returns>
        public async Task<ActionResult<object>> ServiceModule([FromBody] NrdServiceModuleRequestDto requestDto, CancellationToken cancellationToken)
        {
            if (!ModelState.IsValid)
                return ModelStateError();

            // Both values are required, so an empty one returns 400 before any adapter call.
            if (string.IsNullOrEmpty(requestDto.Links) || string.IsNullOrEmpty(requestDto.ObjCode))
                return BadRequest();


            bool hasErrors = false;

            StringBuilder htmlStringBuilder = new();
            // One argument set is created once and reused for every link's call.
            var arguments = CreateCommandArguments();
            var links = requestDto.Links.Split(',');

            foreach (var link in links)
            {
                // An entry like "12a", or the blank from "1,,2", is skipped but flags an error,
                // and later links are still fetched.
                if (!int.TryParse(link, out var linkInt))
                {
                    hasErrors = true;
                    continue;
                }

                var protocolResult = await (AdapterProxy.ExecuteAsync<HtmlResult>(a => a.GetProtocolAsync(arguments, linkInt, requestDto.ObjCode, cancellationToken), arguments, cancellationToken).ConfigureAwait(false));

                // A null result counts as a failure, the same as an empty body.
                if (string.IsNullOrEmpty(protocolResult?.HtmlBody))
                {
                    hasErrors = true;
                }
                else
                {
                    htmlStringBuilder.AppendLine(protocolResult.HtmlBody);
                }
            }

            // A single failure discards all collected HTML and returns only the error message.
            if (hasErrors)
                return new { error = true, message = LocalizableResources.NrdLogController_ServiceModule_Не_удалось_выполнить_операцию_для_всех_объектов__Проверьте_наличие_загруженных_xslt_шаблонов_ };

            // Bodies appear in link order, each followed by a line break.
            return new { error = false, result = new HtmlResult { HtmlBody = htmlStringBuilder.ToString() } };
        }
    }
}
