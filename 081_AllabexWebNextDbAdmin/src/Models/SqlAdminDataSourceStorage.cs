/*
 * Keeps data sources in the session storage under the current client id and remembers, per SQL
 * server, which keys were stored, so they can all be dropped together. PutAsync writes the data
 * source first and then appends its key to a list stored under a server-derived key.
 * RemoveAllKeysAsync reads that list, removes each listed entry and then removes the list itself.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Allabex.Core.Data;
using Allabex.WebNext.Core;
using Allabex.WebNext.Core.Cache;

namespace Allabex.WebNext.DbAdmin.Models 
{
    public class SqlAdminDataSourceStorage
    {
        private readonly UserSession m_userSession;
        private readonly ISessionStorage m_sessionStorage;
        
        /// <summary>
        /// Evaluated at each call from the session captured at construction, so every entry is
        /// partitioned by the client id current at that moment.
        /// </summary>
        private string ClientId => m_userSession.ClientId;


        public SqlAdminDataSourceStorage(IUserSessionAccessor userSessionAccessor, ISessionStorage sessionStorage)
        {
            m_userSession = userSessionAccessor.UserSession;
            m_sessionStorage = sessionStorage;
        }
        
        public Task<DataSource> GetAsync(string dataSourceKey)
        {
            return m_sessionStorage.GetAsync<DataSource>(ClientId, dataSourceKey);
        }
        
        public async Task RemoveAsync(string dataSourceKey)
        {
            await m_sessionStorage.RemoveAsync(ClientId, dataSourceKey);
        }
        
        public async Task PutAsync(string dataSourceKey, DataSource dataSource)
        {
            await m_sessionStorage.PutAsync(ClientId, dataSourceKey, dataSource);
            await RememberUserDataSourceKey(dataSourceKey);
        }

        public async Task RemoveAllKeysAsync()
        {
            var key = CreateUserDataSourceKeysSessionStorageKey();
            var userDataSourceKeys = await GetUserDataSourceKeys(key);
            if (userDataSourceKeys !=null)
            {
                foreach (var dataSourceKey in userDataSourceKeys)
                {
                    await m_sessionStorage.RemoveAsync(ClientId, dataSourceKey);
                }
                await m_sessionStorage.RemoveAsync(ClientId, key);
            }
        }
        
        /// <summary>
        /// The list is read, extended and written back with no duplicate check, so a key put twice
        /// is listed twice and later removed twice.
        /// </summary>
        private async Task RememberUserDataSourceKey(string dataSourceKey)
        {
            var key = CreateUserDataSourceKeysSessionStorageKey();
            var userDataSourceKeys = await GetUserDataSourceKeys(key) ?? new List<string>() ;
            userDataSourceKeys.Add(dataSourceKey);
            
            await m_sessionStorage.PutAsync(ClientId, key, userDataSourceKeys);
        }

        private async Task<List<string>> GetUserDataSourceKeys(string key)
        {
            return await m_sessionStorage.GetAsync<List<string>>(ClientId, key);
        }

        private string CreateUserDataSourceKeysSessionStorageKey()
        {
            // The key follows the server of the session's current data source, so
            // RemoveAllKeysAsync reads the list for whichever server is connected when it runs.
            var server = m_userSession.DataSource.Connection.Server;
            
            // ограничим по длине и заменим все недопустимые символы
            if (server.Length > 27)
            {
                // A server name of 28 or more characters keeps its first 20, while one of 27 or
                // fewer is kept whole. Example: A.B\C:1 becomes sqladmin_A_B_C_1.
                server = server.Substring(0,20);
            }
            server = server.Replace(":","_");
            server = server.Replace(".","_");
            server = server.Replace("\\","_");

            return "sqladmin_" + server;
        }
    }
}
