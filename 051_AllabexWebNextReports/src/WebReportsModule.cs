using Allabex.Core.WebNext.Services;
using Allabex.Core.WebNext.Services.FileServices;
using Allabex.WebNext.Reports.Providers;
using Allabex.WebNext.Reports.Services;
using Allabex.Webservice.Client.BackgroundTasks;
using Autofac;

namespace Allabex.WebNext.Reports;

/// <summary>
/// Registers the providers and services of the reporting module. With the background tasks (print)
/// service enabled, printing is handed to that service.
/// </summary>
public class WebReportsModule : Module
{
    private readonly bool m_isBackgroundTasksServiceEnabled;

    public WebReportsModule()
        : this(false)
    {
    }

    public WebReportsModule(bool isBackgroundTasksServiceEnabled)
    {
        m_isBackgroundTasksServiceEnabled = isBackgroundTasksServiceEnabled;
    }

    protected override void Load(ContainerBuilder builder)
    {
        builder.RegisterType<PrintWorkerProvider>().AsSelf().InstancePerLifetimeScope();

        builder.RegisterType<MksPdfService>().As<IPdfService>().SingleInstance();
        // A default only: a host's own report extension module wins.
        builder.RegisterType<DefaultExtendModuleReportService>().As<IExtendModuleReportService>().SingleInstance().PreserveExistingDefaults();

        if (m_isBackgroundTasksServiceEnabled)
        {
            builder.RegisterType<BackgroundTasksManager>().AsSelf().SingleInstance().IfNotRegistered(typeof(BackgroundTasksManager));
            builder.RegisterType<PrintTaskProvider>().As<IPrintProvider>().InstancePerLifetimeScope();
        }
    }
}
