/*
 * Signs a user session in against its data source and gets it ready for use. LoginAsync has the
 * registration model log the user in, stores the user info and accounts in the session, and picks
 * a ConnectionResult from the user type. LoginUserSessionAsync then loads the project class,
 * licensing info and cache version where the result calls for them, marks the session active and
 * saves it. StartSessionAndLoginAsync builds a new session from an identity-provider token and
 * runs that same path. Disconnect releases the registration and saves the session, logging
 * failures instead of throwing them.
 */
using Allabex.Core;
using Allabex.Core.DomainModels;
using Allabex.Core.DomainModels.Abstract;
using Allabex.Core.DomainObjects;
using Allabex.Core.DomainObjects.Adapters;
using Allabex.Core.DomainObjects.OutcomeIdentifiers;
using Allabex.Core.Exceptions;
using Allabex.Core.ListCache.Abstract;
using Allabex.DbClient;
using Allabex.DbClient.PostgreSQL;
using Allabex.IdentityModel.Configuration;
using Allabex.Utilities;
using Allabex.WebNext.Core.Models.Login;
using Microsoft.Extensions.Logging;
using Microsoft.Extensions.Options;
using System;
using System.Threading;
using System.Threading.Tasks;

namespace Allabex.WebNext.Core
{
    public class LoginManager : ILoginManager
    {
        /// <summary>
        /// Receives the project's complex version after a login, keyed by server and database.
        /// </summary>
        private readonly IListCacheService<DocumentListAdapter, DocumentListIdentifier, DocumentListOutcome> m_listCacheService;
        private readonly ModelProvider<ProjectClassModel> m_modelProviderProjectClass;
        private readonly ModelProvider<ActivationModel> m_modelProviderActivation;
        private readonly ModelProvider<RegistrationModel> m_modelProviderRegistration;
        private readonly DbAccessProvider m_dbAccessProvider;
        /// <summary>
        /// Read once from the options in the constructor, so later changes to the options have no
        /// effect on this instance.
        /// </summary>
        private readonly AuthenticationOptions m_authenticationOptions;

        private readonly ILogger m_logger;

        public LoginManager(
            ILoggerFactory loggerFactory,
            IListCacheService<DocumentListAdapter, DocumentListIdentifier, DocumentListOutcome> listCacheService,
            ModelProvider<ProjectClassModel> modelProviderProjectClass,
            ModelProvider<ActivationModel> modelProviderActivation,
            ModelProvider<RegistrationModel> modelProviderRegistration,
            DbAccessProvider dbAccessProvider,
            IOptions<AuthenticationOptions> authenticationOptions)
        {
            m_logger = loggerFactory.CreateLogger<LoginManager>();
            m_listCacheService = listCacheService;
            m_modelProviderProjectClass = modelProviderProjectClass;
            m_modelProviderActivation = modelProviderActivation;
            m_modelProviderRegistration = modelProviderRegistration;
            m_dbAccessProvider = dbAccessProvider;
            m_authenticationOptions = authenticationOptions.Value;
        }

        /// <summary>
        /// The exceptions from LoginAsync go through ProcessLoginException first: it may swap them
        /// for a SoftException, and otherwise they are rethrown unchanged.
        /// </summary>
        public async Task<ConnectionResult> LoginUserSessionAsync(UserSession userSession, CancellationToken cancellationToken = default)
        {
            ConnectionResult connectionResult;
            UserInfo userInfo;

            try
            {
                (connectionResult, userInfo) = await LoginAsync(userSession, cancellationToken);
            }
            catch (Exception exception)
            {
                ProcessLoginException(exception);
                throw;
            }

            // MasterDbAccess does not enter this block, so it gets no project class, registration
            // info or cache version, but it is still activated below.
            if (connectionResult == ConnectionResult.Success || connectionResult == ConnectionResult.MasterDbWithoutAccess)
            {
                // Keep this order: GetRegistrationInfoAsync and the cache call both read
                // userSession.ProjectClass, which this call sets.
                await GetProjectClassAsync(userSession, userInfo, cancellationToken);
                await GetRegistrationInfoAsync(userSession, cancellationToken);

                try
                {
                    await  m_listCacheService.TrySetVersionAsync(userSession.ConnectionSettings.Server, 
                        userSession.ConnectionSettings.DataBase, userSession.ProjectClass.ComplexVersion.ToString(), cancellationToken: cancellationToken);
                }
                catch (PostgreSQLException2 e)
                {
                    // Only PostgreSQLException2 from the cache is wrapped, with the original kept
                    // as the inner exception; other exceptions from the cache pass through
                    // unchanged.
                    throw new Allabex.Core.Exceptions.SoftException(LocalizableResources.LoginManager_LoginUserSessionAsync_Не_удалось_подключиться_к_серверу_кэша, e);
                }
            }

            if (connectionResult == ConnectionResult.Success || connectionResult == ConnectionResult.MasterDbAccess || connectionResult == ConnectionResult.MasterDbWithoutAccess)
            {
                // Any other ConnectionResult returns without this final activation and save,
                // though LoginAsync has already saved the session once.
                userSession.SetActive();
                userSession.SetMainDataSource();
                await userSession.Save(false);
            }

            return connectionResult;
        }

