using System.Security.Cryptography.X509Certificates;
using Allabex.DbClient;
using Allabex.SMEV.DomainModels.Smev3;
using Allabex.SMEV.DomainModels.Smev3.Adapter;
using Allabex.SMEV.DomainModels.Tools;
using Allabex.SMEV.DomainObjects.Smev3;
using Allabex.SMEV.DomainObjects.Tools;
using Autofac;

namespace Allabex.SMEV.Service2.SmevService
{
    /// <summary>
    /// Регистрации модели СМЭВ 3 (часть 008), нужные сервису, пока модуль самой части
    /// (SmevDomainModelsModule со Smev3Module) не собирается: транспорт СМЭВ 3 и делегат его
    /// получения, адаптеры по коду объекта, проверка XML по XSD, получение сертификата. Сервис работает без
    /// интерфейса, поэтому выбор сертификата в диалоге не выполняется.
    /// </summary>
    public class SmevDomainModelsHostModule : Module
    {
        protected override void Load(ContainerBuilder builder)
        {
            builder.Register(c =>
            {
                var context = c.Resolve<IComponentContext>();
                return new GetSmev3Adapter(objCode => context.ResolveNamed<ISmev3Adapter>(objCode));
            });

            builder.RegisterType<Smev3TransportAdapter>();
            builder.RegisterType<Smev3Transport>();
            builder.RegisterType<Smev3TransportWS>();
            builder.RegisterType<Smev3TransportProxy>();

            builder.Register(c =>
            {
                var context = c.Resolve<IComponentContext>();
                return new GetSmev3Transport(connectionSettings =>
                    context.Resolve<Smev3Transport>(new TypedParameter(typeof(ConnectionSettings), connectionSettings)));
            });

            builder.RegisterType<XmlValidator>();
            builder.RegisterType<XmlVerify>();

            builder.Register<GetCertificateAsyncDelegate>(context => GetCertificateAsync);
            builder.Register<SelectCertificateUIDelegate>(context => () => default);
        }

        private static async Task<X509Certificate2> GetCertificateAsync(string certificateNumber, StoreLocation storeLocation)
        {
            return await Task.Run(() => CertificateTools.GetCertificate(certificateNumber, storeLocation));
        }
    }
}
