using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Allabex.Core.Data;
using Allabex.Core.DomainModels;
using Allabex.Core.DomainObjects;
using Allabex.DbClient;
using Allabex.WebNext.Core.Cache;
using Newtonsoft.Json;

namespace Allabex.WebNext.Core
{
    /// <summary>
    /// The signed-in user of one browser client: who they are and the settings of their database
    /// connection. Kept in the user session storage under <see cref="Allabex.Core.WebNext.Models.Core.UserSession.ClientId"/>
    /// and written back there by <see cref="Save"/>. It is the session of the web core
    /// (Allabex.Core.WebNext) as well, so the modules written on that core see the same session:
    /// client id, id, login, connection settings and data source are the core's.
    /// </summary>
    public class UserSession : Allabex.Core.WebNext.Models.Core.UserSession
    {
        public UserSession()
        {
        }

        /// <summary>
        /// A session of the client signed in through the authentication service, kept in the storage: the id the
        /// licence protection module knows the client by, the client's key of that module and the connection profile.
        /// </summary>
        public UserSession(IUserSessionStorage storage, string clientId, string xpksId, string rsa, string profile)
        {
            Storage = storage;
            ClientId = clientId;
            XpksId = xpksId;
            Rsa = rsa;
            Profile = profile;
        }

        /// <summary>
        /// Id of the client at the licence protection module.
        /// </summary>
        public string XpksId { get; set; }

        /// <summary>
        /// The client's key of the licence protection module (RSA, as XML).
        /// </summary>
        public string Rsa { get; set; }

        /// <summary>
        /// Connection profile the user signed in to.
        /// </summary>
        public string Profile { get; set; }

        /// <summary>
        /// How the user signed in (the sign-in's authorization type).
        /// </summary>
        public Allabex.Core.Configuration.AuthorizationType AuthorizationType { get; set; }

        /// <summary>
        /// Authorization type of the server side that signed the user in (the authentication service's).
        /// </summary>
        public Allabex.Core.Configuration.AuthorizationType ServerAuthorizationType { get; set; }

        /// <summary>
        /// Takes how the server signed the user in and the sign-in's authorization type.
        /// </summary>
        public void SetServerAuthorizationType(Allabex.Core.Configuration.AuthorizationType serverAuthorizationType, Allabex.Core.Configuration.AuthorizationType authorizationType)
        {
            ServerAuthorizationType = serverAuthorizationType;
            AuthorizationType = authorizationType;
        }

        /// <summary>
        /// The items of the complex the session works with, once the user chose them (the licensed connect).
        /// </summary>
        public ComplexSelection ComplexSelection { get; set; }

        /// <summary>
        /// Application name the licensed connect's commands carry (the connection's AppName).
        /// </summary>
        public string LoginLicenseAppName { get; set; }

        /// <summary>
        /// When the session's licence state was last looked at (its trace modes changed, its connect made).
        /// </summary>
        public DateTime LastCheckLicense { get; set; }

        /// <summary>
        /// Keeps when the licence state was looked at, and saves the session to its storage when it has one.
        /// </summary>
        public Task SetLastCheckLicense(DateTime dateTime)
        {
            LastCheckLicense = dateTime;
            return Storage == null ? Task.CompletedTask : Save();
        }

        /// <summary>
        /// Whether the user has signed in to the database: the core's <see cref="Allabex.Core.WebNext.Models.Core.UserSession.Authorized"/>.
        /// </summary>
        [JsonIgnore]
        public bool IsAuthorized
        {
            get => Authorized;
            set => Authorized = value;
        }

        /// <summary>
        /// When the user signed in before this session.
        /// </summary>
        public DateTime UserLastEntry { get; set; }

        /// <summary>
        /// Server of the user's database.
        /// </summary>
        [JsonIgnore]
        public string SqlServer => ConnectionSettings?.Server;

        /// <summary>
        /// Version of the user's database (filled at sign-in from the user's account).
        /// </summary>
        [JsonIgnore]
        public string DBVersion => ConnectionSettings?.DbVersion;

        /// <summary>
        /// Name of the user's database.
        /// </summary>
        [JsonIgnore]
        public string DataBase => ConnectionSettings?.DataBase;

        /// <summary>
        /// CRC16 of the name of the user's database (<see cref="Utils.ToCRC16"/>), a short part of cache keys.
        /// </summary>
        [JsonIgnore]
        public string DataBaseCrc16 => Utils.ToCRC16(DataBase);

        /// <summary>
        /// Culture of the user's database connection (its language setting).
        /// </summary>
        [JsonIgnore]
        public string CultureName => ConnectionSettings?.CultureName;

        /// <summary>
        /// Whether the user is the general administrator of the database.
        /// </summary>
        [JsonIgnore]
        public bool IsGeneralAdmin => ConnectionSettings?.UserIsGeneralAdmin == true;

        /// <summary>
        /// Whether the user is the system administrator of the database.
        /// </summary>
        [JsonIgnore]
        public bool IsSysAdmin => ConnectionSettings?.UserIsSysAdmin == true;

        /// <summary>
        /// Stops an action meant for the general administrator: a session of a user who is not one
        /// throws <see cref="Allabex.Core.Exceptions.AuthorizationException"/>.
        /// </summary>
        public void CheckIsGeneralAdmin()
        {
            if (!IsGeneralAdmin)
                throw new Allabex.Core.Exceptions.AuthorizationException("Действие доступно только генеральному администратору");
        }

        /// <summary>
        /// Other databases the user works with in this session.
        /// </summary>
        public List<DataSource> AlternativeDataSources { get; set; } = new List<DataSource>();

        /// <summary>
        /// Name of the user at the authentication service that signed the user in.
        /// </summary>
        public string AuthSvcName { get; set; }

