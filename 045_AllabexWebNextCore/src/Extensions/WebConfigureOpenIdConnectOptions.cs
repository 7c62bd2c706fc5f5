/*
 * Configures the OpenID Connect handler for web sign-in. After the base configuration runs, it
 * switches to the authorization-code flow with PKCE, saves tokens, and wires static handlers to
 * the handler's events. Most handlers only log. The authentication-failure, access-denied,
 * remote-failure and ticket handlers redirect to the SignInError page and call HandleResponse, so
 * the default processing stops there. The ticket handler passes the parsed access token to a
 * LoginManager resolved from request services, and the URL builders and the public HandleIdxError
 * share the error parameter constants.
 */
using System;
using System.Collections.Generic;
using System.IdentityModel.Tokens.Jwt;
using System.Linq;
using System.Threading.Tasks;
using Allabex.Core.Exceptions;
using Allabex.IdentityModel.Extensions;
using Allabex.IdentityModel.Jwt;
using Allabex.Services.Common.SslPolicy;
using Microsoft.AspNetCore.Authentication;
using Microsoft.AspNetCore.Authentication.Cookies;
using Microsoft.AspNetCore.Authentication.OpenIdConnect;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.WebUtilities;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Logging;

namespace Allabex.WebNext.Core.Extensions
{
    public class WebConfigureOpenIdConnectOptions : ConfigureOpenIdConnectOptions
    {
        /// <summary>
        /// Both callback paths are relative to the request path base, and the handler builds its
        /// redirect_uri from them.
        /// </summary>
        private const string SIGNIN_CALLBACK = "/signin-oidc";
        private const string SIGNOUT_CALLBACK = "/signout-oidc-callback";
        /// <summary>
        /// Serves as a query parameter name on the error page and as a key into exception Data in
        /// OnAuthenticationFailed. OnRemoteFailure also compares form keys against it, ignoring
        /// case.
        /// </summary>
        public const string OIDC_ERROR_PARAM = "error";
        public const string OIDC_ERROR_DESCRIPTION_PARAM = "error_description";
        private const string OIDC_INVALID_CLIENT = "invalid_client";
        /// <summary>
        /// Path segment of the error page; BuildErrorUrl and BuildQueryString add a trailing slash
        /// after it, while HandleIdxError does not.
        /// </summary>
        public const string ERROR_URL = "SignInError";

        public WebConfigureOpenIdConnectOptions(
            IServerCertificateValidator serverCertificateValidator,
            OpenIdConnectOptions openIdConnectOptions,
            string authenticationScheme = null ) 
            :base( serverCertificateValidator, openIdConnectOptions, authenticationScheme ) 
        {

        }

        /// <summary>
        /// The base copy runs first so the settings below override whatever the source options
        /// carried, and each event assignment replaces any handler set earlier for that event.
        /// </summary>
        protected override void Configure( OpenIdConnectOptions destOptions, OpenIdConnectOptions sourceOptions )
        {
            base.Configure( destOptions, sourceOptions );

            // The returned ID token is not required to carry a nonce.
            destOptions.ProtocolValidator.RequireNonce = false;
            destOptions.CallbackPath = SIGNIN_CALLBACK;
            destOptions.SignedOutCallbackPath = SIGNOUT_CALLBACK;
            destOptions.ResponseType = "code";
            destOptions.UsePkce = true;
            destOptions.GetClaimsFromUserInfoEndpoint = true;
            // OnTicketReceived reads access_token and id_token from the authentication properties.
            // Without this setting both are missing, and every login takes the error path.
            destOptions.SaveTokens = true;

            destOptions.Events.OnAuthorizationCodeReceived = OnAuthorizationCodeReceived;
            destOptions.Events.OnRedirectToIdentityProvider = OnRedirectToIdentityProvider;
            destOptions.Events.OnAccessDenied = OnAccessDenied;
            destOptions.Events.OnRemoteFailure = OnRemoteFailure;
            destOptions.Events.OnAuthenticationFailed = OnAuthenticationFailed;
            destOptions.Events.OnTokenResponseReceived = OnTokenResponseReceived;
            destOptions.Events.OnUserInformationReceived = OnUserInformationReceived;
            destOptions.Events.OnTokenValidated = OnTokenValidated;
            destOptions.Events.OnTicketReceived = OnTicketReceived;

            destOptions.Events.OnRemoteSignOut = OnRemoteSignOut;
            destOptions.Events.OnRedirectToIdentityProviderForSignOut = OnRedirectToIdentityProviderForSignOut;
            destOptions.Events.OnSignedOutCallbackRedirect = OnSignedOutCallbackRedirect;
        }

