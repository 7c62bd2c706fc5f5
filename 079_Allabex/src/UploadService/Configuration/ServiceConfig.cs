using System;
using System.IO;
using Allabex.UploadService.Caching;
using Allabex.UploadService.Logging;

namespace Allabex.UploadService.Configuration
{
    /// <summary>
    /// Configuration of the upload service built from the file settings. Temporary upload files
    /// go to TEMP under the storage folder for the file system store, else to the system temp
    /// folder.
    /// </summary>
    public class ServiceConfig : IServiceConfig
    {
        public ServiceConfig(IConfigFileSettings settings)
        {
            ConfigFileSettings = settings ?? throw new ArgumentNullException(nameof(settings));
            TempDir = settings.StorageType == StorageType.FileSystem
                ? Path.Combine(settings.StorageLocation, "TEMP")
                : Path.Combine(Path.GetTempPath(), "Allabex.UploadService");
        }

        public bool IsConfigured { get; private set; }

        public IConfigFileSettings ConfigFileSettings { get; }

        public ILogger Logger { get; private set; }

        public IServiceCache Cache { get; private set; }

        public string TempDir { get; }

        public IServiceConfig CreateWorkingDirectories()
        {
            if (ConfigFileSettings.StorageType == StorageType.FileSystem)
            {
                Directory.CreateDirectory(ConfigFileSettings.StorageLocation);
            }
            Directory.CreateDirectory(TempDir);
            return this;
        }

        public IServiceConfig DefineLogger(ILogger logger)
        {
            Logger = logger;
            return this;
        }

        public IServiceConfig DefineCache(IServiceCache cache)
        {
            Cache = cache;
            return this;
        }

        public void EndConfigure()
        {
            IsConfigured = true;
        }
    }
}
