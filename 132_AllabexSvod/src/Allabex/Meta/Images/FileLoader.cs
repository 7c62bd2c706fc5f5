using System;
using System.IO;
using Allabex.Core.Data;
using Allabex.Core.Multithreading;
using Allabex.Images.FileLoader;
using Allabex.Images.FileLoader.Settings;
using Allabex.WCF.UploadService.Client;

namespace Allabex.Meta.Images
{
    /// <summary>
    /// The loader of the documents storage (the images service) a database is set up for, as the screens and tasks use it
    /// (each call waits for the transfer): the upload service's loader (<see cref="FileLoaderService"/>); the loader of a
    /// gRPC storage is not part of this client.
    /// </summary>
    public class FileLoader
    {
        private static string s_primaryImagesDirectoryPath;

        private readonly IFileLoader m_loader;

        private FileLoader(IFileLoader loader)
        {
            m_loader = loader;
        }

        /// <summary>
        /// The local folder of the documents taken from the storage: that of the settings a loader was last initialized with,
        /// else the temporary folder.
        /// </summary>
        public static string PrimaryImagesDirectoryPath
        {
            get { return string.IsNullOrEmpty(s_primaryImagesDirectoryPath) ? Path.GetTempPath() : s_primaryImagesDirectoryPath; }
        }

        /// <summary>The background operation the transfers run in (null: none).</summary>
        public IBackgroundHandler BackgroundHandler { get; set; }

        /// <summary>How far a transfer is.</summary>
        public event EventHandler<FileTransferProgressEventArgs> TransferFileProgress
        {
            add { m_loader.TransferFileProgress += value; }
            remove { m_loader.TransferFileProgress -= value; }
        }

        /// <summary>
        /// The loader of the storage <paramref name="dataSource"/> is set up for, initialized with its settings
        /// (<see cref="ImagesLoaderInitializer.Initialize"/>).
        /// </summary>
        public static FileLoader Get(DataSource dataSource)
        {
            var type = ImagesLoaderInitializer.GetStorageType(dataSource);
            if (type != StorageTypes.Service)
                throw new NotSupportedException("Загрузчик хранилища документов вида " + type + " не входит в клиент.");
            var loader = new FileLoader(new FileLoaderService());
            loader.Initialize(ImagesLoaderInitializer.Initialize(null, dataSource));
            return loader;
        }

        /// <summary>Sets the loader up with <paramref name="settings"/> (e.g. with the folder of the user's files changed).</summary>
        public void Initialize(ImagesSettings settings)
        {
            m_loader.Initialize(settings);
            m_loader.StorageAddress = settings.StorageAddress;
            if (!string.IsNullOrEmpty(settings.PrimaryImagesDirectoryPath))
                s_primaryImagesDirectoryPath = settings.PrimaryImagesDirectoryPath;
        }

        /// <summary>Puts the file <paramref name="localFile"/> into the storage; gives its path there.</summary>
        public string Upload(string localFile)
        {
            return m_loader.UploadAsync(localFile).GetAwaiter().GetResult();
        }

        /// <summary>
        /// Takes the file <paramref name="serverFile"/> from the storage into <paramref name="localFile"/> (null: a file of the
        /// loader's choosing); gives the local file.
        /// </summary>
        public string Download(string serverFile, string localFile = null)
        {
            return m_loader.DownloadAsync(serverFile, localFile).GetAwaiter().GetResult().Item1;
        }
    }
}
