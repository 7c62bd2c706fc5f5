/*
 * Keeps, for each client id, an SQL trace model and its trace identifier in two concurrent
 * dictionaries shared through the lazily created Source instance. Set calls add or replace an
 * entry, and DeleteModelFromStorage removes both entries and disposes the model's owner. The
 * client list and the count follow the models only.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using Allabex.Core;
using Allabex.Core.DomainModels.SQLAdmin;
using SqlTrace = Allabex.Core.Data.SqlTrace;

namespace Allabex.WebNext.Core.Controllers
{
    public sealed class SingletonSqlTrace
    {
        public SingletonSqlTrace()
        {
        }

        private static readonly Lazy<SingletonSqlTrace> lazy =
            new Lazy<SingletonSqlTrace>(() => new SingletonSqlTrace());

        /// <summary>
        /// Lazy creates the instance on first read, and every caller of Source shares the same
        /// dictionaries.
        /// </summary>
        public static SingletonSqlTrace Source => lazy.Value;

        readonly ConcurrentDictionary<string, IOwned<SqlTraceModel>>
            m_sqlTraceModels = new ConcurrentDictionary<string, IOwned<SqlTraceModel>>();

        readonly ConcurrentDictionary<string, SqlTrace.SqlTraceIdentifier>
            m_dictSqlTraceIdentifier = new ConcurrentDictionary<string, SqlTrace.SqlTraceIdentifier>();

        public SqlTraceModel GetModel(string clientId)
        {
            m_sqlTraceModels.TryGetValue(clientId, out var owned);
            // An unknown client gives null rather than throwing.
            return owned?.Value;
        }

        public void SetModel(string clientId, IOwned<SqlTraceModel> sqlTraceModel)
        {
            // Adds the model or replaces the one the client already had.
            m_sqlTraceModels.AddOrUpdate(clientId, _ => sqlTraceModel, (_, _) => sqlTraceModel);
        }

        public SqlTrace.SqlTraceIdentifier GetIdentifier(string clientId)
        {
            m_dictSqlTraceIdentifier.TryGetValue(clientId, out var identifier);
            return identifier;
        }

        public void SetIdentifier(string clientId, SqlTrace.SqlTraceIdentifier identifier)
        {
            m_dictSqlTraceIdentifier.AddOrUpdate(clientId, _ => identifier, (_, _) => identifier);
        }

        public HashSet<string> Clients
        {
            get
            {
                // A copy, so callers can enumerate it while other requests change the dictionary;
                // a client with only an identifier is not in it.
                var hashset = new HashSet<string>();
                foreach (var client in m_sqlTraceModels.Keys)
                    hashset.Add(client);

                return hashset;
            }
        }

        public int Count => m_sqlTraceModels.Count;

        public void DeleteModelFromStorage(string clientId)
        {
            // A null id or a client without a model is ignored, so an identifier set without a
            // model stays.
            if (clientId != null && m_sqlTraceModels.ContainsKey(clientId))
            {
                m_sqlTraceModels.TryRemove(clientId, out var owned);
                // The owner is disposed only after removal, so later GetModel calls cannot reach
                // it.
                owned?.Dispose();
                m_dictSqlTraceIdentifier.TryRemove(clientId, out _);
            }
        }
    }
}
