using System.Threading;
using System.Threading.Tasks;
using Allabex.Core.Data;
using Allabex.Core.DomainObjects;
using Allabex.Core.DomainObjects.Adapters;
using Allabex.Core.DomainObjects.OutcomeIdentifiers;
using Allabex.Core.DomainObjects.Results;
using Allabex.WebNext.Core;
using Microsoft.AspNetCore.Mvc;
using Microsoft.Extensions.Logging;

namespace Allabex.WebNext.Core.Controllers
{
    /// <summary>
    /// Предоставляет утилиты работы с документами (Pay&Tax, получение штампа)
    /// </summary>
    public class DocumentUtilController : BaseController<DocumentEditAdapter>
    {
        /// <summary>
        /// The adapter is reached only through the proxy.
        /// </summary>
        public DocumentUtilController(IProxy<DocumentEditAdapter> adapterProxy, ILoggerFactory loggerFactory, IUserSessionAccessor userSessionAccessor)
            : base(adapterProxy, loggerFactory, userSessionAccessor)
        { }

        /// <summary>
        /// Расчет Pay&Tax НДС для строки </summary>
        public async Task<ActionResult<RelationalOutcome>> GetPayAndTax(CancellationToken cancellationToken, string bk, string summa)
        {
            // The request is checked before any work is handed to the adapter, so an invalid model
            // never reaches it.
            if (!ModelState.IsValid)
            {
                return ModelStateError();
            }

            bk = Utils.CorrectClientString(bk);
            // An empty summa counts as zero; any other text that cannot be parsed fails the request
            // with a model state error; parsing follows the current culture's decimal separator.
            if (!decimal.TryParse(Utils.CorrectClientString(summa), out decimal dsumma) && !Utils.IsStringEmpty(summa))
            {
                ModelState.AddModelError(nameof(summa), "Сумма не является числом.");
                return ModelStateError();
            }

            var args = CreateCommandArguments();
            // The token goes both to the proxy and to the adapter call, so cancellation can stop
            // either step.
            return await AdapterProxy.ExecuteAsync(a => a.GetPayAndTaxAsync(args, bk, dsumma, cancellationToken), cancellationToken);
        }

        /// <summary>
        /// Получение данных к окну штамп
        /// </summary>
        public async Task<ActionResult<StringResult>> GetStamp(string link, string objCode, CancellationToken cancellationToken)
        {
            if (!ModelState.IsValid)
            {
                return ModelStateError();
            }

            var arguments = CreateCommandArguments();
            return await AdapterProxy.ExecuteAsync(a => a.GetStampAsync(arguments, link, objCode, cancellationToken), cancellationToken);
        }
    }
}
