using RabbitMQ.Client;
using System;

namespace Allabex.MQ.RabbitMQ.Extensions
{
    /// <summary>
    /// Методы-расширения для enum'ов в RabbitMQ
    /// </summary>
    internal static class EnumExtensions
    {
        /// <summary>
        /// подготовка типа обменника к отправке в модель Rmq
        /// </summary>
        /// <param name="exchangeType"> тип обменника</param>
        /// <returns> подготовленный тип для Rmq</returns>
        internal static string ToRmqExchangeType(this Core.AMQP.ExchangeType exchangeType)
        {
            // Maps the shared exchange type to the broker client's string constant, with FanOut
            // becoming Fanout. Any value outside these four members throws
            // ArgumentOutOfRangeException.
            return exchangeType switch
            {
                Core.AMQP.ExchangeType.Direct => ExchangeType.Direct,
                Core.AMQP.ExchangeType.FanOut => ExchangeType.Fanout,
                Core.AMQP.ExchangeType.Headers => ExchangeType.Headers,
                Core.AMQP.ExchangeType.Topic=> ExchangeType.Topic,
                _ => throw new ArgumentOutOfRangeException(nameof(exchangeType),exchangeType, null),
            };
        }
    }
}