        /// <summary>
        /// When the sign-out callback arrives without properties, the redirect falls back to the
        /// app root: the path base, or "/" when there is none.
        /// </summary>
        private static Task OnSignedOutCallbackRedirect( RemoteSignOutContext arg )
        {
            var logger = arg.HttpContext.CreateLogger<OpenIdConnectEvents>();
            logger?.LogInformation( "OnSignedOutCallbackRedirect" );
            arg.Properties = arg.Properties
                            ?? new AuthenticationProperties{ RedirectUri = arg.Request.PathBase.HasValue ? (string)arg.Request.PathBase : "/" };
            return Task.CompletedTask;
        }

        private static Task OnRedirectToIdentityProviderForSignOut( RedirectContext arg )
        {
            var logger = arg.HttpContext.CreateLogger<OpenIdConnectEvents>();
            logger?.LogInformation( "OnRedirectToIdentityProviderForSignOut" );
            return Task.CompletedTask;
        }

        private static Task OnRemoteSignOut( RemoteSignOutContext arg )
        {
            var logger = arg.HttpContext.CreateLogger<OpenIdConnectEvents>();
            logger?.LogInformation( "OnRemoteSignOut" );
            return Task.CompletedTask;
        }

        private static Task OnAuthorizationCodeReceived( AuthorizationCodeReceivedContext arg )
        {
            var logger = arg.HttpContext.CreateLogger<OpenIdConnectEvents>();
            logger?.LogInformation( "OnAuthorizationCodeReceived" );
            return Task.CompletedTask;
        }

        /// <summary>
        /// Fires before the challenge redirects the browser to the authorize endpoint.
        /// </summary>
        private static Task OnRedirectToIdentityProvider( RedirectContext context )
        {
            var logger = context.HttpContext.CreateLogger<OpenIdConnectEvents>();

            logger?.LogInformation( "redirect to {Authority}", context.Options.Authority );

            // A request such as ?login_hint=user1 adds login_hint=user1 to the authorize URL;
            // without that query value the protocol message is left as built.
            if( context.Request.Query.TryGetValue( "login_hint", out var login_hint ) )
            {
                // передаём login_hint в authorize 
                context.ProtocolMessage.SetParameter( "login_hint", login_hint );
            }

            return Task.CompletedTask;
        }

        private static Task OnTokenValidated( TokenValidatedContext context )
        {
            var logger = context.HttpContext.CreateLogger<OpenIdConnectEvents>();
            logger?.LogInformation( "OnTokenValidated: {ValidFrom} {ValidTo}",
                                    context.SecurityToken.ValidFrom,
                                    context.SecurityToken.ValidTo );
            return Task.CompletedTask;
        }

        private static Task OnUserInformationReceived( UserInformationReceivedContext context )
        {
            var logger = context.HttpContext.CreateLogger<OpenIdConnectEvents>();
            logger?.LogInformation( "OnUserInformationReceived {RootElement}", context.User.RootElement );
            return Task.CompletedTask;
        }

        private static Task OnTokenResponseReceived( TokenResponseReceivedContext context )
        {
            var logger = context.HttpContext.CreateLogger<OpenIdConnectEvents>();
            // Logs only whether an access token came back, not its value.
            logger?.LogInformation( "TokenResponseReceived: {HasAccessToken}", !string.IsNullOrEmpty( context.TokenEndpointResponse.AccessToken ) );
            return Task.CompletedTask;
        }

        /// <summary>
        /// Reads the provider's error code and description from the exception's Data, using the
        /// same keys as the query parameters; missing entries become empty strings.
        /// </summary>
        private static Task OnAuthenticationFailed( AuthenticationFailedContext context )
        {
            var logger = context.HttpContext.CreateLogger<OpenIdConnectEvents>();
            var error = context.Exception.Data[OIDC_ERROR_PARAM]?.ToString() ?? "";
            var errorDescription = context.Exception.Data[OIDC_ERROR_DESCRIPTION_PARAM]?.ToString() ?? "";

            // Only invalid_client gets a localized description; any other code keeps the
            // description taken from the exception.
            if( error.Equals( OIDC_INVALID_CLIENT ) )
            {
                errorDescription = LocalizableResources.WebConfigureOpenIdConnectOptions_OnAuthenticationFailed_Некорректная_конфигурация_клиента;
            }

            logger.LogError( context.Exception, "Ошибка аутентификации" );
            // Example: path base /app with error invalid_client gives
            // /app/SignInError/?error=invalid_client&error_description= followed by the encoded
            // localized text.
            context.Response.Redirect( BuildErrorUrl( context.Request, error, errorDescription ) );

            // Stops the handler's default failure processing so the redirect above becomes the
            // response.
            context.HandleResponse();
            return Task.CompletedTask;
        }

