/*
 * Lets a registered service be wrapped by a decorator type. Decorate swaps the service's
 * registration for a factory registration with the same lifetime. At resolve time that factory
 * calls CreateDecorator, which rebuilds the inner service from the replaced descriptor and hands
 * it to the decorator. The new descriptor is appended last, so a second Decorate call on the same
 * type wraps the first decorator.
 */
using Microsoft.Extensions.DependencyInjection;

namespace Allabex.Utilities.DI;

public static class ServiceCollectionDecoratorExtensions
{
    public static IServiceCollection Decorate<TService, TDecorator>(this IServiceCollection services)
        where TService : class
        where TDecorator : class, TService
        => services.Decorate(typeof(TService), typeof(TDecorator));

    public static IServiceCollection Decorate(
        this IServiceCollection services, Type serviceType, Type decoratorType)
    {
        if (!typeof(object).IsAssignableFrom(serviceType))
            throw new ArgumentException($"{serviceType} must be a reference type");

        // Only the last matching registration is replaced; earlier registrations of the same type
        // stay as they are.
        var descriptor =
            services.LastOrDefault(d => d.ServiceType == serviceType)
                ?? throw new InvalidOperationException($"Service of type {serviceType} is not registered.");

        if (!serviceType.IsAssignableFrom(decoratorType))
            throw new InvalidOperationException($"{decoratorType} does not implement {serviceType}.");

        services.Remove(descriptor);
        services.Add(
            new ServiceDescriptor(
                serviceType,
                sp => ServiceCollectionDecoratorExtensions.CreateDecorator(sp, descriptor, decoratorType),
                lifetime: descriptor.Lifetime));

        return services;
    }

    private static object CreateDecorator(
        IServiceProvider provider, ServiceDescriptor innerDescriptor, Type decoratorType)
    {
        // Builds the inner service as the removed descriptor would: its fixed instance first, else
        // its factory, else a new instance of its implementation type.
        var instance
                = innerDescriptor.ImplementationInstance
                    ?? (innerDescriptor.ImplementationFactory != null
                            ? innerDescriptor.ImplementationFactory(provider)
                            : ActivatorUtilities.CreateInstance(provider, innerDescriptor.ImplementationType!, []));

        // The inner instance is passed as an explicit argument, filling the constructor parameter
        // it fits; other parameters come from the provider.
        return ActivatorUtilities.CreateInstance(provider, decoratorType, [instance]);
    }
}
