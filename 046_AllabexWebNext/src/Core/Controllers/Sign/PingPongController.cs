using Allabex.Core.Data;
using Allabex.WebNext.Crypto.WebSigner;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Logging;

namespace Allabex.WebNext.Core.Controllers.Sign
{
	/// <summary>
	/// Контроллер пошагового обмена с браузерным подписантом: каждый ответ говорит подписанту,
	/// какой шаг выполнить с данными и какому действию какого контроллера вернуть результат.
	/// </summary>
	/// <typeparam name="TController">Тип контроллера.</typeparam>
	public abstract class PingPongController<TController> : BaseController where TController : PingPongController<TController>
	{
		protected PingPongController(ILoggerFactory loggerFactory, IUserSessionAccessor userSessionAccessor)
			: base(loggerFactory, userSessionAccessor)
		{
		}

		/// <summary>
		/// У запроса есть сессия пользователя.
		/// </summary>
		protected bool IsSessionInitiated => UserSession != null;

		/// <summary>
		/// Прокси домена запроса.
		/// </summary>
		protected IDomainProxy DomainProxy => HttpContext.RequestServices.GetRequiredService<IDomainProxy>();

		/// <summary>
		/// Ответ шага: данные, шаг подписанта и действие, которому вернуть результат; контроллер
		/// ответа - этот, если не задан.
		/// </summary>
		protected object TuneResult(TuneResultDto result)
		{
			result.Controller ??= ControllerContext.ActionDescriptor.ControllerName;
			return result;
		}

		protected object TuneResult(object data, string module, string method)
		{
			return TuneResult(new TuneResultDto { Data = data, Module = module, Method = method });
		}
	}
}
