using Allabex.MQ.Core.AMQP.Common;
using Allabex.MQ.Core.AMQP.Contracts;
using Allabex.MQ.Core.Configuration;
using Allabex.MQ.RabbitMQ.Publishers;
using Allabex.MQ.RabbitMQ.Rmq;
using Allabex.MQ.RabbitMQ.Tracing;
using Allabex.MQ.RabbitMQ.Topology.Interfaces;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.DependencyInjection.Extensions;
using RabbitMQ.Client;
using RabbitMQ.Client.Events;
using System;
using System.Threading;

namespace Allabex.MQ.RabbitMQ.Extensions;
/// <summary>
/// Расширения для регистрации сервисов в DI контейнере для работы с RabbitMQ
/// </summary>
public static class RegistrationExtensions
{
    #region RPC

    /// <summary>
    /// Регистрация клиента RPC
    /// </summary>
    /// <typeparam name="TRequest">тип запроса</typeparam>
    /// <typeparam name="TResponse">тип ответа</typeparam>
    /// <param name="services">DI поставщик сервиса</param>
    /// <param name="timeout">таймаут ожидания ответа</param>
    /// <returns>DI поставщик сервиса</returns>
    /// <exception cref="ArgumentException">некорректное значение таймаута</exception>
    public static IServiceCollection AddRpcClient<TRequest, TResponse>(
        this IServiceCollection services,
        TimeSpan? timeout = null)
        where TRequest : class
        where TResponse : class
    {
        // Only an infinite timeout is rejected. Null passes through and is stored in the named
        // options as is.
        if (timeout == Timeout.InfiniteTimeSpan)
            throw new ArgumentException("Некорректное значение таймаута", nameof(timeout));

        // Options name for the type pair, e.g. Order and Receipt give "Order_Receipt".
        var name = $"{typeof(TRequest).Name}_{typeof(TResponse).Name}";

        services.Configure<RpcClientOptions>(name, options => options.Timeout = timeout);

        // TryAdd keeps the first registration. Repeat calls only add options actions, which run in
        // order, so the last timeout set for a name wins.
        services.TryAddScoped(typeof(ITypedRpcClient<TRequest, TResponse>), typeof(RmqTypedRpcClient<TRequest, TResponse>));

        return services;
    }

    /// <summary>
    /// Регистрация клиента RPC
    /// </summary>
    /// <typeparam name="TRequest">тип запроса</typeparam>
    /// <typeparam name="TResponse">тип ответа</typeparam>
    /// <param name="services">DI поставщик сервиса</param>
    /// <param name="configuration">конфигурация</param>
    /// <returns>DI поставщик сервиса</returns>
    public static IServiceCollection AddRpcClient<TRequest, TResponse>(
        this IServiceCollection services,
        IConfiguration configuration)
        where TRequest : class
        where TResponse : class
    {
        // For Order and Receipt the section is "RpcClients:Order_Receipt", bound under the options
        // name "Order_Receipt" the client reads.
        var name = $"{typeof(TRequest).Name}_{typeof(TResponse).Name}";
        var sectionOptions = configuration.GetSection($"RpcClients:{name}");

        services.Configure<RpcClientOptions>(name, sectionOptions);

        services.TryAddScoped(typeof(ITypedRpcClient<TRequest, TResponse>), typeof(RmqTypedRpcClient<TRequest, TResponse>));

        return services;
    }

    /// <summary>
    /// Регистрация клиента RPC
    /// </summary>
    /// <param name="services">DI поставщик сервиса</param>
    /// <param name="timeout">таймаут ожидания ответа</param>
    /// <returns>DI поставщик сервиса</returns>
    /// <exception cref="ArgumentException">некорректное значение таймаута</exception>
    public static IServiceCollection AddRpcClient(
        this IServiceCollection services,
        TimeSpan? timeout = null)
    {
        if (timeout == Timeout.InfiniteTimeSpan)
            throw new ArgumentException("Некорректное значение таймаута", nameof(timeout));

        // Every untyped client shares this one options name, so a timeout set here applies to all
        // IRpcClient instances.
        const string name = nameof(RmqRpcClient);

        services.Configure<RpcClientOptions>(name, options => options.Timeout = timeout);

        services.TryAddScoped(typeof(IRpcClient), typeof(RmqRpcClient));

        return services;
    }

    /// <summary>
    /// Регистрация клиента RPC
    /// </summary>
    /// <param name="services">DI поставщик сервиса</param>
    /// <param name="configuration">конфигурация</param>
    /// <returns>DI поставщик сервиса</returns>
    public static IServiceCollection AddRpcClient(
        this IServiceCollection services,
        IConfiguration configuration)
    {
        // Bound under "RmqRpcClient", the same options name the timeout overload uses.
        var sectionOptions = configuration.GetSection($"RpcClients:{nameof(RmqRpcClient)}");

        services.Configure<RpcClientOptions>(nameof(RmqRpcClient), sectionOptions);

        services.TryAddScoped(typeof(IRpcClient), typeof(RmqRpcClient));

        return services;
    }

    #endregion

    #region RabbitMQ

    /// <summary>
    /// Регистрация сервиса RabbitMQ в DI контейнере
    /// </summary>
    /// <returns>DI поставщик сервиса</returns>
    public static IServiceCollection AddRabbitMq(
            this IServiceCollection services,
            IConfigurationManager configurationManager,
            Action<IConfigurationManager, IMessageBusConfigurator>? busConfigure = null)
    {
        var section = configurationManager.GetSection("MessageBroker");
        // Settings are bound before the Enabled check, so they are registered even when the broker
        // is off.
        services.Configure<BrokerSettings>(section);

        // Read once at registration. The lambda below captures this instance, so later
        // configuration changes do not affect the Traced choice.
        var brokerSettings = section.Get<BrokerSettings>();
        // A missing section or Enabled set to false stops here with the no-op publisher, and no
        // message bus, consumer factory or connection factory is added.
        if (brokerSettings == null ||
            brokerSettings.Enabled == false)
        {
            services.TryAddSingleton<IMessagePublisher, DummyMessagePublisher>();
            return services;
        }

        services.AddMessageBus(configurationManager, busConfigure);

        services.TryAddTransient<Func<IChannel, AsyncEventingBasicConsumer>>(sp => 
        {
            // The IChannel comes from the caller and the other constructor arguments come from the
            // container.
            var asyncFactory = ActivatorUtilities.CreateFactory(
               brokerSettings.Traced ? typeof(TracedAsyncEventingBasicConsumer) : typeof(AsyncEventingBasicConsumer),
               [typeof(IChannel)]
           );

            AsyncEventingBasicConsumer Factory(IChannel channel) => (AsyncEventingBasicConsumer)asyncFactory(sp, [channel]);

            return Factory;
        });
       

        services.TryAddSingleton<IMessageBrokerConnectionFactory, RmqConnectionFactory>();

        return services;
    }
    #endregion
}
