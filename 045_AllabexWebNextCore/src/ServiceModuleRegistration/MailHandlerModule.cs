/*
 * Registers the mail hidden-field handler, a default IMailDisplayInfo and a delegate that maps a
 * source name to a named IMailDisplayInfo; the handler gets that delegate through its constructor.
 */
using System;
using Autofac;
using Allabex.Core.DomainObjects.MailManager;
using Allabex.WebNext.Core.Models.Mail;

namespace Allabex.WebNext.Core.ServiceModuleRegistration
{
	/// <summary>
	/// Модуль регистрации обработчиков почты
	/// </summary>
	public class MailHandlerModule : Module
	{
		/// <inheritdoc cref="Module.Load"/>
		protected override void Load(ContainerBuilder builder)
		{
			RegistrationExtensions
				.RegisterType<MailDisplayInfoHandler>(builder)
				.AsSelf()
				.SingleInstance();

			RegistrationExtensions
				.RegisterType<DummyMailDisplayInfo>(builder)
				.As<IMailDisplayInfo>().SingleInstance();

			RegistrationExtensions
				.Register<Func<string, IMailDisplayInfo>>(builder, ctx =>
				{	
					// The passed context is valid only during this resolve, so a resolved
					// IComponentContext is kept for later calls.
					var cc = ResolutionExtensions.Resolve<IComponentContext>(ctx);
					// An unregistered name, such as "x", falls back to the default
					// DummyMailDisplayInfo singleton.
					return name => cc.TryResolveNamed<IMailDisplayInfo>(name, out var service) ? service : ResolutionExtensions.Resolve<IMailDisplayInfo>(cc);
				});
		}
	}
}
