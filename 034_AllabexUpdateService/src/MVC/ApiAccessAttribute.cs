using System;
using System.Net;
using System.Web;
using System.Web.Mvc;

namespace Allabex.UpdateService.MVC
{
	/// <summary>
	/// Admits an API call when the settings do not require authorization, when the caller is
	/// signed in (the forms cookie from Login), or, with Authorization.Basic on, when a Basic
	/// Authorization header carries the configured credentials. Any other call gets a bare 401 and
	/// the request is marked unauthorized, so the application adds the Basic challenge at its end.
	/// </summary>
	[AttributeUsage(AttributeTargets.Class | AttributeTargets.Method, Inherited = true, AllowMultiple = false)]
	public class ApiAccessAttribute : AuthorizeAttribute
	{
		private UpdateService service;

		public ApiAccessAttribute()
			: this(UpdateService.DefaultInstance)
		{
		}

		public ApiAccessAttribute(UpdateService service)
		{
			this.service = service;
		}

		protected override bool AuthorizeCore(HttpContextBase httpContext)
		{
			var settings = service.Settings;
			if (!settings.AuthorizationRequired)
				return true;

			var user = httpContext.User;
			if (user != null && user.Identity.IsAuthenticated)
				return true;

			NetworkCredential credentials;
			return settings.AuthorizationBasic &&
				httpContext.Request.IsBasicAuthorizationRequest(out credentials) &&
				credentials.UserName.Equals(settings.AuthorizationCredentials.UserName, StringComparison.InvariantCultureIgnoreCase) &&
				credentials.Password == settings.AuthorizationCredentials.Password;
		}

		protected override void HandleUnauthorizedRequest(AuthorizationContext filterContext)
		{
			filterContext.HttpContext.MarkRequestUnauthorized(true);
			filterContext.Result = new HttpStatusResult(HttpStatusCode.Unauthorized);
		}
	}
}