        private async Task<(ConnectionResult, UserInfo)> LoginAsync(UserSession userSession, CancellationToken cancellationToken = default)
        {
            ConnectionSettings connectionSettings = userSession.ConnectionSettings;

            RegistrationModel registrationModel = m_modelProviderRegistration.ResolveModel(userSession.DataSource);
            UserInfo userInfo = await registrationModel.LoginAsync(userSession.DataSource, WebLocaleManager.GetAppConfigLocaleSetting(), cancellationToken);

            AccountsDto accounts = await registrationModel.GetAccountsAsync(cancellationToken);

            // The user info and accounts are written and saved before the rights check, so the
            // saved session holds them even when NotRegisteredInDatabaseException follows.
            userSession.UpdateSessionParameters(userInfo, accounts);
            userSession.SetMainDataSource();
            await userSession.Save(false);

            // Manager rights need both the DBManager user type and a non-empty master database
            // name for this data source type. For example, a DBManager with an empty master name
            // and no other flags gets neither right and is rejected.
            bool flagManagerRights = userInfo.UserType == UserTypes.DBManager && !string.IsNullOrEmpty(m_dbAccessProvider.ResolveDbAccess(connectionSettings.DataSourceType).GetMasterDatabase());
            bool flagOtherRights = userInfo.UserType.HasAnyFlags(UserTypes.Customer, UserTypes.Developer, UserTypes.Provider);

            if (!flagManagerRights && !flagOtherRights)
                throw new NotRegisteredInDatabaseException();

            // Manager rights take precedence: a DBManager with a master database gets
            // MasterDbAccess even if it also has a Customer flag.
            return (flagManagerRights ? ConnectionResult.MasterDbAccess : ConnectionResult.Success, userInfo);
        }

        /// <summary>
        /// This method only acts under the Mixed and ADonly authentication methods. Under any other
        /// method it returns, and the caller's throw rethrows the original exception.
        /// </summary>
        private void ProcessLoginException(Exception exception)
        {
            if (m_authenticationOptions.AuthenticationMethod == AuthenticationMethod.Mixed || m_authenticationOptions.AuthenticationMethod == AuthenticationMethod.ADonly)
            {
                if (exception is InvalidPasswordException invalidPasswordException)
                {
                    // The inner message, when present, is added to the logged text inside "<br>("
                    // and ")". The thrown SoftException carries a fixed message instead.
                    string detailMessage = invalidPasswordException.InnerException != null ? "<br>(" + invalidPasswordException.InnerException.Message + ")" : "";
                    string loggingMessage = invalidPasswordException.Message + detailMessage;

                    m_logger.LogError(invalidPasswordException, loggingMessage);
                    string errorMessage = "Некорректная конфигурация единого логина.";
                    throw new SoftException(errorMessage, invalidPasswordException);
                }
            }
        }

        private async Task GetRegistrationInfoAsync(UserSession userSession, CancellationToken cancellationToken = default)
        {
            // With licensing off, RegistrationInfo is left as it was.
            if (!WebApplicationContext.Current.UseLicensing)
                return;

            ActivationModel model = m_modelProviderActivation.ResolveModel(userSession.DataSource);
            userSession.RegistrationInfo = await model.GetRegistrationInfoAsync(userSession.ProjectClass.ComplexId, cancellationToken);
        }

        private async Task GetProjectClassAsync(UserSession userSession, UserInfo userInfo, CancellationToken cancellationToken = default)
        {
            // The model is resolved for the session's data source, so each data source gets its
            // own project class query.
            ProjectClassOutcome projectClass = await m_modelProviderProjectClass.ResolveModel(userSession.DataSource).GetDataAsync(cancellationToken: cancellationToken);
            // The signed-in user's full name, as the sign-in read it (dbo.register_login).
            projectClass.UserName = userInfo.FullName;
            userSession.SetProjectClass(projectClass);
        }

