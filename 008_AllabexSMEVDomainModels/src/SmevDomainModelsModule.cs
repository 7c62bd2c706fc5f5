using Autofac;
using Allabex.SMEV.DomainModels.Smev3;
using Allabex.SMEV.DomainModels.Web;
using Allabex.SMEV.DomainModels.Images;
using Allabex.SMEV.DomainModels.Tools;
using Allabex.SMEV.Common;

namespace Allabex.SMEV.DomainModels
{
	/// <summary>
	/// Модуль для регистрации классов из библиотеки Allabex.SMEV.DomainModels
	/// </summary>
	public class SmevDomainModelsModule : Autofac.Module
	{
        /// <summary>
        /// Captured at construction because Load runs later, when the container is built.
        /// </summary>
        private readonly bool m_useUI;

		/// <summary>
		/// Создает экземпляр класса SmevDomainModelsModule
		/// </summary>
		/// <param name="useUI">Признак, указывающий, в режиме ли интерфейса используются интерфейсы трансляций</param>
        public SmevDomainModelsModule(bool useUI)
        {
            m_useUI = useUI;
        }

		/// <summary>
		/// Добавляет в контейнер регистрации
		/// </summary>
		/// <param name="builder"></param>
		protected override void Load(ContainerBuilder builder)
		{
            // The flag is only handed on to Smev3Module; this module itself never reads it, so its
            // meaning is decided there.
            builder.RegisterModule(new Smev3Module(m_useUI));
			builder.RegisterModule<KSWebClientModule>();
			// These helpers are registered with Autofac defaults, so every resolve returns a new
			// instance rather than a shared one.
			builder.RegisterType<XslTransformerHelper>();
			builder.RegisterType<XmlValidator>();
			builder.RegisterType<XmlVerify>();
			builder.RegisterType<ImagesTools>();
			builder.RegisterType<SmevInternetProxyProvider>();
		}
	}
}