        private static Task OnAccessDenied( AccessDeniedContext context )
        {
            var logger = context.HttpContext.CreateLogger<OpenIdConnectEvents>();

            logger?.LogInformation( "OnAccessDenied:" );
            // Copies any posted form fields onto the error page URL; without a form it returns to
            // the app root instead.
            context.Response.Redirect( BuildQueryString( context.Request ) );
            context.HandleResponse();

            return Task.CompletedTask;
        }

        private static Task OnRemoteFailure( RemoteFailureContext context )
        {
            var logger = context.HttpContext.CreateLogger<OpenIdConnectEvents>();

            logger?.LogInformation( "OnRemoteFailure:" );

            // The flag ends up true only when the request has a form with at least one key and
            // none of those keys is error or error_description, ignoring case.
            var hasFormContentType = context.Request?.HasFormContentType ?? false;
            if( hasFormContentType )
            {
                var form = context.Request?.Form;
                if( form?.Keys != null && form.Keys.Count > 0 )
                {
                    hasFormContentType = !context.Request.Form.Keys.Any(  (k) => k.ToLower() == OIDC_ERROR_PARAM ||
                                              k.ToLower() == OIDC_ERROR_DESCRIPTION_PARAM );
                }
                else
                {
                    hasFormContentType = false;
                }
            }

            // A form carrying the provider's error fields, or no form at all, goes to
            // BuildQueryString, which either copies the fields onto the error page or returns the
            // path base.
            if( hasFormContentType )
            {
                // A correlation failure, matched on the exception message ignoring case, sends the
                // user back to the app root rather than to the error page.
                var needIncreaseTimeout = context.Failure.Message.Contains( "Correlation failed", StringComparison.CurrentCultureIgnoreCase );

                if( needIncreaseTimeout )
                {
                    logger?.LogInformation( "Correlation failed. Increase RemoteAuthenticationTimeout" );
                    context.Response.Redirect( context.Request.PathBase.HasValue ? context.Request.PathBase.Value ?? "" : "/" );
                }
                else
                {
                    // Only the failure message goes into the error parameter; the description
                    // stays empty.
                    context.Response.Redirect( BuildErrorUrl( context.Request, context.Failure ) );
                }
            }
            else
            {
                context.Response.Redirect( BuildQueryString( context.Request ) );
            }

            // Marks the failure as handled so the handler does not rethrow it.
            context.HandleResponse();

            return Task.CompletedTask;
        }

        /// <summary>
        /// Runs after the ticket is built and before the handler signs in with it. The tokens are
        /// readable here because Configure sets SaveTokens.
        /// </summary>
        private static async Task OnTicketReceived( TicketReceivedContext context )
        {
            var logger = context.HttpContext.CreateLogger<OpenIdConnectEvents>();
            JwtSecurityToken accessToken = null;
            var accessTokenString = string.Empty; 
            var idTokenString = string.Empty;
            
            if( context.Properties != null )
            {
                accessTokenString = context.Properties.GetTokenValue( "access_token" );
                idTokenString = context.Properties.GetTokenValue( "id_token" );
            }

            try
            {
                logger?.LogInformation( "OnTicketReceived:" );

                // Parses the saved access token as a JWT. A malformed string makes ReadJwtToken
                // throw, and that exception lands in the same catch as the explicit
                // SoftExceptions.
                accessToken = !String.IsNullOrEmpty( accessTokenString )
                                  ? new JwtSecurityTokenHandler().ReadJwtToken( accessTokenString )
                                  : null;

                if( accessToken == null )
                {
                    throw new SoftException("OnTicketReceived: access_token is null");
                }

                // GetService returns null when LoginManager is not registered; that case is turned
                // into an exception so it follows the same error path.
                var loginManager = context.HttpContext.RequestServices.GetService<LoginManager>();
                if(loginManager != null)
                {
                    // The login manager receives the ticket context and the parsed token, and any
                    // exception it throws is caught below.
                    await loginManager.StartSessionAndLoginAsync(context, accessToken);
                }
                else
                {
                    throw new SoftException("OnTicketReceived: LoginManager is null");
                }
            }
            catch( Exception e )
            {
                // Signs in with the cookie scheme using the ticket's principal but fresh
                // properties that hold only id_token. This step is skipped when no ID token came
                // back.
                if( !String.IsNullOrEmpty( idTokenString ) )
                {
                    // Устанавливаем IdToken в свойства куки для корректного выхода 
                    var properties = new AuthenticationProperties();
                    properties.StoreTokens( new List<AuthenticationToken>
                                            {
                                                new AuthenticationToken
                                                {
                                                    Name = "id_token",
                                                    Value = idTokenString
                                                }
                                            } );

                    await context.HttpContext.SignInAsync( CookieAuthenticationDefaults.AuthenticationScheme,
                                                           context.Principal,
                                                           properties );
                }

                // The exception message, not the localized text, is what gets logged.
                var error = e.Message + ";";

                var errorDescription = accessToken != null ? UserClaimsString( accessToken ) : "";
                logger.LogError( e, error );
                // The user sees only a generic localized message with an empty description, while
                // the details stay in the log.
                error = LocalizableResources.WebConfigureOpenIdConnectOptions_OnTicketReceived_Ошибка_входа__Обратитесь_к_администратору_комплекса;
                errorDescription = "";

                context.Response.Redirect( BuildErrorUrl( context.HttpContext.Request, error, errorDescription ) );

                // Ends processing here, so the handler neither signs in this ticket nor redirects
                // to its own return URL.
                context.HandleResponse();
            }
        }

