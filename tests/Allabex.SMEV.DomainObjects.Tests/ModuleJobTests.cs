/*
 * Builds an Autofac container from the SMEV domain-models module and checks that SMEV 3 adapters
 * are registered as keyed ISmev3Adapter services, keyed by request object code. Both ZPVIPEGR
 * codes resolve to the same adapter type, and an unregistered code yields null.
 */
using Allabex.SMEV.DomainModels;
using Allabex.SMEV.DomainModels.Smev3.Adapter;
using Allabex.SMEV.DomainModels.Smev3.Adapter.FNS.ZPVIPEGR;
using Autofac;
using Autofac.Core;
using Xunit;

namespace Allabex.SMEV.DomainObjects.Tests;

/// <summary>
/// The part's module as the service registers it: SMEV 3 adapters named by request object code.
/// </summary>
public sealed class ModuleJobTests
{
    [Fact]
    public void Module_NamesAdaptersByObjectCode()
    {
        var builder = new ContainerBuilder();
        builder.RegisterModule(new SmevDomainModelsModule(false));
        using var container = builder.Build();

        // Looks up the keyed registration without activating it and returns its implementation
        // type, or null when no component carries that key.
        Type Adapter(string objCode) => container.ComponentRegistry.TryGetRegistration(new KeyedService(objCode, typeof(ISmev3Adapter)), out var registration)
            ? registration.Activator.LimitType : null!;

        Assert.Equal(typeof(FnsZpvipegrAdapter), Adapter("FNS_ZPVIPEGRIP_REQ"));
        Assert.Equal(typeof(FnsZpvipegrAdapter), Adapter("FNS_ZPVIPEGRUL_REQ"));
        Assert.Null(Adapter("UNKNOWN_REQ"));
    }
}