        /// <summary>
        /// The two steps have separate try blocks, so a failed registration disconnect still lets
        /// the session be saved. Neither failure reaches the caller.
        /// </summary>
        public async Task Disconnect(UserSession userSession)
        {
            try
            {
                // A session with no name skips the registration disconnect and only gets the save.
                if (!string.IsNullOrEmpty(userSession.Name))
                {
                    RegistrationModel model = m_modelProviderRegistration.ResolveModel(userSession.DataSource);
                    model.Disconnect(WebApplicationContext.Current.UseLicensing, userSession.AlternativeDataSources);
                }
            }
            catch (Exception e)
            {
                m_logger.LogError(e, "Error trying RegistratinModel.Disconnect");
            }

            try
            {
                await userSession.Save(true);
            }
            catch (Exception e)
            {
                m_logger.LogError(e, "Error trying remove user session");
            }
        }

        /// <summary>
        /// Opens the user's session for a sign-in through the identity provider: the database
        /// named by the access token's claims (data source type, server, database; else the
        /// profile's) is signed in to with the login of the connection profile the token names
        /// ("ConnectionProfiles", the host's own login), the token's user being the account the
        /// commands run as (ExecutionContextUser) when it is another; a profile without a login
        /// signs in as the token's user with the token as the credential.
        /// The session keeps the token (the services called for the user take it) and is stored
        /// under a new client id, which goes into the signed-in principal.
        /// </summary>
        public async Task StartSessionAndLoginAsync(Microsoft.AspNetCore.Authentication.TicketReceivedContext context,
            System.IdentityModel.Tokens.Jwt.JwtSecurityToken accessToken)
        {
            var claims = new Allabex.IdentityModel.Jwt.UserClaims(accessToken.Claims);
            var httpContext = context.HttpContext;
            // GetService returns null when no storage is registered, and the session is then built
            // with a null Storage.
            var storage = (Allabex.WebNext.Core.Cache.IUserSessionStorage)httpContext.RequestServices.GetService(typeof(Allabex.WebNext.Core.Cache.IUserSessionStorage));
            var userSession = new UserSession
            {
                ClientId = Guid.NewGuid().ToString("N"),
                Name = claims.UserName,
                Storage = storage
            };
            // The profile is null when no profile factory is registered or the factory returns
            // null. Every later use of profile allows for that.
            var profile = ((Func<string, Allabex.DbClient.Configuration.SqlClientSettings>)httpContext.RequestServices
                .GetService(typeof(Func<string, Allabex.DbClient.Configuration.SqlClientSettings>)))?.Invoke(claims.Profile)?.ConnectionSettings;
            // This is true only when the profile has a non-empty login. The fallbacks below stay
            // safe when profile is null.
            var hostLogin = !string.IsNullOrEmpty(profile?.UserName);
            await userSession.SetConnectionSettings(new ConnectionSettings
            {
                DataSourceType = (DataSourceTypes)(claims.DataSourceType ?? (int)(profile?.DataSourceType ?? DataSourceTypes.PostgreSql)),
                Server = string.IsNullOrEmpty(claims.Server) ? profile?.Server : claims.Server,
                DataBase = string.IsNullOrEmpty(claims.Database) ? profile?.DataBase : claims.Database,
                UserName = hostLogin ? profile.UserName : claims.UserName,
                Password = hostLogin ? profile.Password : accessToken.RawData,
                ExecutionContextUser = hostLogin && profile.UserName != claims.UserName ? claims.UserName : null,
                UserHostAddress = httpContext.Connection.RemoteIpAddress?.ToString()
            });
            await userSession.SetAccessToken(accessToken.RawData);
            userSession.SetMainDataSource();

            // An exception from the login propagates, and the client id claim below is then never
            // added.
            userSession.LoginConnectionResult = await LoginUserSessionAsync(userSession, httpContext.RequestAborted);

            var identity = (System.Security.Claims.ClaimsIdentity)context.Principal.Identity;
            // The claim is added after a successful login so the principal can be tied back to
            // this stored session.
            identity.AddClaim(new System.Security.Claims.Claim(Allabex.WebNext.Core.Extensions.ClaimsPrincipalExtensions.CLIENT_ID_CLAIM, userSession.ClientId));
        }
    }
}
