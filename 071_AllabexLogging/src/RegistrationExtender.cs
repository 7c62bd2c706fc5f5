/*
 * Serilog setup extension that lets a registered ConfigurationExtractor add provider settings to
 * the logger configuration.
 */
using Allabex.Logging.Parsers;
using Microsoft.Extensions.Logging;
using Serilog;

namespace Allabex.Logging;
public static class RegistrationExtender {
    public static LoggerConfiguration PrepareSerilogConfiguration(this LoggerConfiguration configuration, IServiceProvider services) {

        try {
            if (services.GetService(typeof(ConfigurationExtractor)) is ConfigurationExtractor extrator) {
                extrator.InitializeSerilogProvidersParameters(configuration);
            }
        } catch (Exception) { }

        return configuration;
    }
}
