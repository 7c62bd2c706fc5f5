using Allabex.WCF.Common.MultiThreading;

namespace Allabex.UploadService.Configuration
{
    /// <summary>
    /// Setup is chained through the Define methods and closed by EndConfigure.
    /// </summary>
    public interface IServiceConfig
    {
        /// <summary>
        /// Should be true only once EndConfigure has run.
        /// </summary>
        bool IsConfigured
        { get; }

        IConfigFileSettings ConfigFileSettings
        { get; }

        
        Allabex.UploadService.Logging.ILogger Logger { get; }

        Allabex.UploadService.Caching.IServiceCache Cache { get; }

        string TempDir
        { get; }

        /// <summary>
        /// Задает внутренние объекты
        /// </summary>
        /// <param name="logger">Defines logging subsystem</param>
        /// <returns></returns>
        IServiceConfig DefineLogger(Allabex.UploadService.Logging.ILogger logger);

        /// <summary>
        /// Задает внутренние объекты
        /// </summary>
        /// <param name="cache"></param>
        /// <returns></returns>
        IServiceConfig DefineCache(Allabex.UploadService.Caching.IServiceCache cache);
        /// <summary>
        /// Ends the setup chain; DefineLogger and DefineCache are meant to be called before this.
        /// </summary>
        void EndConfigure();
    }

}
