namespace Allabex.Telemetry;

/// <summary>
/// Settings of the telemetry (section "Telemetry").
/// </summary>
public class TelemetrySettings
{
    public const string NAME = "Telemetry";

    /// <summary>
    /// Traces and metrics are collected; off by default, when the tracer does nothing.
    /// </summary>
    public bool Enabled { get; set; }

    /// <summary>
    /// Address of the OTLP collector the traces and metrics are sent to; without it they are
    /// collected but not sent.
    /// </summary>
    public string OtlpEndpoint { get; set; }
}