        /// <summary>
        /// How the user was authenticated (the host's authentication method at sign-in).
        /// </summary>
        public Allabex.IdentityModel.Configuration.AuthenticationMethod AuthenticationMethod { get; set; }

        /// <summary>
        /// How the user's sign-in to the database ended.
        /// </summary>
        public ConnectionResult LoginConnectionResult { get; set; }

        /// <summary>
        /// Service accounts the user may work as.
        /// </summary>
        public Account[] Accounts { get; set; }

        /// <summary>
        /// Licence state of the complex; set at sign-in when licensing is used.
        /// </summary>
        public ActivationOutcome RegistrationInfo { get; set; }

        /// <summary>
        /// Trace mode of the SQL commands the list caches run for this session; null when not traced.
        /// </summary>
        public SniffMode DataCacheSniffMode { get; set; }

        /// <summary>
        /// Id of the client application of the session, that its database connections carry.
        /// </summary>
        public Guid СlientAppId { get; set; } = Guid.NewGuid();

        /// <summary>
        /// Licensing mode the session's commands run in: the host's.
        /// </summary>
        [JsonIgnore]
        public LicensingMode CurrentLicensingMode => WebApplicationContext.Current?.LicensingMode ?? LicensingMode.None;

        /// <summary>
        /// Makes the database of the session's connection settings the session's main data source; it
        /// carries the session's access token to the services called for it (print tasks).
        /// </summary>
        public void SetMainDataSource()
        {
            DataSource = new DataSource(ConnectionSettings) { IsMain = true, Name = ConnectionSettings?.DataBase, DisplayedName = ConnectionSettings?.Title, AccessToken = AccessToken };
        }

        /// <summary>
        /// The main data source of the session: the one it holds when that is the main one, else one on
        /// the connection the user signed in with (as <see cref="SetMainDataSource"/> makes it).
        /// </summary>
        [JsonIgnore]
        public DataSource MainDataSource => DataSource?.IsMain == true
            ? DataSource
            : new DataSource(ConnectionSettings) { IsMain = true, Name = ConnectionSettings?.DataBase };

        /// <summary>
        /// Marks the user as signed in to the database.
        /// </summary>
        public void SetActive()
        {
            IsAuthorized = true;
        }

        /// <summary>
        /// Takes who the user is (as the database told at sign-in; an administrator by the user type's flag) and the user's service accounts.
        /// </summary>
        public void UpdateSessionParameters(UserInfo userInfo, AccountsDto accounts)
        {
            Id = userInfo.Id;
            Name = userInfo.Name ?? Name;
            IsAdmin = userInfo.UserType.HasFlag(UserTypes.Administrator);
            UserLastEntry = userInfo.LastEntry;
            if (ConnectionSettings != null)
            {
                ConnectionSettings.UserId = userInfo.Id;
                ConnectionSettings.UserLink = userInfo.Link;
                ConnectionSettings.UserType = userInfo.UserType;
                ConnectionSettings.UserIsSysAdmin = userInfo.IsSysAdmin;
                ConnectionSettings.UserIsGeneralAdmin = userInfo.IsGeneralAdmin;
                ConnectionSettings.UserIsAdvanced = userInfo.IsAdvanced;
                ConnectionSettings.DbVersion = userInfo.DbVersion;
                ConnectionSettings.PlatformVersion = userInfo.PlatformVersion;
            }
            Accounts = accounts?.Accounts;
        }

        /// <summary>
        /// Takes the complex the user's database belongs to (the core's <see cref="Allabex.Core.WebNext.Models.Core.UserSession.ProjectClass"/>).
        /// </summary>
        public void SetProjectClass(ProjectClassOutcome projectClass)
        {
            ProjectClass = projectClass;
        }

        /// <summary>
        /// Storage the session was read from and is saved to.
        /// </summary>
        [JsonIgnore]
        public IUserSessionStorage Storage { get; set; }

        /// <summary>
        /// Replaces the settings of the user's database connection; the session is not saved.
        /// </summary>
        public Task SetConnectionSettings(ConnectionSettings connectionSettings)
        {
            ConnectionSettings = connectionSettings;
            return Task.CompletedTask;
        }

        /// <summary>
        /// Version of the web client the user works in; null when the client did not tell it.
        /// </summary>
        public string WBVersion { get; set; }

        /// <summary>
        /// Access token the authentication service issued for the user; null when the user signed in otherwise.
        /// </summary>
        public string AccessToken { get; set; }

        /// <summary>
        /// Keeps the access token the authentication service issued for the user; the session is not saved.
        /// </summary>
        public Task SetAccessToken(string accessToken)
        {
            AccessToken = accessToken;
            return Task.CompletedTask;
        }

        /// <summary>
        /// Takes the settings of the user's database connection and makes their database the
        /// session's main data source; the session is not saved.
        /// </summary>
        public async Task InitConnectionSetting(ConnectionSettings connectionSettings)
        {
            await SetConnectionSettings(connectionSettings);
            SetMainDataSource();
        }

        /// <summary>
        /// Writes the session to its storage under its client id.
        /// </summary>
        public Task Save()
        {
            if (Storage == null)
            {
                throw new InvalidOperationException("Хранилище сессии пользователя не задано.");
            }

            return Storage.PutOrUpdateAsync(ClientId, this);
        }

        /// <summary>
        /// Writes the session to its storage, or removes it from there when <paramref name="remove"/>
        /// is set (the user signed out).
        /// </summary>
        public Task Save(bool remove)
        {
            if (!remove)
            {
                return Save();
            }

            if (Storage == null)
            {
                throw new InvalidOperationException("Хранилище сессии пользователя не задано.");
            }

            return Storage.RemoveAsync(ClientId);
        }
    }
}
