using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;
using OpenTelemetry.Context.Propagation;
using OpenTelemetry.Exporter;
using OpenTelemetry.Metrics;
using OpenTelemetry.Resources;
using OpenTelemetry.Trace;

namespace Allabex.Telemetry;

/// <summary>
/// Registration of the telemetry.
/// </summary>
public static class TelemetryExtensions
{
    /// <summary>
    /// Registers the <see cref="Tracer"/> of the application (its name and version) and the propagator
    /// of its trace context. With the section "Telemetry" enabled the traces and metrics of the requests and of the application's
    /// own sources are collected, and sent to the OTLP collector the section names; otherwise the
    /// tracer does nothing.
    /// </summary>
    public static IServiceCollection AddTelemetry(this IServiceCollection services, IConfiguration configuration, string serviceName, string serviceVersion)
    {
        var settings = configuration.GetSection(TelemetrySettings.NAME).Get<TelemetrySettings>() ?? new TelemetrySettings();

        if (settings.Enabled)
        {
            services.AddOpenTelemetry()
                .ConfigureResource(resource => resource.AddService(serviceName, serviceVersion: serviceVersion))
                .WithTracing(tracing =>
                {
                    tracing.AddSource(serviceName).AddAspNetCoreInstrumentation();
                    if (!string.IsNullOrEmpty(settings.OtlpEndpoint))
                        tracing.AddOtlpExporter(options => options.Endpoint = new Uri(settings.OtlpEndpoint));
                })
                .WithMetrics(metrics =>
                {
                    metrics.AddMeter(serviceName).AddAspNetCoreInstrumentation();
                    if (!string.IsNullOrEmpty(settings.OtlpEndpoint))
                        metrics.AddOtlpExporter(options => options.Endpoint = new Uri(settings.OtlpEndpoint));
                });
        }

        services.AddSingleton(sp => (sp.GetService<TracerProvider>() ?? TracerProvider.Default).GetTracer(serviceName, serviceVersion));
        // The traced message bus (073) carries the trace context in the message headers with it.
        services.AddSingleton<TextMapPropagator>(_ => Propagators.DefaultTextMapPropagator);
        return services;
    }
}
