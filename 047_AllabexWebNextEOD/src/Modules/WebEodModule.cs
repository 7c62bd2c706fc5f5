/*
 * Autofac module that wires up the document exchange module. It registers the core EodModule with
 * the application environment, the exchange models, the BPMS and settings adapters, and the
 * background load task with a shared async runner. It also registers the services that the common
 * exchange controller actions depend on. Registrations marked IfNotRegistered yield to ones
 * already made elsewhere.
 */
using Allabex.Core;
using Allabex.Core.DomainModels;
using Allabex.Core.DomainModels.Abstract;
using Allabex.Core.DomainObjects.Adapters;
using Allabex.Core.DomainObjects.Adapters.BPMS;
using Allabex.Core.DomainObjects.Adapters.EOD;
using Allabex.Core.DomainObjects.Images;
using Allabex.Core.WebNext.Models;
using Allabex.Core.WebNext.Models.Error;
using Allabex.Core.WebNext.Models.Providers;
using Allabex.EOD.Autofac;
using Allabex.EOD.DomainModels.Models;
using Allabex.WebNext.EOD.Models;
using Autofac;

namespace Allabex.WebNext.EOD.Modules;

/// <summary>
/// Регистрации модуля обмена документами: ядро обмена (EodModule), модели выгрузки, загрузки,
/// протоколов, настроек и календаря через ModelProvider, адаптеры маршрутов BPMS и настроек, фоновая задача
/// загрузки из сервиса и ее запуск, общие действия обмена (форматы, PDF, файлы хранилища, архивы выгрузок); окружение приложения передается ядру обмена.
/// </summary>
public class WebEodModule : Module
{
    /// <summary>
    /// Null when the parameterless constructor is used, and then passed as null to EodModule.
    /// </summary>
    private readonly IAppEnvironment m_appEnvironment;

    public WebEodModule()
    {
    }

    public WebEodModule(IAppEnvironment appEnvironment)
    {
        m_appEnvironment = appEnvironment;
    }

    protected override void Load(ContainerBuilder builder)
    {
        builder.RegisterModule(new EodModule(m_appEnvironment));
        // IfNotRegistered keeps an earlier registration of the same service, so a host that
        // already provides it is not overridden.
        builder.RegisterType<BaseModelDeps>().AsSelf().IfNotRegistered(typeof(BaseModelDeps));
        builder.RegisterGeneric(typeof(ModelProvider<>)).AsSelf().IfNotRegistered(typeof(ModelProvider<>));
        builder.RegisterType<ExportDocumentModel>().AsSelf();
        builder.RegisterType<ImportDocumentModel>().AsSelf();
        builder.RegisterType<ProtocolCodeModel>().AsSelf();
        builder.RegisterType<SettingsModel>().AsSelf();
        builder.RegisterType<LoadHolidaysModel>().AsSelf();
        // One BPMSAdapter per lifetime scope, shared by everything resolved in that scope.
        builder.RegisterType<BPMSAdapter>().AsSelf().InstancePerLifetimeScope();
        builder.RegisterType<SettingsAdapter>().AsSelf().IfNotRegistered(typeof(SettingsAdapter));
        builder.RegisterType<WebErrorHelper>().AsSelf().SingleInstance().IfNotRegistered(typeof(WebErrorHelper));
        builder.RegisterType<LoadFromServiceUriBackgroundTask>().AsSelf();
        // One runner per closed generic type for the whole container, resolved through
        // IAsyncRunner<T>.
        builder.RegisterGeneric(typeof(AsyncRunner<>)).As(typeof(IAsyncRunner<>)).SingleInstance();
        // FormatIdAdapter, PDFAdapter, FileLoaderModel and BusinessPeriodProvider back the common
        // actions of EODController.
        builder.RegisterType<FormatIdAdapter>().AsSelf();
        builder.RegisterType<PDFAdapter>().AsSelf();
        builder.RegisterType<FileLoaderModel>().AsSelf();
        builder.RegisterType<ImagesLoaderInitializer>().AsSelf().InstancePerLifetimeScope().IfNotRegistered(typeof(ImagesLoaderInitializer));
        builder.RegisterType<BusinessPeriodProvider>().AsSelf().InstancePerLifetimeScope().IfNotRegistered(typeof(BusinessPeriodProvider));
    }
}
