using System;
using System.Collections.Concurrent;
using System.Threading;
using System.Threading.Tasks;
using Allabex.Core.Data;
using Allabex.Core.DomainModels.Abstract;
using Allabex.Core.DomainObjects.Adapters;
using Allabex.Core.DomainObjects.Settings;
using Allabex.DbClient.Interfaces;

namespace Allabex.Core.DomainModels
{
    /// <summary>
    /// Settings of objects (object code, property code, user) of the model's data source, read
    /// through the settings adapter. The user -1 means the value common to all users.
    /// </summary>
    public class SettingsModel : BaseModel
    {
        private static readonly ConcurrentDictionary<string, (DateTime Expires, string Value)> s_cache = new ConcurrentDictionary<string, (DateTime, string)>();

        private readonly IProxy<SettingsAdapter> m_settingsProxy;

        public SettingsModel(BaseModelDeps baseModelDeps, IProxy<SettingsAdapter> settingsProxy) : base(baseModelDeps)
        {
            m_settingsProxy = settingsProxy;
        }

        /// <summary>
        /// The value common to all users; null when it is not set.
        /// </summary>
        public async Task<string> GetValueAsync(string objCode, string propCode, CancellationToken cancellationToken = default)
        {
            var arguments = new CommandArguments(DataSource);
            return await m_settingsProxy.ExecuteAsync(a => a.GetValueAsync(arguments, objCode, propCode, -1, cancellationToken), cancellationToken).ConfigureAwait(false);
        }

        /// <summary>
        /// The value common to all users, read again only after the given time since the last read of
        /// the same setting of the same database.
        /// </summary>
        public async Task<string> GetValueAsync(string objCode, string propCode, TimeSpan expiration, CancellationToken cancellationToken = default)
        {
            var settings = DataSource.ConnectionSettings;
            var key = $"{settings?.Server}|{settings?.DataBase}|{objCode}|{propCode}";
            if (s_cache.TryGetValue(key, out var cached) && cached.Expires > DateTime.UtcNow)
                return cached.Value;

            var value = await GetValueAsync(objCode, propCode, cancellationToken).ConfigureAwait(false);
            s_cache[key] = (DateTime.UtcNow + expiration, value);
            return value;
        }

        /// <summary>
        /// The links chosen for the setting by the user.
        /// </summary>
        public async Task<ReferLinks> GetLinksAsync(string objCode, string propCode, int user, CancellationToken cancellationToken = default)
        {
            var arguments = new CommandArguments(DataSource);
            return await m_settingsProxy.ExecuteAsync(a => a.GetReferLinks2Async(arguments, objCode, propCode, user, cancellationToken), cancellationToken).ConfigureAwait(false);
        }
    }
}
