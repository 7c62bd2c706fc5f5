using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.Hosting;
using Serilog;

namespace Allabex.WebNext.Core.WebStartup;

/// <summary>
/// Logging of the host through Serilog, set up by the "Serilog" section of the configuration; without
/// sinks there the log goes to the console. Until the host is built, a console logger takes what
/// fails before.
/// </summary>
public class HostBuilderLogger
{
    private readonly IHostBuilder m_host;

    public HostBuilderLogger(IHostBuilder host)
    {
        m_host = host;
    }

    public void Init()
    {
        Log.Logger = new LoggerConfiguration().WriteTo.Console().CreateBootstrapLogger();

        m_host.UseSerilog((context, services, loggerConfiguration) =>
        {
            loggerConfiguration
                .ReadFrom.Configuration(context.Configuration)
                .ReadFrom.Services(services)
                .Enrich.FromLogContext();
            if (!context.Configuration.GetSection("Serilog:WriteTo").Exists())
                loggerConfiguration.WriteTo.Console();
        });
    }
}
