/*
 * Registers KSWebClient and a factory delegate that builds one KSWebClient per data source, with
 * proxy settings applied.
 */
using Autofac;
using Allabex.Core.Data;
using Allabex.SMEV.Common;

namespace Allabex.SMEV.DomainModels.Web
{
    /// <summary>
    /// Модуль KSWebClient для регистрации классов из библиотеки Allabex.SMEV.DomainModels
    /// </summary>
    public class KSWebClientModule: Autofac.Module
    {
        /// <summary>
        /// Добавляет в контейнер регистрации
        /// </summary>
        /// <param name="builder"></param>
        protected override void Load(ContainerBuilder builder)
        {
            builder.RegisterType<KSWebClient>();
            builder.Register<KSWebClientFactory>(c =>
            {
                // Resolves IComponentContext so the returned delegate holds a context that stays
                // usable after this registration callback ends, rather than capturing c.
                IComponentContext context = c.Resolve<IComponentContext>();
                // Each call resolves a fresh client with the given data source as its DataSource
                // constructor argument. It then reads the proxy settings from the provider at that
                // moment.
                return dataSource =>
                {
                    SmevInternetProxyProvider smevInternetProxyProvider = context.Resolve<SmevInternetProxyProvider>();
                    KSWebClient ksWebClient = context.Resolve<KSWebClient>(new TypedParameter(typeof (DataSource), dataSource));
                    ksWebClient.ProxySettings = smevInternetProxyProvider.GetProxySettings();
                    return ksWebClient;
                };
            });
        }
    }
}
