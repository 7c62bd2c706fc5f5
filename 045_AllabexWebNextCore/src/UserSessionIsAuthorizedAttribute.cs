/*
 * Action filter that answers 401 before the action runs when the caller lacks a valid session.
 * Unless endpoint metadata includes AllowAnonymous, it takes the session from the request's
 * IUserSessionAccessor, requires it to exist and be authorized, and, when roles were given, checks
 * them with HasAccesByRole. A rejection only sets the status code and returns without calling
 * next, so the action never executes.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc.Filters;
using Microsoft.Extensions.DependencyInjection;
using Allabex.WebNext.Core.Cache;
using Allabex.Core.Web.Http;

namespace Allabex.WebNext.Core
{
	public class UserSessionIsAuthorizedAttribute : Attribute, IAsyncActionFilter
	{
		private readonly string[] m_roles;

		/// <summary>
		/// Without roles, only the session's authorization is checked.
		/// </summary>
		public UserSessionIsAuthorizedAttribute()
		{

		}

		public UserSessionIsAuthorizedAttribute(params string[] roles)
		{
			m_roles = roles;
		}

		public async Task OnActionExecutionAsync(ActionExecutingContext context, ActionExecutionDelegate next)
		{
			// AllowAnonymous in the endpoint metadata skips every check, roles included.
			var isAnonymousAllowed = context.ActionDescriptor.EndpointMetadata
				.OfType<AllowAnonymousAttribute>()
				.Any();

			if (!isAnonymousAllowed)
			{
				var userSessionAccessor = context.HttpContext.RequestServices.GetService<IUserSessionAccessor>();
				var userSession = userSessionAccessor.UserSession;
				if (userSession == null || !userSession.IsAuthorized)
				{
					context.HttpContext.Response.StatusCode = (int)HttpStatusCode.Unauthorized;
					return;
				}

				if (m_roles != null && m_roles.Length != 0 && !HasAccesByRole(userSession))
				{
					context.HttpContext.Response.StatusCode = (int)HttpStatusCode.Unauthorized;
					return;
				}
			}
			await next();
		}

		public bool HasAccesByRole(UserSession session)
		{
			if (m_roles != null && m_roles.Length != 0)
			{
				var sessionType = session.GetType();

				// Every listed name must match a public property of the session: a missing
				// property or a false bool denies, while a null or non-bool value passes. Example:
				// roles IsAdmin and CanEdit pass only if both booleans are true.
				foreach (var propertyName in m_roles)
				{
					var prop = sessionType.GetProperty(propertyName);
					if (prop != null)
					{
						var value = prop.GetValue(session);
						if (value?.GetType() == typeof(bool))
						{
							if (!(bool)value)
							{
								return false;
							}
						}
					}
					else
					{
						return false;
					}
				}

				return true;
			}
			else
			{
				return true;
			}
		}

		private async Task<UserSession> GetUserSession(ActionExecutingContext context)
		{
			try
			{
				var clientId = ClientId.GetClientId(context.HttpContext);

				if (string.IsNullOrEmpty(clientId))
				{
					return null;
				}

				var userSessionStorage = GetUserSessionStorage(context);
				if (userSessionStorage != null)
				{
					return await userSessionStorage.GetAsync(clientId);
				}
			}
			catch (Exception)
			{
				return null;
			}

			return null;
		}

		private IUserSessionStorage GetUserSessionStorage(ActionExecutingContext context)
		{
			try
			{
				return context.HttpContext.RequestServices.GetService<IUserSessionStorage>();
			}
			catch (Exception)
			{
				return null;
			}
		}
	}
}
