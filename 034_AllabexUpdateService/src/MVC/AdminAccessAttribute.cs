using System;
using System.Net;
using System.Security.Principal;
using System.Web.Mvc;
using Allabex.UpdateService.MVC;

namespace Allabex.UpdateService.MVC
{
	/// <summary>
	/// Admits a page only when administration is enabled in settings and the user is authenticated.
	/// </summary>
	public class AdminAccessAttribute : AuthorizeAttribute
	{
		private UpdateService _service;
		private IAdminManager _adminManager;

		/// <summary>
		/// Создаёт атрибут с минимальными параметрами.
		/// </summary>
		public AdminAccessAttribute()
			: this(UpdateService.DefaultInstance, AdminManager.DefaultInstance)
		{
		}

		/// <summary>
		/// Создаёт атрибут с указанными параметрами.
		/// </summary>
		/// <param name="service">Служба записи версий.</param>
		/// <param name="adminManager">Диспетчер доступа.</param>
		/// <exception cref="ArgumentNullException">
		/// Один из необходимых параметров: 
		/// <paramref name="service"/> или <paramref name="adminManager"/>
		/// имеет мнимое значение.
		/// </exception>
		public AdminAccessAttribute(UpdateService service, IAdminManager adminManager)
		{
			if (service == null)
				throw new ArgumentNullException("service");
			if (adminManager == null)
				throw new ArgumentNullException("adminManager");
			_service = service;
			_adminManager = adminManager;
		}

		// Основная проверка доступа к странице.
		// Если возвращает true, страница отображается.
		protected override bool AuthorizeCore(System.Web.HttpContextBase httpContext)
		{
			// Администрирование отключено в настройках.
			var authComponent = _service.Settings;
			// Checked first, so disabled administration refuses even signed-in users.
			if (!authComponent.AdminEnabled)
				return false;

			// Нет активной сессии - нужно залогиниться.
			var authSession = httpContext.User;
			// User can be null when no authentication module has set a principal.
			if (authSession == null)
				return false;
			// Есть активная сессия
			if (authSession.Identity.IsAuthenticated)
				return true;
			// Нет активной сессии - нужно залогиниться.
			return false;
		}

		protected override void HandleUnauthorizedRequest(
			AuthorizationContext filterContext)
		{
			string text;
			// The 403 and its text come from IAdminManager, not from Settings.AdminEnabled. When
			// the manager reports administration enabled, the base class answers 401, which forms
			// authentication turns into a login redirect.
			if (!_adminManager.IsAdminEnabled(out text))
			{
				filterContext.Result = new HttpStatusResult(HttpStatusCode.Forbidden, text);
			}
			else
			{
				base.HandleUnauthorizedRequest(filterContext);
			}
		}
	}
}
