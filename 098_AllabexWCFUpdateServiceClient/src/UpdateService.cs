/*
 * Wraps one WCF channel to the update service. The constructor turns ConnectionParams into a basic
 * HTTP binding (timeouts, size quotas, proxy choice) and creates a single channel through a
 * factory, and every query then forwards to that channel. File reads may arrive gzip-compressed,
 * so GetFileContent and GetUpdateItem unpack them through Unzip before returning or writing.
 * GetUpdateItem raises DownloadFileProgress once per file, after the transfer, and a listener can
 * stop the write. Dispose drops the listeners and closes the factory, aborting it when it is
 * faulted or when closing fails.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.ServiceModel;
using Allabex.WCF.Common;
using Allabex.WCF.UpdateService.Common;

namespace Allabex.WCF.UpdateService.Client
{
    /// <summary>
    /// Client of the update service over HTTP (basic binding): lists versions and items, reads
    /// histories and files, and downloads the items of a version into a folder.
    /// </summary>
    public class UpdateService : IDisposable
    {
        /// <summary>
        /// Kept so Dispose can close or abort it; the channel is created from it once, in the
        /// constructor.
        /// </summary>
        private readonly ChannelFactory<IUpdateServiceChannel> m_factory;
        /// <summary>
        /// The one channel every call goes through; nothing here recreates it, so a faulted channel
        /// stays faulted until the instance is disposed.
        /// </summary>
        private readonly IUpdateServiceChannel m_channel;

        /// <summary>
        /// Raised by GetUpdateItem once per file, after the content is received and unpacked;
        /// setting Cancel on the args leaves the file unwritten.
        /// </summary>
        public event EventHandler<DownloadFileProgressEventArgs> DownloadFileProgress;

        public UpdateService(ConnectionParams connectionParams)
        {
            ConnectionParams = connectionParams;
            // The timeout is in seconds and applies alike to opening, sending and receiving; for
            // example, Timeout 30 gives 00:00:30 for each.
            TimeSpan timeout = TimeSpan.FromSeconds(connectionParams.Timeout);
            var binding = new BasicHttpBinding
            {
                MaxReceivedMessageSize = int.MaxValue,
                OpenTimeout = timeout,
                SendTimeout = timeout,
                ReceiveTimeout = timeout
            };
            // The message size and array length are raised to int.MaxValue so a whole file fits in
            // one reply; with the WCF defaults (65536 bytes per message, 16384 array items) larger
            // files would fail.
            binding.ReaderQuotas.MaxArrayLength = int.MaxValue;
            // Proxy settings apply only when UseProxy is on and a Proxy is given; otherwise even
            // the system default proxy is turned off.
            if (connectionParams.UseProxy && connectionParams.Proxy != null)
            {
                binding.UseDefaultWebProxy = connectionParams.Proxy.UseDefaultWebProxy;
                // An explicit proxy address is set only when the default web proxy is not used.
                if (!connectionParams.Proxy.UseDefaultWebProxy)
                    binding.ProxyAddress = connectionParams.Proxy.Address.Uri;
                binding.BypassProxyOnLocal = connectionParams.Proxy.BypassProxyOnLocal;
            }
            else
            {
                binding.UseDefaultWebProxy = false;
            }
            m_factory = new ChannelFactory<IUpdateServiceChannel>(binding, new EndpointAddress(connectionParams.Address.Uri));
            m_channel = m_factory.CreateChannel();
        }

        public ConnectionParams ConnectionParams { get; private set; }

        public List<string> GetAvailableUpdateVersions(string appName)
        {
            return m_channel.GetAvailableUpdateVersions(appName);
        }

        public List<UpdateItemInfo> GetUpdateItems(string appName, Version version)
        {
            return m_channel.GetUpdateItems(appName, version);
        }

        /// <summary>
        /// The history of the version, or the nearest one the service finds.
        /// </summary>
        public VersionHistory GetVersionHistory(string appName, Version version)
        {
            return m_channel.GetVersionHistory(appName, version, true);
        }

        public void UpdateDownloadingBegin(string appName, Version version)
        {
            m_channel.UpdateDownloadingBegin(appName, version, null);
        }

        public void UpdateDownloadingEnd(string appName, Version version)
        {
            m_channel.UpdateDownloadingEnd(appName, version, null);
        }

        /// <summary>
        /// The content of a file of the version (unzipped), or null when it is not there.
        /// </summary>
        public byte[] GetFileContent(string appName, Version version, string fileName, bool zip)
        {
            // The zip argument only asks for compression; the reply's Zipped flag decides whether
            // to unpack, so plain content is returned as it is.
            DownloadUpdateFileInfo file = m_channel.GetUpdateFile(appName, version, fileName, zip);
            if (file == null)
                return null;
            return file.Zipped ? Unzip(file.Content) : file.Content;
        }

        /// <summary>
        /// Downloads an item of the version into the folder: a folder is created, a file written;
        /// <paramref name="zip"/> asks for a zipped transfer and tells whether the file came zipped.
        /// </summary>
        public void GetUpdateItem(string appName, Version version, UpdateItemInfo updateItem, string downloadDir, ref bool zip)
        {
            // Directories are created under downloadDir and return without any call to the
            // service.
            string path = Path.Combine(downloadDir, updateItem.RelativeName);
            if (updateItem.IsDirectory)
            {
                Directory.CreateDirectory(path);
                return;
            }
            // An item that is neither a directory nor a file is rejected before any request is
            // made.
            if (!updateItem.IsFile)
                throw new ArgumentException("Сущность обновления не является ни каталогом, ни файлом.");

            DownloadUpdateFileInfo file = m_channel.GetUpdateFile(appName, version, updateItem.RelativeName, zip);
            if (file == null)
                throw new FileNotFoundException(string.Format("Файл \"{0}\" версии {{{1}}} приложения '{2}' не найден.", updateItem.RelativeName, version, appName));
            // zip is overwritten with what the service actually sent, so the caller learns whether
            // this file came compressed.
            zip = file.Zipped;
            byte[] content = file.Zipped ? Unzip(file.Content) : file.Content;

            // Progress is reported once, with the transfer already done; for example, a 40
            // 000-byte zipped reply that unpacks to 100 000 bytes gives the sizes 40 000, 100 000,
            // 40 000, 40 000.
            var args = new DownloadFileProgressEventArgs(updateItem.RelativeName, file.Content.Length, content.Length, file.Content.Length, file.Content.Length);
            if (DownloadFileProgress != null)
                DownloadFileProgress(this, args);
            if (args.Cancel)
                return;

            // The parent folders are created here so the write works whatever order the items are
            // processed in.
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            File.WriteAllBytes(path, content);
            // DateTime.MinValue means no time is known; the file then keeps the time it was
            // written.
            if (updateItem.LastWriteTime != DateTime.MinValue)
                File.SetLastWriteTime(path, updateItem.LastWriteTime);
        }

        /// <summary>
        /// Decompresses the whole gzip payload in memory; content that is not gzip data makes
        /// GZipStream throw.
        /// </summary>
        private static byte[] Unzip(byte[] content)
        {
            using (var source = new GZipStream(new MemoryStream(content), CompressionMode.Decompress))
            using (var target = new MemoryStream())
            {
                source.CopyTo(target);
                return target.ToArray();
            }
        }

        public void Dispose()
        {
            // The listeners are dropped first, so the instance no longer holds its subscribers.
            DownloadFileProgress = null;
            try
            {
                // Close is not allowed on a faulted factory, so it is aborted instead; a
                // CommunicationException during Close also ends in Abort.
                if (m_factory.State == CommunicationState.Faulted)
                    m_factory.Abort();
                else
                    m_factory.Close();
            }
            catch (CommunicationException)
            {
                m_factory.Abort();
            }
        }
    }
}
