/*
 * Implements the publisher contract with no broker traffic: every overload returns an already
 * completed task without reading the message, properties or cancellation token.
 */
using System.Threading;
using Allabex.MQ.RabbitMQ.Topology.Interfaces;
using System.Threading.Tasks;

namespace Allabex.MQ.RabbitMQ.Publishers
{
    /// <summary>
    /// Suits setups where publishing must be accepted but discarded, since nothing is queued or
    /// sent.
    /// </summary>
    internal sealed class DummyMessagePublisher : IMessagePublisher
    {
        public Task PublishToDefaultExchangeAsync<TMessage>(TMessage message, RmqMessageProperties props, CancellationToken cancellationToken) where TMessage : class
        {
            // Unlike the broker-backed publisher, this does not require a correlation id or
            // reply-to, so empty properties succeed here.
            return Task.CompletedTask;
        }

        public Task PublishAsync<T>(T message, CancellationToken cancellationToken) where T : class
        {
            return Task.CompletedTask;
        }
        public Task PublishAsync<TMessage>(TMessage message, RmqMessageProperties props, CancellationToken cancellationToken) where TMessage : class
        {
            return Task.CompletedTask;
        }

        public Task PublishAsync<TMessage>(TMessage message, string exchangeName, RmqMessageProperties props, CancellationToken cancellationToken) where TMessage : class
        {
            return Task.CompletedTask;
        }

        public Task PublishAsync<TMessage>(TMessage message, string routingKey, CancellationToken cancellationToken) where TMessage : class
        {
            return Task.CompletedTask;
        }

        public Task PublishAsync<T>(T message, string exchangeName, string routingKey, CancellationToken cancellationToken) where T : class
        {
            return Task.CompletedTask;
        }
    }
}
