/*
 * Decides whether an HTTP request may use the upload service and builds the status result it
 * should get. If the service settings require authorization, a user who is already authenticated
 * passes. Otherwise, when Basic auth is enabled, credentials from the Authorization header or from
 * the plain arguments are compared with the configured user name and password. A login-attempt
 * manager taken from the request services then checks for an active lock and records each failure
 * or success. Any exception during these checks ends in a generic 401.
 */
using System;
using System.Net;
using System.Security.Claims;
using System.Security.Principal;
using System.Threading.Tasks;
using Allabex.LoginAttemptFilter.Extensions;
using Allabex.LoginAttemptFilter.Services;
using Allabex.LoginAttemptFilter.Services.Default;
using Allabex.UploadService;
using Allabex.UploadService.MVC;
using Microsoft.AspNetCore.Http;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Primitives;

namespace Allabex.UploadWebService.LoginModel
{
	public static class LoginManager
	{

		/// <returns>
		/// success - res2 = status 200
		/// failure - res2 = status code and message
		/// </returns>
		public static async Task<(bool isSuccess, HttpStatusResult res2)> Login(HttpContext httpContext, string loginPlain = null, string passwordPlain = null)
		{
			// The service is resolved per request, and a missing registration throws before any
			// settings are read.
			var service = httpContext.RequestServices.GetService<IUploadService>() ?? throw new ArgumentNullException(nameof(IUploadService));
			var settings = service.Settings;

			if (!settings.AuthorizationRequired)
			{
				return (true, new HttpStatusResult(200));
			}
			else
			{
				try
				{
					bool authorized = false;
					ClaimsPrincipal claimsPrincipal = httpContext.User;

					// Starts as the authenticated identity's name, or an empty string, so the lock
					// check below always has a login to key on.
					var login = claimsPrincipal.Identity?.Name ?? "";

					if (claimsPrincipal.Identity is { IsAuthenticated: true })
					{
						authorized = true;
					}

					if (!authorized && settings.AuthorizationBasic)
					{

                        string password;
						if (httpContext.Request.IsBasicAuthorizationRequest(out var creds))
						{
							login = creds.UserName;
							password = creds.Password;
						}
						else
						{
							// Header credentials take priority over the method arguments, and null
							// arguments become empty strings.
							login = loginPlain ?? "";
							password = passwordPlain ?? "";
						}

                        // The user name match ignores case, while the password check is left to
                        // PasswordHelper with the settings.
                        if (login.Equals(settings.AuthorizationCredentials.UserName, StringComparison.InvariantCultureIgnoreCase))
						{
							if (PasswordHelper.CheckPassword(password, settings))
							{
								authorized = true;
							}
						}
					}

					var loginAttemptManager = httpContext.RequestServices.GetService<ILoginAttemptManager>() ?? throw new ArgumentNullException(nameof(ILoginAttemptManager));

					// The lock check runs even when the credentials were correct, so a locked
					// login is refused while the returned dwell time is above zero.
					var lockDwell = await loginAttemptManager.CheckLoginAttemptsAsync(login, httpContext);
					if (lockDwell > TimeSpan.Zero)
					{
						if (settings.AuthorizationBasic)
						{
							// The Basic challenge header lets clients prompt for credentials
							// again.
							httpContext.Response.Headers.Add("WWW-Authenticate", "Basic realm=UserName:Password");
						}

						LockInfo lockInfo = await loginAttemptManager.GetLockInfoAsync(httpContext, login);
						service.LogError("Block BruteForce - Action - " + lockInfo?.Message);

						return (false, new HttpStatusResult(HttpStatusCode.Unauthorized, "Превышено число ошибочных попыток входа. В результате " + lockInfo?.Message)
						{
							ContentType = "text/plain"
						});
					}

					if (!authorized)
					{
                        string badText = "Предоставлены неверные реквизиты входа (логин или пароль)";

						// An error while recording the failed attempt is swallowed, so the 401 is
						// still returned, only without the manager's message or challenge header.
						try
						{
							var res = await loginAttemptManager.FailureAsync(httpContext, login);
							badText += " " + res.Message;

							if (settings.AuthorizationBasic)
							{
								httpContext.Response.Headers.Add("WWW-Authenticate", "Basic realm=UserName:Password");
							}
						}
						catch (Exception)
						{
						}

						var result = new HttpStatusResult(HttpStatusCode.Unauthorized, badText)
						{
							ContentType = "text/plain"
						};
                        service.LogError("Auth Failure login:" + login + ", ip: " + httpContext.GetIpAddress());
						return (false, result);
					}
					// попытки входа
					await loginAttemptManager.SuccessAsync(httpContext, login);

				}
				catch (Exception ex)
				{
					// Errors anywhere in the checks, including a missing ILoginAttemptManager, are
					// logged and turned into a plain-text 401.
					service.LogError("Auth Failure got error", ex);
					var result = new HttpStatusResult(HttpStatusCode.Unauthorized, "(401) Unauthorized")
					{
						ContentType = "text/plain"
					};
					return (false, result);
				}

				// Reached only when the request is authorized, not locked, and its success has
				// been recorded.
				return (true, new HttpStatusResult(200));
			}
		}

	}
}
