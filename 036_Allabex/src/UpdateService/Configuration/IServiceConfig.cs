/*
 * Describes a fluent setup step: the methods returning IServiceConfig can be chained, and
 * EndConfigure, returning nothing, ends the chain.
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

        IServiceConfig CreateWorkingDirectories();
        IServiceConfig DefineLogger(ILogger logger);
        IServiceConfig DefineCache(IServiceCache cache);
        void EndConfigure();
    }
}
