using Allabex.WebNext.Core.Services.TempCleaner;
using Microsoft.Extensions.DependencyInjection;

namespace Allabex.WebNext.Core.WebStartup;

/// <summary>
/// The background services of the host: the cleaner of temporary files, set up by the
/// "TempCleanerSettings" section.
/// </summary>
public class HostServiceInitializerCore
{
    private readonly IServiceCollection m_services;

    public HostServiceInitializerCore(IServiceCollection services)
    {
        m_services = services;
    }

    public virtual void Init()
    {
        m_services.AddOptions<TempCleanerSettings>().BindConfiguration(TempCleanerSettings.NAME);
        m_services.AddSingleton<ITempCleanerService, TempCleanerService>();
        m_services.AddHostedService<TempCleaner>();
    }
}