        /// <summary>
        /// Returns null when UserClaims cannot be built from the token's claims, so callers need
        /// not catch.
        /// </summary>
        private static UserClaims TryGetUserClaims( JwtSecurityToken jwtSecurityToken )
        {
            try
            {
                return new UserClaims( jwtSecurityToken.Claims );
            }
            catch( Exception )
            {
                return null;
            }
        }

        /// <summary>
        /// Output has the shape "username: x, datasourcetype: y, server: z, database: w". The whole
        /// string, values included, is lower-cased, and it is empty when claims are unavailable.
        /// </summary>
        private static string UserClaimsString( JwtSecurityToken jwtSecurityToken )
        {
            var result = string.Empty; 
            var userClaims = TryGetUserClaims( jwtSecurityToken );
            if( userClaims != null )
            {
                return string.Format("UserName: {0}, DataSourceType: {1}, Server: {2}, DataBase: {3}", 
                                     userClaims.UserName, userClaims.DataSourceType, userClaims.Server, userClaims.Database)
                             .ToLowerInvariant();
            }

            return result;
        }

        /// <summary>
        /// Public entry for sign-in errors raised outside the handler events. A message containing
        /// both IDX208 and SSL picks the SSL trust text, IDX208 alone picks the service-unavailable
        /// text, and any other message picks the metadata error text.
        /// </summary>
        public static void HandleIdxError( HttpContext httpContext, Exception exception, ILogger logger )
        {
            logger?.LogError( exception, "external provider: signin error" );

            var isSslError = exception.Message.Contains( "SSL" );
            var isIDX208Error = exception.Message.Contains( "IDX208" );
            var sslError = isSslError
                               ? LocalizableResources.OpenIdConnectController_SignIn_Не_удалось_установить_доверие_для_защищенного_канала_SSL_
                               : LocalizableResources.OpenIdConnectController_SignIn_Сервис_аутентификации_недоступен_;
            var error = isIDX208Error ? sslError : LocalizableResources.OpenIdConnectController_SignIn_Ошибка_получения_метаданных_сервиса_аутентификации_;
            // Unlike BuildErrorUrl, only the error parameter is set and no trailing slash follows
            // SignInError.
            var url = QueryHelpers.AddQueryString( httpContext.Request.PathBase.Value + "/SignInError",
                                                   new Dictionary<string, string> { { OIDC_ERROR_PARAM, error } } );
            httpContext.Response.Redirect( url );
        }

        /// <summary>
        /// Puts the exception message into the error parameter and leaves the description empty.
        /// </summary>
        public static string BuildErrorUrl( HttpRequest request, Exception exception )
        {
            return BuildErrorUrl( request, exception.Message );
        }

        /// <summary>
        /// Example: path base /app and error "a b" give
        /// /app/SignInError/?error=a%20b&amp;error_description=. An empty path base gives
        /// /SignInError/ with the same query.
        /// </summary>
        private static string BuildErrorUrl( HttpRequest request, string error = "", string errorDescription = "" )
        {
            var pathBase = request.PathBase.Value + "/" + ERROR_URL + "/";

            return QueryHelpers.AddQueryString( pathBase, new Dictionary<string, string> { { OIDC_ERROR_PARAM, error }, { OIDC_ERROR_DESCRIPTION_PARAM, errorDescription } } );
        }

        private static string BuildQueryString( HttpRequest request )
        {
            // A missing or empty form returns the path base, or "/" when it is empty, instead of
            // the error page.
            if( !request.HasFormContentType || request.Form.Keys.Count == 0 ) return request.PathBase.HasValue ? request.PathBase.Value ?? "" : "/";

            var pathBase = request.PathBase.Value;

            var form = request.Form;
            var queryDict = new Dictionary<string, string>();

            foreach ( var key in form.Keys )
            {
                if( !queryDict.ContainsKey( key ) )
                {
                    // Several values under one key are joined with commas when StringValues
                    // converts to string. Example: form error=access_denied with path base /app
                    // gives /app/SignInError/?error=access_denied.
                    queryDict.Add( key, form[key] );
                }
            }

            return QueryHelpers.AddQueryString( pathBase + "/" + ERROR_URL + "/", queryDict );
        }
    }
}
