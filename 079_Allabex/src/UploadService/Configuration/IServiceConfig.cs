/*
 * Describes fluent service setup: CreateWorkingDirectories, DefineLogger and DefineCache each
 * return an IServiceConfig, so calls chain, and EndConfigure, which returns nothing, closes the
 * chain; IsConfigured reports the setup state.
 */
using Allabex.UploadService.Caching;
using Allabex.UploadService.Logging;

namespace Allabex.UploadService.Configuration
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
