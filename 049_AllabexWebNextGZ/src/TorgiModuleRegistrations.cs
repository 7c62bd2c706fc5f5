/*
 * Extends the shared module registrations with this application's services. Register first runs
 * everything the base class registers and then adds a single shared CryptoProDssService. After
 * that it loads the EOD, budget, reports, web budget and GZ document provider modules into the
 * same builder.
 */
using System.Net.Http;
using Autofac;
using Allabex.Budget.Autofac;
using Allabex.DbClient.Factories;
using Allabex.Drawing.BarcodeService;
using Allabex.Exceptions.Interface;
using Allabex.Exceptions.Logging;
using Allabex.Webservice.Client;
using Allabex.WebNext.Core;
using Allabex.WebNext.Core.SaveProviders;
using Allabex.WebNext.Data;
using Allabex.WebNext.GZ.Models.Provider;
using Allabex.WebNext.GZ.Services;
using Allabex.WebNext.GZ.ServiceModuleRegistration;
using Allabex.WebNext.GZ.Utilities;
using Allabex.WebNext.Menu;
using Allabex.WebNext.Registrations;
using Allabex.Security.Signing;
using Allabex.Security.Signing.Settings;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.Options;
using Allabex.WebNext.EOD.Modules;
using Allabex.WebNext.Budget;
using Allabex.WebNext.Reports;
namespace Allabex.WebNext.GZ
{
    public class TorgiModuleRegistrations : ModuleRegistrations
    {
        /// <summary>
        /// A separate reference to the builder, taken from the constructor, that Register adds to.
        /// </summary>
        private readonly ContainerBuilder builder;


        public TorgiModuleRegistrations(IConfiguration configuration, ContainerBuilder containerBuilder)
            : base(configuration, containerBuilder)
        {
            builder = containerBuilder;
        }

        protected override void Register()
        {
            // Base registrations come first; with Autofac's last-wins default, any service these
            // modules register again overrides the base one.
            base.Register();
            // SingleInstance makes every resolution share one CryptoProDssService for the life of
            // the container.
            builder.RegisterType<CryptoProDssService>().AsSelf().SingleInstance();

            // Модули предоставляющие обработчики документов

            builder.RegisterModule(new WebEodModule());
            builder.RegisterModule(new BudgetModule());
            builder.RegisterModule(new WebReportsModule());
            builder.RegisterModule(new WebBudgetModule());
            // This adds the "gz" providers and the name-based provider factories.
            builder.RegisterModule(new DocumentProviderGzModule());

        }
    }
}
