using System.Net.Http;
using Allabex.SMEV.WS.Smev3;
using Allabex.SMEV.WS.Smev3.Client;
using Autofac;
using Microsoft.Extensions.DependencyInjection;

namespace Allabex.SMEV.WS
{
    /// <summary>
    /// Autofac registrations of the SMEV 3 web-service client: the HTTP client factory (unless the
    /// host gives one), the SMEV 3 client and its helper. Every resolve makes a new client, so
    /// concurrent workers do not share one; the client is disposed by its user.
    /// </summary>
    public class SmevWSModule : Autofac.Module
    {
        protected override void Load(ContainerBuilder builder)
        {
            builder.Register(c => new ServiceCollection().AddHttpClient().BuildServiceProvider().GetRequiredService<IHttpClientFactory>())
                .As<IHttpClientFactory>()
                .SingleInstance()
                .IfNotRegistered(typeof(IHttpClientFactory));

            builder.RegisterType<Smev3ClientDeps>();
            builder.RegisterType<Smev3Client>().ExternallyOwned();
            builder.RegisterType<Smev3Helper>();
        }
    }
}
