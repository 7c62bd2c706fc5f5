/*
 * Hands out broker connections keyed by name, creating each one at most once and connecting it
 * before returning it. Channels are opened through the same named connection. Disposal marks the
 * factory closed, disposes every cached connection and empties the cache, after which creating
 * connections throws.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using Allabex.MQ.Core.AMQP;
using Allabex.MQ.Core.AMQP.Contracts;
using Allabex.MQ.Core.Configuration;
using Allabex.MQ.RabbitMQ.Exceptions;
using Microsoft.Extensions.Logging;
using Microsoft.Extensions.Options;
using RabbitMQ.Client;
using RabbitMQ.Client.Events;

namespace Allabex.MQ.RabbitMQ.Rmq
{
    public sealed class RmqFactory : IMessageBrokerFactory, IAsyncDisposable
    {
        private readonly IOptions<BrokerSettings> _settings;
        private readonly Func<IChannel, AsyncEventingBasicConsumer> _basicConsumerFactory;
        private readonly ILogger<RmqFactory> _logger;
        /// <summary>
        /// Lazy wrappers make concurrent requests for one name share a single connection, because
        /// only the wrapper stored in the dictionary ever has its Value built.
        /// </summary>
        private readonly ConcurrentDictionary<string, Lazy<IMessageBrokerConnection>> m_connections;

        private bool m_disposed;

        public RmqFactory(IOptions<BrokerSettings> settings, Func<IChannel, AsyncEventingBasicConsumer> basicConsumerFactory, ILogger<RmqFactory> logger)
        {
            _settings = settings;
            _basicConsumerFactory = basicConsumerFactory;
            _logger = logger;
            m_connections = new ConcurrentDictionary<string, Lazy<IMessageBrokerConnection>>();
        }


        public async Task<IMessageBrokerConnection> CreateConnectionAsync(string connectionName = null, CancellationToken cancellationToken = default)
        {
            if (m_disposed)
                throw new ObjectDisposedException(nameof(RmqFactory));

            if (_settings.Value == null)
                throw new ArgumentNullException(nameof(BrokerSettings));

            // Null and empty names map to the same key, so both share one connection.
            connectionName ??= string.Empty;

            // A Lazy that throws keeps that exception for later reads, which is why a failed
            // wrapper is removed below.
            Lazy<IMessageBrokerConnection> lazy = m_connections.GetOrAdd(connectionName, new Lazy<IMessageBrokerConnection>(() =>
                new RmqConnection(_settings.Value.Address, _basicConsumerFactory, _logger)));

            IMessageBrokerConnection connection;

            try
            {
                connection = lazy.Value;
            }
            catch
            {
                // Removal matches both key and wrapper, so a fresh wrapper added by another caller
                // in the meantime is not discarded; the next request can then retry.
                m_connections.TryRemove(new KeyValuePair<string, Lazy<IMessageBrokerConnection>>(connectionName, lazy));

                throw;
            }

            // ConnectAsync runs on every request, including for a connection already in the cache.
            await connection.ConnectAsync(cancellationToken);
            return connection;
        }
        public async Task<IMessageBrokerChannel> CreateChannelAsync(string connectionName = null, CancellationToken cancellationToken = default)
        {
            // Each call reuses the named cached connection and opens a new channel on it.
            var connection = await CreateConnectionAsync(connectionName, cancellationToken);
            var channel = await connection.CreateChannelAsync(cancellationToken);
            return channel;
        }
        public async ValueTask DisposeAsync()
        {
            if (m_disposed)
                return;

            m_disposed = true;

            foreach (Lazy<IMessageBrokerConnection> conn in m_connections.Values)
                await ((IAsyncDisposable)conn.Value).DisposeAsync();

            m_connections.Clear();
            GC.SuppressFinalize(this);
        }
    }
}
