using System;
using System.Threading.Tasks;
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
    }
}
