/*
 * Holds the logger, cache, temp directory and config-file settings the service shares.
 * DefineLogger and DefineCache return IServiceConfig, so they can be chained before EndConfigure.
 */
using Allabex.UpdateService.Caching;
using Allabex.UpdateService.Logging;

namespace Allabex.UpdateService.Configuration
{
    public interface IServiceConfig
    {
        bool IsConfigured { get; }

        IConfigFileSettings ConfigFileSettings { get; }
        ILogger Logger { get; }
        IServiceCache Cache { get; }
        string TempDir { get; }

        IServiceConfig DefineLogger(ILogger logger);
        IServiceConfig DefineCache(IServiceCache cache);

        void EndConfigure();
    }
}
