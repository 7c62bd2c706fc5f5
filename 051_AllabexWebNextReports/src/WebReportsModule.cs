extern alias WebNextCore;
using Allabex.Core.Data;
using Allabex.Core.DomainModels;
using Allabex.Core.DomainObjects.Adapters;
using Allabex.Core.ReportGenerator.Base;
using Allabex.Core.WebNext.Models.Providers;
using Allabex.Core.WebNext.Services;
using Allabex.Core.WebNext.Services.FileServices;
using Allabex.Reports.DomainModels;
using Allabex.Reports.DomainObjects.Adapters;
using Allabex.WebNext.Reports.Providers;
using Allabex.WebNext.Reports.Services;
using Allabex.Webservice.Client;
using Allabex.Webservice.Client.BackgroundTasks;
using Allabex.Reports.Client;
using Autofac;
using Autofac.Core;

namespace Allabex.WebNext.Reports;

/// <summary>
/// Registers the providers and services of the reporting module. With the background tasks (print)
/// service enabled, printing is handed to that service; made without a flag, it is enabled when the
/// host registered the service's client (<see cref="ReportStartup.ConfigureServices"/>).
/// </summary>
public class WebReportsModule : Module
{
    private readonly bool? m_isBackgroundTasksServiceEnabled;

    public WebReportsModule()
    {
    }

    public WebReportsModule(bool isBackgroundTasksServiceEnabled)
    {
        m_isBackgroundTasksServiceEnabled = isBackgroundTasksServiceEnabled;
    }

