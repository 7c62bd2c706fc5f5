using Allabex.Images.FileLoader.Settings;
using Allabex.WCF.Common;

namespace Allabex.Images.FileLoader.WebStorage
{
    /// <summary>
    /// Settings of a storage reached through the upload service (<see cref="FileLoaderService"/>): besides those of every
    /// storage, the connection to the service and the certificate it is reached with.
    /// </summary>
    public class WebStorageImagesSettings : ImagesSettings
    {
        /// <summary>The connection to the upload service (set when a loader is initialized with these settings).</summary>
        public ConnectionParams ConnectionParams { get; set; }

        /// <summary>The certificate the connection to the service is made with (the platform configuration's Certificate).</summary>
        public string Certificate { get; set; }
    }
}
