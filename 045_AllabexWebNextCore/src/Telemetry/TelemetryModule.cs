using Autofac;
using Microsoft.Extensions.Configuration;
using Prometheus;

namespace Allabex.WebNext.Core.Telemetry;

/// <summary>
/// Metrics of the application: the Prometheus registry the metrics are collected in and the
/// factory that makes them there. Metrics:Enabled=false in the configuration leaves them out.
/// </summary>
public class TelemetryModule : Module
{
    private readonly IConfiguration m_configuration;

    public TelemetryModule(IConfiguration configuration) => m_configuration = configuration;

    protected override void Load(ContainerBuilder builder)
    {
        if (m_configuration?.GetValue("Metrics:Enabled", true) == false)
        {
            return;
        }

        builder.RegisterInstance(Metrics.DefaultRegistry).As<CollectorRegistry>();
        builder.RegisterInstance(Metrics.DefaultFactory).As<IMetricFactory>();
    }
}