    protected override void Load(ContainerBuilder builder)
    {
        builder.RegisterType<PrintWorkerProvider>().AsSelf().InstancePerLifetimeScope();

        // The report domain layer in the web server's process: the adapters of printing and of the
        // users' reports, and the legacy generator documents are built with (made by a factory of
        // the print settings and functions).
        builder.RegisterType<PrintAdapter>().AsSelf().InstancePerLifetimeScope();
        builder.RegisterType<ReportAdapter>().AsSelf().InstancePerLifetimeScope();
        builder.RegisterType<ReportSignListAdapter>().AsSelf().InstancePerLifetimeScope();
        // The print service's operations on the checked rows of a summary (PrintServiceController).
        builder.RegisterType<SvodPrintAdapter>().AsSelf().InstancePerLifetimeScope();
        builder.RegisterType<ReportManagerModel>().AsSelf();
        builder.RegisterType<Generator>().AsSelf();
        builder.RegisterType<BasePrintLegacyProvider>().AsSelf().InstancePerLifetimeScope();
        builder.RegisterType<BasePrintDataProvider>().AsSelf().InstancePerLifetimeScope();
        builder.RegisterType<BasePrintProvider>().AsSelf().InstancePerLifetimeScope();
        builder.RegisterType<PrintLegacyProvider>().AsSelf().InstancePerLifetimeScope();
        // Printing a report the user set up, handed to the print provider as a long task.
        builder.RegisterType<PrintReportProvider>().AsSelf().InstancePerLifetimeScope();
        // Printing a list (a kept list, rows of an edited document or rows given), the same way.
        builder.RegisterType<PrintListProvider>().AsSelf().InstancePerLifetimeScope();
        // Printing documents (with their data and templates) and sending them to the file archive.
        builder.RegisterType<PrintDocProvider>().AsSelf().InstancePerLifetimeScope();
        // Printing a document tree: the tree comes with the request or is built from the rows of a
        // kept list (the plain document lists' adapter).
        builder.RegisterType<PrintTreeProvider>().AsSelf().InstancePerLifetimeScope();
        builder.RegisterType<ListTreeAdapter>().AsSelf().IfNotRegistered(typeof(ListTreeAdapter));
        builder.RegisterType<DocumentListAdapter>().AsSelf().InstancePerLifetimeScope().IfNotRegistered(typeof(DocumentListAdapter));
        // Printing from other databases: their list and the report's variants in each (the adapter is
        // made for another database by the context executor), the application service of a database
        // reached through one, and the user the database knows.
        builder.RegisterType<PrintFromVariousDBAdapter>().AsSelf().InstancePerLifetimeScope();
        builder.RegisterGeneric(typeof(ContextExecutor<>)).As(typeof(IContextExecutor<>));
        builder.RegisterType<ServiceHelper>().AsSelf().IfNotRegistered(typeof(ServiceHelper));
        builder.RegisterType<RegistrationModel>().AsSelf().IfNotRegistered(typeof(RegistrationModel));
        // The business period the reports are made for, read from the user's settings; a host may
        // have registered these already.
        builder.RegisterType<SettingsAdapter>().AsSelf().InstancePerLifetimeScope().IfNotRegistered(typeof(SettingsAdapter));
        builder.RegisterType<BusinessPeriodProvider>().AsSelf().InstancePerLifetimeScope().IfNotRegistered(typeof(BusinessPeriodProvider));

        // Report editing (ReportEdit, MKS): the feedback reports saved for documents, the files saved to
        // the document storage, the editor pages, and what the two controllers take from the web core.
        builder.RegisterType<ReportEditAdapter>().AsSelf().InstancePerLifetimeScope();
        builder.RegisterType<ReportEditModel>().AsSelf();
        builder.RegisterType<PrimaryServiceModel>().AsSelf();
        builder.RegisterType<ReportHelpModel>().As<IReportHelpModel>();
        builder.RegisterType<RazorViewRenderer>().As<IRazorViewRenderer>().SingleInstance();
        builder.RegisterType<Allabex.Archiver.Engines.SharpZipLib.SharpZipLibArchiver>().AsSelf().SingleInstance().IfNotRegistered(typeof(Allabex.Archiver.Engines.SharpZipLib.SharpZipLibArchiver));
        builder.RegisterType<ImagesLoaderProvider>().AsSelf().InstancePerLifetimeScope().IfNotRegistered(typeof(ImagesLoaderProvider));

        // Batch export (BatchExport): a report's print made per document into a folder, its files by the
        // protocol's guids; and the print template manager (TemplateManager) over the database's template files.
        builder.RegisterType<BatchExportModel>().AsSelf();
        builder.RegisterType<BatchExportProvider>().As<IBatchExportProvider>().InstancePerLifetimeScope();
        builder.RegisterType<TemplateManagerModel>().AsSelf();
        builder.RegisterType<TemplateManagerProvider>().As<ITemplateManagerProvider>().InstancePerLifetimeScope();
        builder.RegisterType<Allabex.SKCellConvert.SKCellConvert>().AsSelf();
        builder.RegisterType<Allabex.Core.WebNext.Models.PathProvider>().AsSelf().SingleInstance().IfNotRegistered(typeof(Allabex.Core.WebNext.Models.PathProvider));

        builder.RegisterType<MksPdfService>().As<IPdfService>().SingleInstance();
        // The drawing captcha and stamp generators over 045's defaults (an empty image, a blank stamp).
        builder.RegisterType<SkiaCaptchaGenerator>().As<WebNextCore::Allabex.WebNext.Core.Services.CaptchaGenerator.ICaptchaGenerator>().SingleInstance();
        builder.RegisterType<SkiaStampGenerator>().As<WebNextCore::Allabex.WebNext.Core.Services.StampGenerator.IStampGenerator>().SingleInstance();
        // A default only: a host's own report extension module wins.
        builder.RegisterType<DefaultExtendModuleReportService>().As<IExtendModuleReportService>().SingleInstance().PreserveExistingDefaults();

        if (m_isBackgroundTasksServiceEnabled == true)
        {
            builder.RegisterType<BackgroundTasksManager>().AsSelf().SingleInstance().IfNotRegistered(typeof(BackgroundTasksManager));
            builder.RegisterType<PrintTaskProvider>().As<IPrintProvider>().InstancePerLifetimeScope();
        }
        else if (m_isBackgroundTasksServiceEnabled == null)
        {
            var printClient = new TypedService(typeof(PrintTasksClient));
            builder.RegisterType<BackgroundTasksManager>().AsSelf().SingleInstance().IfNotRegistered(typeof(BackgroundTasksManager)).OnlyIf(registry => registry.IsRegistered(printClient));
            builder.RegisterType<PrintTaskProvider>().As<IPrintProvider>().InstancePerLifetimeScope().OnlyIf(registry => registry.IsRegistered(printClient));
        }
    }
}
