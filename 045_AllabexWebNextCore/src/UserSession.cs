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
    /// connection. Kept in the user session storage under <see cref="ClientId"/> and written back
    /// there by <see cref="Save"/>.
    /// </summary>
    public class UserSession
    {
        /// <summary>
        /// Id of the browser client the session belongs to.
        /// </summary>
        public string ClientId { get; set; }

        /// <summary>
        /// Id of the user in the database.
        /// </summary>
        public int Id { get; set; }

        /// <summary>
        /// Login of the user.
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// Whether the user has signed in to the database.
        /// </summary>
        public bool IsAuthorized { get; set; }

        /// <summary>
        /// When the user signed in before this session.
        /// </summary>
        public DateTime UserLastEntry { get; set; }

        /// <summary>
        /// Settings of the user's database connection.
        /// </summary>
        public ConnectionSettings ConnectionSettings { get; set; }

        /// <summary>
        /// Server of the user's database.
        /// </summary>
        [JsonIgnore]
        public string SqlServer => ConnectionSettings?.Server;

        /// <summary>
        /// Name of the user's database.
        /// </summary>
        [JsonIgnore]
        public string DataBase => ConnectionSettings?.DataBase;

        /// <summary>
        /// Whether the user is the general administrator of the database.
        /// </summary>
        [JsonIgnore]
        public bool IsGeneralAdmin => ConnectionSettings?.UserIsGeneralAdmin == true;

        /// <summary>
        /// Data source the user works with: the main database of the session once
        /// <see cref="SetMainDataSource"/> made it.
        /// </summary>
        public DataSource DataSource { get; set; }

        /// <summary>
        /// Other databases the user works with in this session.
        /// </summary>
        public List<DataSource> AlternativeDataSources { get; set; } = new List<DataSource>();

        /// <summary>
        /// How the user's sign-in to the database ended.
        /// </summary>
        public ConnectionResult LoginConnectionResult { get; set; }

        /// <summary>
        /// Service accounts the user may work as.
        /// </summary>
        public Account[] Accounts { get; set; }

        /// <summary>
        /// The complex the user's database belongs to; null before the sign-in read it.
        /// </summary>
        public ProjectClassOutcome ProjectClass { get; set; }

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
        /// Makes the database of the session's connection settings the session's main data source.
        /// </summary>
        public void SetMainDataSource()
        {
            DataSource = new DataSource(ConnectionSettings) { IsMain = true, Name = ConnectionSettings?.DataBase, DisplayedName = ConnectionSettings?.Title };
        }

        /// <summary>
        /// Marks the user as signed in to the database.
        /// </summary>
        public void SetActive()
        {
            IsAuthorized = true;
        }

        /// <summary>
        /// Takes who the user is (as the database told at sign-in) and the user's service accounts.
        /// </summary>
        public void UpdateSessionParameters(UserInfo userInfo, AccountsDto accounts)
        {
            Id = userInfo.Id;
            Name = userInfo.Name ?? Name;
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
        /// Takes the complex the user's database belongs to.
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
