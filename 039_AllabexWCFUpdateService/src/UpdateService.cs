/*
 * Serves update, upload, admin and connection calls over WCF, and each call gets a new instance
 * whose three managers are all built around it. Static state is shared by every instance: the file
 * cache, the collection of locked files and the events the host subscribes to. Start must run
 * before calls that need the cache, and Stop undoes it. Manager failures in the connection, save,
 * upload and admin calls go to OnError and come back to the client as a false, an Error string or
 * a serialized exception. The other calls pass manager errors straight through to WCF.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Reflection;
using System.Runtime.Serialization.Formatters.Binary;
using System.ServiceModel;
using System.ServiceModel.Channels;

using Allabex.ApplicationUpdate;
using Allabex.WCF.Common;
using Allabex.WCF.Services;
using Allabex.WCF.Services.Configuration;
using Allabex.WCF.UpdateService.Common;
using Allabex.WCF.UpdateService.Configuration;

namespace Allabex.WCF.UpdateService
{
    /// <summary>
    /// The WCF update service: every call gets its own instance (PerCall), which works through
    /// the managers on the folder of updates named in the settings. The file cache, the locked
    /// files and the events are shared by all instances; UpdateServiceServer starts and stops them.
    /// </summary>
    [ServiceBehavior(Name = "UpdateService",
        Namespace = "http://updates.example",
        InstanceContextMode = InstanceContextMode.PerCall,
        ConcurrencyMode = ConcurrencyMode.Multiple,
        UseSynchronizationContext = false,
        IncludeExceptionDetailInFaults = true)]
    public class UpdateService : IUpdateService, IDownloadService, IAdminService, IServiceConnection
    {
        /// <summary>
        /// Format used when a handler of one of the static events throws; the argument is the
        /// event's name, so the trace shows whose handler failed.
        /// </summary>
        internal const string errEventHandlerStringFormat = "Ошибка в обработчике события '{0}'.";

        /// <summary>
        /// Static, so locks taken in one per-call instance are still held when the next call, on a
        /// new instance, releases them.
        /// </summary>
        private static readonly LockedFileCollection lockedFiles = new LockedFileCollection();

        /// <summary>
        /// The managers get this instance, so they can reach its session id and the static
        /// settings, cache and locks through it.
        /// </summary>
        public UpdateService()
        {
            UpdateServiceManager = new UpdateServiceManager(this);
            UpdateManager = new UpdateManager(this);
            ConnectionManager = new ConnectionManager(this);
        }

        #region Свойства

        public UpdateServiceManager UpdateServiceManager { get; private set; }

        public UpdateManager UpdateManager { get; private set; }

        public ConnectionManager ConnectionManager { get; private set; }

        /// <summary>
        /// The session of the call: WCF's session id, else the cookie Connect handed out.
        /// </summary>
        public string CurrentSessionID
        {
            get
            {
                // OperationContext.Current belongs to the running call; with a binding that has no
                // WCF session, SessionId is null or empty.
                string sessionId = OperationContext.Current.SessionId;
                if (string.IsNullOrEmpty(sessionId))
                {
                    // Without a session the id is read from the raw HTTP request, so this branch
                    // needs an HTTP transport that supplies this message property.
                    var prop = (HttpRequestMessageProperty)OperationContext.Current.IncomingMessageProperties[HttpRequestMessageProperty.Name];
                    // The whole Cookie header value becomes the session id, whatever else the
                    // header holds.
                    sessionId = prop.Headers[HttpRequestHeader.Cookie];
                }
                return sessionId;
            }
        }

        /// <summary>
        /// Read on every access, so the service always sees the current settings object rather than
        /// a copy taken at start.
        /// </summary>
        public static UpdateServiceSettings ServiceSettings
        {
            get { return UpdateServiceSettings.Current; }
        }

        public static SystemWebSettings WebSettings
        {
            get { return SystemWebSettings.Current; }
        }

        /// <summary>
        /// Files locked while clients download them.
        /// </summary>
        public static LockedFileCollection LockedFiles
        {
            get { return lockedFiles; }
        }

        /// <summary>
        /// The cache of zipped files; set by Start.
        /// </summary>
        public static FileCacheManager FileCacheManager { get; private set; }

        #endregion

        #region События

        /// <summary>
        /// The events are static, so a handler the host attaches once hears every per-call
        /// instance; handlers run on the call's thread, because ConcurrencyMode is Multiple.
        /// </summary>
        public static event ServiceErrorEventHandler Error;
        public static event ConnectionEventHandler ClientConnected;
        public static event ConnectionEventHandler ClientDisconnected;
        public static event BeforeUpdateEventHandler BeforeUpdate;
        public static event AfterUpdateEventHandler2 AfterUpdate2;
        public static event EventHandler<DownloadEventArgs> DownloadStarted;
        public static event EventHandler<DownloadCompletedEventArgs> DownloadFinished;

        /// <summary>
        /// The handler is copied to a local first, so an unsubscribe between the null check and the
        /// call cannot leave a null delegate to invoke.
        /// </summary>
        internal void OnClientConnected(object sender, ConnectionEventArgs args)
        {
            var handler = ClientConnected;
            if (handler != null)
            {
                try
                {
                    handler(this, args);
                }
                catch (Exception err)
                {
                    // A failing handler is reported through OnError and not rethrown, so Connect
                    // still reports success to the client.
                    OnError(sender, new Exception(string.Format(errEventHandlerStringFormat, "ClientConnected"), err));
                }
            }
        }

        internal void OnClientDisconnected(object sender, ConnectionEventArgs args)
        {
            var handler = ClientDisconnected;
            if (handler != null)
            {
                try
                {
                    handler(this, args);
                }
                catch (Exception err)
                {
                    OnError(sender, new Exception(string.Format(errEventHandlerStringFormat, "ClientDisconnected"), err));
                }
            }
        }

        /// <summary>
        /// Passes the error to the host; with no host listening it goes to the trace.
        /// </summary>
        internal static void OnError(object sender, Exception error)
        {
            // All sinks end here; with no Error handler the exception's stack trace goes to Trace.
            var handler = Error;
            if (handler != null)
            {
                try
                {
                    handler(sender, new ServiceErrorEventArgs(error));
                }
                catch (Exception err)
                {
                    // A fault inside the Error handler itself is only traced, never sent back into
                    // OnError, so a broken handler cannot recurse.
                    Trace.WriteLine(new Exception(string.Format(errEventHandlerStringFormat, "Error"), err).GetExceptionStackTrace());
                }
            }
            else
            {
                Trace.WriteLine(error.GetExceptionStackTrace());
            }
        }

        /// <summary>
        /// Asks the host whether the update may go on; a handler sets CancelUpdate to refuse it.
        /// </summary>
        private bool OnBeforeUpdate(string appName, Version version)
        {
            // All BeforeUpdate handlers share this one args object, so a later handler sees, and
            // can reset, the CancelUpdate an earlier one set. A handler's exception is not caught
            // here.
            var args = new BeforeUpdateEventArgs { UpdateAppName = appName, UpdateVersion = version };
            var handler = BeforeUpdate;
            if (handler != null)
                handler(this, args);
            return !args.CancelUpdate;
        }

        private void OnAfterUpdate(UpdateInfo2 updateInfo)
        {
            var handler = AfterUpdate2;
            if (handler != null)
                handler(this, new AfterUpdateEventArgs2(updateInfo));
        }

        /// <summary>
        /// Adapts the cache's own error event to the shared OnError path.
        /// </summary>
        private static void OnCacheError(object sender, FileCacheManagerErrorEventArgs args)
        {
            OnError(sender, args.Error);
        }

        #endregion

        #region Запуск / останов сервиса

        /// <summary>
        /// Creates the folders of updates and cache when they are missing and starts the file
        /// cache, which follows the changes of the folder of updates.
        /// </summary>
        public static void Start()
        {
            // CreateDirectory does nothing when the folder exists, so Start can run again on an
            // existing layout.
            string updatesDir = ServiceSettings.CommonParams.UpdatesDir;
            string cacheDir = ServiceSettings.CommonParams.CacheDir;
            Directory.CreateDirectory(updatesDir);
            Directory.CreateDirectory(cacheDir);

            // Sessions left over from an earlier run are dropped, so clients must Connect again
            // after a restart.
            ConnectionManager.Sessions.Clear();

            // ClearCacheOnDispose makes the Dispose in Stop empty the cache folder.
            FileCacheManager = new FileCacheManager(updatesDir, cacheDir) { CacheEnabled = true, ClearCacheOnDispose = true };
            FileCacheManager.CacheError += OnCacheError;
            // Synchronization keeps the cache following the folder of updates until Stop calls
            // StopSyncronization.
            FileCacheManager.RunSyncronization();
        }

        /// <summary>
        /// Stops the file cache (clearing it) and releases the locked files.
        /// </summary>
        public static void Stop()
        {
            // The null check lets Stop run before Start or twice; the property is reset so a later
            // Start builds a new cache.
            if (FileCacheManager != null)
            {
                FileCacheManager.StopSyncronization();
                ((IDisposable)FileCacheManager).Dispose();
                FileCacheManager = null;
            }

            // Each lock is disposed before the collection is emptied, so no file stays locked
            // after the service stops.
            foreach (LockedFile file in LockedFiles)
                file.Dispose();
            LockedFiles.Clear();
        }

        #endregion

        #region IServiceConnection

        /// <summary>
        /// Any failure is reported to the host and the client gets false instead of a fault.
        /// </summary>
        public bool Connect(ClientInfo clientInfo)
        {
            try
            {
                ConnectionManager.Connect(clientInfo);
                return true;
            }
            catch (Exception error)
            {
                OnError(this, new Exception("Ошибка при подключении клиента к сервису.", error));
                return false;
            }
        }

        /// <summary>
        /// Errors are reported and swallowed; the client never sees a fault from Disconnect.
        /// </summary>
        public void Disconnect()
        {
            try
            {
                ConnectionManager.Disconnect();
            }
            catch (Exception error)
            {
                OnError(this, new Exception("Ошибка при отключении клиента от сервиса.", error));
            }
        }

        #endregion

        #region IUpdateService

        public List<UpdateFileInfo> GetUpdateFileInfoList(string appName, Version version)
        {
            return UpdateManager.GetUpdateFileInfoList(appName, version);
        }

        public List<UpdateInfo> GetAvailableUpdates(string appName)
        {
            return UpdateManager.GetAvailableUpdates(appName);
        }

        public UpdateInfo GetLastUpdateInfo(string appName)
        {
            // Takes the last entry in the order UpdateManager returns; with no updates the result
            // is null.
            return UpdateManager.GetAvailableUpdates(appName).LastOrDefault();
        }

        /// <summary>
        /// The update as one zip; null when the host refuses it (BeforeUpdate) or it is not there.
        /// </summary>
        public Update GetUpdate(string appName, Version version, List<UpdateFileInfo> updateFiles)
        {
            // A refusal by the host returns null, the same value the client gets when no update is
            // found.
            if (!OnBeforeUpdate(appName, version))
                return null;
            return UpdateManager.GetUpdate(appName, version, updateFiles);
        }

        public ApplicationInfo GetApplicationInfo(string appName)
        {
            return UpdateServiceManager.GetApplicationInfo(appName);
        }

        public List<UpdateItemInfo> GetUpdateItems(string appName, Version version)
        {
            return UpdateServiceManager.GetUpdateItems(appName, version);
        }

        public List<string> GetAvailableUpdateVersions(string appName)
        {
            return UpdateServiceManager.GetAvailableUpdateVersions(appName);
        }

        public UpdateInfo2 GetUpdateInfo2(string appName, Version version)
        {
            return UpdateServiceManager.GetUpdateInfo(appName, version);
        }

        public UpdateInfo2 GetLastUpdateInfo2(string appName)
        {
            return UpdateServiceManager.GetLastUpdateInfo(appName);
        }

        public VersionHistory GetVersionHistory(string appName, Version version, bool search)
        {
            return UpdateServiceManager.GetVersionHistory(appName, version, search);
        }

        /// <summary>
        /// Locks the files of the version for the download, unless the host refuses the update.
        /// </summary>
        public void UpdateDownloadingBegin(string appName, Version version, List<string> files)
        {
            // When the host refuses, nothing is locked and the client gets no sign of it; the
            // matching UpdateDownloadingEnd still runs OnAfterUpdate.
            if (OnBeforeUpdate(appName, version))
                UpdateServiceManager.UpdateDownloadingBegin(appName, version, files);
        }

        /// <summary>
        /// Releases the files of the version and tells the host the client has the update.
        /// </summary>
        public void UpdateDownloadingEnd(string appName, Version version, List<string> files)
        {
            // The files are released first; the update info is then fetched again and passed to
            // AfterUpdate2.
            UpdateServiceManager.UpdateDownloadingEnd(appName, version, files);
            OnAfterUpdate(UpdateServiceManager.GetUpdateInfo(appName, version));
        }

        public string CheckBeforeFileUpload(UploadFileInfo fileInfo)
        {
            return UpdateServiceManager.CheckBeforeFileUpload(fileInfo);
        }

        public DownloadUpdateFileInfo GetUpdateFile(string appName, Version version, string fileName, bool zip)
        {
            return UpdateServiceManager.GetUpdateFile(appName, version, fileName, zip);
        }

        /// <summary>
        /// Writes a file into a version of an application, for the administrator only.
        /// </summary>
        public SaveUpdateFileResponse SaveUpdateFile(CredentialInfo credentials, string appName, Version version, UpdateItemInfo updateItem, byte[] content, bool zipped, bool rewrite)
        {
            // Failures, including a rejected administrator, go into response.Error as text;
            // FilePath stays unset.
            var response = new SaveUpdateFileResponse();
            try
            {
                // The credentials are checked before anything is written.
                CheckAdministrator(credentials);
                response.FilePath = UpdateServiceManager.SaveFile(appName, version, updateItem, content, zipped, rewrite);
            }
            catch (Exception error)
            {
                OnError(this, error);
                response.Error = error.GetExceptionMessage();
            }
            return response;
        }

        /// <summary>
        /// Writes a file under the folder of updates (filePath is relative to it), for the
        /// administrator only.
        /// </summary>
        public SaveUpdateFileResponse SaveFile(CredentialInfo credentials, UploadFileInfo fileInfo, byte[] content, string filePath, bool zipped, bool rewrite)
        {
            var response = new SaveUpdateFileResponse();
            try
            {
                CheckAdministrator(credentials);
                // The relative path is resolved and checked before the manager sees it, and the
                // resolved full path is what the response reports.
                string fullPath = GetPathInUpdatesDir(filePath);
                UpdateServiceManager.SaveFile(fileInfo, content, fullPath, zipped, rewrite);
                response.FilePath = fullPath;
            }
            catch (Exception error)
            {
                OnError(this, error);
                response.Error = error.GetExceptionMessage();
            }
            return response;
        }

        #endregion

        #region IDownloadService

        /// <summary>
        /// Writes the streamed file under the folder of updates (ServerFilePath is relative to it),
        /// for the administrator only.
        /// </summary>
        public UploadFileResponse UploadFile(UploadFileRequest request)
        {
            var response = new UploadFileResponse();
            try
            {
                // The request is disposed in the finally block even when the credentials fail, so
                // the streamed content is released on every path.
                CheckAdministrator(request.Credentials);
                string fullPath = GetPathInUpdatesDir(request.ServerFilePath);
                UpdateServiceManager.SaveFile(request.FileInfo, request.Content, fullPath, request.Zipped, request.Rewrite);
                response.FilePath = fullPath;
            }
            catch (Exception error)
            {
                OnError(this, error);
                response.Error = error.GetExceptionMessage();
            }
            finally
            {
                request.Dispose();
            }
            return response;
        }

        public DownloadUpdateFileResponse DownloadUpdateFile(DownloadUpdateFileRequest request)
        {
            DownloadUpdateFileResponse response;
            // The manager fills the response through the out parameter; its exceptions are not
            // caught here.
            UpdateServiceManager.GetUpdateFile(out response, request.AppName, request.Version, request.FileName, request.Zip);
            return response;
        }

        #endregion

        #region IAdminService

        /// <summary>
        /// Runs a public method of the update service manager by name (the lock and cache
        /// methods, for example) for the administrator. The parameters come as a binary-serialized
        /// object array whose first element is the CredentialInfo; the result, or the error, goes
        /// back binary-serialized.
        /// </summary>
        public byte[] ExecuteAdminMethod(string methodName, byte[] methodParams)
        {
            try
            {
                // With no parameter bytes, @params stays null and CheckAdministrator below gets
                // null and throws, so the Skip never runs on null.
                object[] @params = null;
                if (methodParams != null && methodParams.Length > 0)
                {
                    using (var ms = new MemoryStream(methodParams))
                        @params = (object[])new BinaryFormatter().Deserialize(ms);
                }

                // The first element must be a CredentialInfo; any other type becomes null through
                // 'as' and is refused.
                CheckAdministrator(@params != null && @params.Length > 0 ? @params[0] as CredentialInfo : null);
                // The credentials are dropped, so the rest must line up with the target method's
                // parameters. For example, [credentials, "a", 5] leaves two arguments and picks
                // the two-parameter method of that name.
                @params = @params.Skip(1).ToArray();

                // The method name matches ignoring case, and only the parameter count is compared,
                // not the types. When two public overloads share a name and count, SingleOrDefault
                // throws and the catch below reports it.
                MethodInfo method = typeof(UpdateServiceManager).GetMethods(BindingFlags.Public | BindingFlags.Instance)
                    .SingleOrDefault(m => m.Name.Equals(methodName, StringComparison.CurrentCultureIgnoreCase) && m.GetParameters().Length == @params.Length);
                if (method == null)
                    throw new Exception(string.Format("Серверный метод {0} не найден.", methodName));

                object result;
                try
                {
                    // Invoke wraps exceptions from the target in TargetInvocationException; the
                    // catch rethrows with the real cause as the inner exception.
                    result = method.Invoke(UpdateServiceManager, @params);
                }
                catch (TargetInvocationException err)
                {
                    throw new Exception(string.Format("Ошибка при выполнении серверного метода {0}.", methodName), err.InnerException);
                }
                // A void method, or one returning null, sends back null, which the client reads as
                // no result.
                return result != null ? Serialize(result) : null;
            }
            catch (Exception error)
            {
                OnError(this, error);
                // A new Exception holding only the message is serialized, so the client can
                // recognize the reply by its type and throw it.
                return Serialize(new Exception(error.GetExceptionMessage()));
            }
        }

        #endregion

        #region Вспомогательные методы

        /// <summary>
        /// Admits the administrator of the settings: the user name ignoring case, the password
        /// exactly.
        /// </summary>
        private static void CheckAdministrator(CredentialInfo credentials)
        {
            // An empty administrator name in the settings admits no one. A null password in the
            // credentials compares as "", so it passes only when the configured password is "".
            var administrator = ServiceSettings.Administrator;
            if (credentials == null
                || string.IsNullOrEmpty(administrator.UserName)
                || !administrator.UserName.Equals(credentials.UserName, StringComparison.CurrentCultureIgnoreCase)
                || administrator.Password != (credentials.Password ?? ""))
                throw new UnauthorizedAccessException("Неверное имя или пароль администратора сервиса обновлений.");
        }

        private static string GetPathInUpdatesDir(string relativePath)
        {
            // The trailing separator stops prefix matches on sibling folders. With "C:\Updates",
            // the path "..\UpdatesOld\x" resolves to "C:\UpdatesOld\x", which does not start with
            // "C:\Updates\" and is refused.
            string updatesDir = Path.GetFullPath(ServiceSettings.CommonParams.UpdatesDir).TrimEnd(Path.DirectorySeparatorChar) + Path.DirectorySeparatorChar;
            // A rooted relativePath makes Combine return that path unchanged, and ".." segments
            // are resolved by GetFullPath, so the check below sees the final location.
            string fullPath = Path.GetFullPath(Path.Combine(updatesDir, relativePath ?? ""));
            // The comparison ignores case, matching Windows paths.
            if (!fullPath.StartsWith(updatesDir, StringComparison.OrdinalIgnoreCase))
                throw new Exception(string.Format("Недопустимое имя файла \"{0}\".", relativePath));
            return fullPath;
        }

        /// <summary>
        /// Used for admin results and for errors sent back to the client.
        /// </summary>
        private static byte[] Serialize(object value)
        {
            using (var ms = new MemoryStream())
            {
                new BinaryFormatter().Serialize(ms, value);
                return ms.ToArray();
            }
        }

        #endregion
    }
}
