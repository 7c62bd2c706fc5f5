/*
 * Hosts a WCF upload service whose calls mostly arrive through ExecuteMethod. It rebuilds a
 * binary-serialized parameter array, optionally led by credentials, finds the public method of the
 * given name by reflection, and returns the result or error binary-serialized. File work is handed
 * to UploadServiceManager and sessions to ConnectionManager, whose static collection all per-call
 * instances share. The static constructor loads settings, and the first instance runs Start, which
 * clears sessions and creates the upload and temp folders, gathering failures into one aggregate
 * error. Errors go to the static Error subscribers, or to the log when there are none.
 */
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Data.Common;
using System.IO;
using System.Linq;
using System.Net;
using System.Reflection;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using System.ServiceModel;
using System.ServiceModel.Channels;
using System.Web;
using Allabex.WCF.Common;
using Allabex.WCF.Services;
using Allabex.WCF.Services.Configuration;
using Allabex.WCF.Common.Configuration;
using Allabex.WCF.UploadService.Common;
using Allabex.WCF.UploadService.Configuration;
using Microsoft.Win32;

namespace Allabex.WCF.UploadService
{
    /// <summary>
    /// PerCall gives each call its own instance, so UploadManager, ConnectionManager and
    /// Credentials live for one call only. State that must outlive a call is kept in statics.
    /// Exception details are included in faults sent to clients.
    /// </summary>
    [ServiceBehavior(Name = "UploadService",
        Namespace = "http://allabex.ru",
        InstanceContextMode = InstanceContextMode.PerCall,
        ConcurrencyMode = ConcurrencyMode.Multiple,
        UseSynchronizationContext = false,
        IncludeExceptionDetailInFaults = true)]
    public class UploadService : BaseService, IUploadService, IServiceConnection, IDisposable
    {
        #region Свойства объекта

        private UploadServiceManager _UploadManager;
        public UploadServiceManager UploadManager
        {
            get { return _UploadManager; }
            private set { _UploadManager = value; }
        }

        private ConnectionManager _ConnectionManager;
        public ConnectionManager ConnectionManager
        {
            get { return _ConnectionManager; }
            private set { _ConnectionManager = value; }
        }

        /// <summary>
        /// Session-aware bindings supply OperationContext.SessionId. Otherwise the id is the raw
        /// Cookie header that the client echoes from the Set-Cookie sent by Connect or
        /// AllocSession.
        /// </summary>
        public string CurrentSessionID
        {
            get
            {
                string sessionId = OperationContext.Current.SessionId;
                if (String.IsNullOrEmpty(sessionId))
                {
                    HttpRequestMessageProperty prop = (HttpRequestMessageProperty)OperationContext.Current.IncomingMessageProperties[HttpRequestMessageProperty.Name];
                    sessionId = prop.Headers[HttpRequestHeader.Cookie];
                }
                return sessionId;
            }
        }

        private CredentialInfo _Credentials;
        public CredentialInfo Credentials
        {
            get { return _Credentials; }
            private set { _Credentials = value; }
        }

        public static SessionCollection Sessions
        {
            get { return ConnectionManager.Sessions; }
        }

        #endregion

        #region Настройки приложения

        public UploadServiceSettings Settings
        {
            get
            { return UploadServiceSettings.Current; }
        }

        public static SystemWebSettings WebSettings
        {
            get
            { return SystemWebSettings.Current; }
        }

        #endregion

        #region События

        /// <summary>
        /// Static events, so one subscription receives notifications from every per-call instance.
        /// </summary>
        public static event ServiceErrorEventHandler Error;
        public static event ConnectionEventHandler ClientConnected;
        public static event ConnectionEventHandler ClientDisconnected;

        /// <summary>
        /// The event is re-read after the lock is taken. A handler exception is wrapped with the
        /// handler name and passed to OnError, so it never reaches the client call that caused the
        /// connect.
        /// </summary>
        internal void OnClientConnected(object sender, ConnectionEventArgs args)
        {
            if (ClientConnected != null)
                lock (ClientConnected)
                {
                    if (ClientConnected != null)
                    {
                        try
                        {
                            ClientConnected(this, args);
                        }
                        catch (Exception err)
                        {
                            Exception newError = new Exception(String.Format(UploadService.errEventHandlerStringFormat, "ClientConnected"), err);
                            OnError(sender, newError);
                        }
                    }
                }
        }

        /// <summary>
        /// Mirrors OnClientConnected for ClientDisconnected.
        /// </summary>
        internal void OnClientDisconnected(object sender, ConnectionEventArgs args)
        {
            if (ClientDisconnected != null)
                lock (ClientDisconnected)
                {
                    if (ClientDisconnected != null)
                    {
                        try
                        {
                            ClientDisconnected(this, args);
                        }
                        catch (Exception err)
                        {
                            Exception newError = new Exception(String.Format(UploadService.errEventHandlerStringFormat, "ClientDisconnected"), err);
                            OnError(sender, newError);
                        }
                    }
                }
        }

        /// <summary>
        /// With subscribers the error is raised as is, and a failing Error handler is only logged,
        /// not raised again, so OnError never recurses. Without subscribers an AgregateException is
        /// logged one entry per inner exception: two failed folders give two log entries.
        /// </summary>
        internal static void OnError(object sender, Exception error)
        {
            if (Error != null)
                lock (Error)
                {
                    if (Error != null)
                    {
                        try
                        {
                            Error(sender, new ServiceErrorEventArgs(error));
                        }
                        catch (Exception err)
                        {
                            Exception newError = new Exception(String.Format(UploadService.errEventHandlerStringFormat, "Error"), err);
                            WriteErrorToLog(newError.GetExceptionStackTrace());
                        }
                    }
                }
            else
            {
                if (error is AgregateException)
                {
                    foreach (Exception err in ((AgregateException)error).Exceptions)
                    {
                        WriteErrorToLog(err.GetExceptionStackTrace());
                    }
                }
                else
                    WriteErrorToLog(error.GetExceptionStackTrace());
            }
        }

        #endregion

        #region IDisposable

        /// <summary>
        /// Set once under lock; a second Dispose call returns at once.
        /// </summary>
        protected bool disposed = false;

        /// <summary>Освобождает неуправляемые (и, при необходимости, управляемые) ресурсы.</summary>
        /// <param name="disposing">Если значение равно true, освобождает управляемые и неуправляемые ресурсы; если значение равно false, то освобождаются только неуправляемые ресурсы.</param>
        /// <param name="immediately">Признак немедленного освобождения ресурсов.</param>
        protected virtual void Dispose(Boolean disposing, Boolean immediately)
        {
            lock (this)
            {
                if (this.disposed) return;
                if (disposing)
                {
                }
                disposed = true;
            }
        }

        /// <summary>Освобождает неуправляемые ресурсы.</summary>
        void IDisposable.Dispose()
        {
            this.Dispose(true, false);
            GC.SuppressFinalize(this);
        }

        /// <summary>Освобождает неуправляемые ресурсы (если disposing равно false, освобождает только неуправляемые ресурсы) и выполняет другие операции очистки.</summary>
        ~UploadService()
        {
            // The finalizer passes disposing false, the usual signal that managed objects may
            // already be gone.
            this.Dispose(false, false);
        }

        #endregion

        /// <summary>
        /// Runs once, before first use of the type. It names the event log before anything is
        /// written. Subscribing to a static event itself triggers this constructor first, so no
        /// Error handler can exist yet and a settings failure goes straight to the log. The catch
        /// keeps type initialization from failing.
        /// </summary>
        static UploadService()
        {
            Logger.EventLogName = "Allabex UploadService";
            String msg;
            try
            {
                UploadServiceSettings.Initialize();
                msg = String.Format("Настройки сервиса '{0}' инициализированы.", typeof(UploadService).Name);
                WriteInfoToLog(msg);
            }
            catch (Exception err)
            {
                msg = "Ошибка при инициализации настроек сервиса." + Environment.NewLine + "Используем настройки по умолчанию.";
                Exception error = new Exception(msg, err);
                OnError(null, error);
            }
        }

        /// <summary>
        /// Only the first instance, while Initialized is false, runs Start. Its errors are reported
        /// rather than thrown, so the current call still goes ahead.
        /// </summary>
        public UploadService()
        {
            UploadManager = new UploadServiceManager(this);
            this.ConnectionManager = new ConnectionManager(this);
            Credentials = new CredentialInfo();
            if (!Initialized)
            {
                List<Exception> errors;
                Start(out errors);
                AgregateException error = CreateAgregateException(errors);
                if (error != null)
                    OnError(null, error);
                string msg = String.Format("Сервис '{0}' запущен.", typeof(UploadService).Name);
                WriteInfoToLog(msg);
            }
        }

        #region Вспомогательные методы

        /// <summary>
        /// Example: parameters [CredentialInfo, "a.txt"] with methodName
        /// "getuploaduncompletedfileinfo" set Credentials, leave ["a.txt"], and invoke
        /// GetUploadUncompletedFileInfo("a.txt"). A first element that is not CredentialInfo sets
        /// Credentials to null and leaves the array whole. Null or empty bytes invoke the method
        /// with no arguments.
        /// </summary>
        public byte[] ExecuteMethod(string methodName, byte[] methodParams)
        {
            // Echoes the caller's session id back so the client keeps sending it.
            AllocSession();
            try
            {
                object[] @params = null;
                if (methodParams != null && methodParams.Length > 0)
                {
                    using (MemoryStream ms = new MemoryStream(methodParams))
                    {
                        // ParamsBinder limits which types the stream may build; any other type
                        // throws before any object of it exists.
                        BinaryFormatter bf = new BinaryFormatter { Binder = new ParamsBinder() };
                        @params = (object[])bf.Deserialize(ms);
                    }
                }
                if (@params != null && @params.Length > 0)
                    Credentials = @params[0] as CredentialInfo;
                if (Credentials != null && @params != null && @params.Length > 0)
                {
                    List<object> list = @params.ToList();
                    list.RemoveAt(0);
                    @params = list.ToArray();
                }

                // The name matches case-insensitively against public methods only. If more than
                // one public method matches, SingleOrDefault throws; that error is caught below
                // and returned serialized.
                MethodInfo mi = typeof(UploadService).GetMethods().SingleOrDefault(m => m.Name.Equals(methodName, StringComparison.CurrentCultureIgnoreCase));
                if (mi != null)
                {
                    try
                    {
                        // A wrong argument count or type, or an exception inside the method, ends
                        // up wrapped here with the method name.
                        object result = mi.Invoke(this, @params);
                        if (result != null)
                        {
                            using (MemoryStream ms = new MemoryStream())
                            {
                                BinaryFormatter bf = new BinaryFormatter();
                                bf.Serialize(ms, result);
                                return ms.ToArray();
                            }
                        }
                        // A void method or a null result yields null bytes.
                        return null;
                    }
                    catch (Exception err)
                    {
                        throw new Exception(String.Format("Ошибка при выполнении серверного метода {0}.", methodName), err);
                    }
                }
                // Thrown inside the outer try, so it reaches the catch below like every other
                // failure.
                throw new Exception(String.Format("Серверный метод {0} не найден.", methodName));
            }
            catch (Exception error)
            {
                OnError(this, error);
                using (MemoryStream ms = new MemoryStream())
                {
                    BinaryFormatter bf = new BinaryFormatter();
                    bf.Serialize(ms, new Exception(error.ToString()));
                    return ms.ToArray();
                }
            }
        }

        /// <summary>
        /// Строит из параметров метода только типы, которые принимают методы сервиса; любой другой тип отклоняется.
        /// </summary>
        private class ParamsBinder : SerializationBinder
        {
            /// <summary>
            /// Trace: a stream naming any class not listed here makes BindToType throw a
            /// SerializationException, which ExecuteMethod returns as an error payload.
            /// </summary>
            private static readonly Type[] AllowedTypes = { typeof(CredentialInfo), typeof(TransferFileInfo), typeof(FilePartContent),
                typeof(UploadFileParams), typeof(Thumbnail), typeof(FileLink), typeof(Version), typeof(FileAttributes) };

            /// <summary>
            /// Only the full type name is compared; the assembly name is ignored.
            /// </summary>
            public override Type BindToType(string assemblyName, string typeName)
            {
                return AllowedTypes.FirstOrDefault(t => t.FullName == typeName)
                    ?? throw new SerializationException(String.Format("Тип {0} не принимается сервисом.", typeName));
            }
        }

        #region Методы обработки файлов

        /// <summary>
        /// Each file method below forwards to UploadManager. They must stay public for
        /// ExecuteMethod's reflection lookup to find them, and clients call them by these names,
        /// not the manager's.
        /// </summary>
        public long MaxUploadFileSize()
        {
            return UploadManager.MaxUploadFileSize();
        }

        public DateTime GetServerDateTime()
        {
            return UploadManager.GetServerDateTime();
        }

        public bool FileExist(string fileLink)
        {
            return UploadManager.FileExist(fileLink);
        }

        public TransferFileInfo GetFileInfo(String fileLink)
        {
            return UploadManager.GetFileInfo(fileLink);
        }

        public TransferFileInfo GetUploadUncompletedFileInfo(string fileName)
        {
            return UploadManager.GetUploadUncompletedFileInfo(fileName);
        }

        public FilePartContent DownloadFileContent(string fileLink, long beginByte, long endByte, bool zip)
        {
            return UploadManager.GetFileContent(fileLink, beginByte, endByte, zip);
        }

        public Thumbnail GenerateThumbnail(string fileLink, int thumbSize)
        {
            return UploadManager.GenerateThumbnail(fileLink, thumbSize);
        }

        public string CheckBeforeUploadFile(UploadFileParams uploadFileParams)
        {
            return UploadManager.CheckBeforeSaveFile(uploadFileParams);
        }

        public FileLink UploadFileContent(TransferFileInfo fileInfo, FilePartContent filePart, bool rewrite)
        {
            return UploadManager.SaveFileContent(fileInfo, filePart, rewrite);
        }

        public bool UploadThumbnail(Thumbnail thumb, string fileLink)
        {
            return UploadManager.SaveThumbnail(thumb, fileLink);
        }

        public void DeleteFile(FileLink fileLink)
        {
            UploadManager.DeleteFile(fileLink);
        }

        public void DeleteTempFiles(TransferFileInfo fileInfo)
        {
            UploadManager.DeleteTempFiles(fileInfo);
        }

        #endregion

        #region Методы подключения / отключения клиентов
        
        /// <summary>
        /// Failures are reported through OnError and become false, so the client never receives an
        /// exception from a refused connect.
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
                string msg = "Ошибка при подключении клиента к сервису.";
                OnError(this, new Exception(msg, error));
                return false;
            }
        }

        /// <summary>
        /// Disconnect errors, such as more than one matching session, are reported and swallowed.
        /// </summary>
        public void Disconnect()
        {
            try
            {
                ConnectionManager.Disconnect();
            }
            catch (Exception error)
            {
                string msg = "Ошибка при отключении клиента от сервиса.";
                OnError(this, new Exception(msg, error));
            }
        }

        #endregion

        #region Методы запуска / останова сервиса

        /// <summary>
        /// Unlike the constructor path, this overload throws the gathered errors as one
        /// AgregateException.
        /// </summary>
        public static void Start()
        {
            List<Exception> errors;
            Start(out errors);
            AgregateException error = CreateAgregateException(errors);
            if (error != null)
                throw error;
        }

        public static void Stop()
        {
        }
        
        #endregion

        #region Методы логгирования

        public static void WriteInfoToLog(string text)
        {
            Logger.Info(text);
        }

        public static void WriteWarningToLog(string text)
        {
            Logger.Warning(text);
        }

        public static void WriteErrorToLog(string text)
        {
            Logger.Error(text);
        }

        #endregion

        /// <summary>
        /// A failure here is only reported, so ExecuteMethod still runs the requested method.
        /// </summary>
        private void AllocSession()
        {
            try
            {
                HttpResponseMessageProperty prop;
                string sessionId = CurrentSessionID;
                if (!String.IsNullOrEmpty(sessionId))
                {
                    prop = new HttpResponseMessageProperty();
                    prop.Headers[HttpResponseHeader.SetCookie] = sessionId;
                    OperationContext.Current.OutgoingMessageProperties.Add(HttpResponseMessageProperty.Name, prop);
                }
            }
            catch (Exception err)
            {
                OnError(this, err);
            }
        }

        /// <summary>
        /// Each step has its own try, so a failure to clear sessions does not stop folder creation.
        /// Initialized becomes true even when errors occurred, so later instances do not retry.
        /// </summary>
        private static void Start(out List<Exception> errors)
        {
            errors = new List<Exception>();
            try
            {
                Sessions.Clear();
            }
            catch (Exception err)
            {
                errors.Add(err);
            }
            try
            {
                string uploadDir = UploadServiceSettings.Current.UploadsDir;
                // A UNC upload path is reached under the system.web identity. For example,
                // @"\\srv\share\UPLOADS" opens a connection to @"\\srv\share", held only while the
                // folders are created.
                if (uploadDir.StartsWith(@"\\"))
                {
                    string userName = WebSettings.Params.Identity.UserName;
                    string pwd = WebSettings.Params.Identity.Password;
                    NetworkCredential credentials = new NetworkCredential(userName, pwd);
                    string remoteDirName = Path.GetDirectoryName(uploadDir);
                    using (new NetworkConnection(remoteDirName, credentials))
                    {
                        CreateDirectories(ref errors);
                    }
                }
                else
                    CreateDirectories(ref errors);
            }
            catch (Exception err)
            {
                errors.Add(err);
            }
            Initialized = true;
        }

        /// <summary>
        /// Each folder is tried on its own, and one that already exists is skipped. A null list is
        /// replaced so failures always have somewhere to go.
        /// </summary>
        private static void CreateDirectories(ref List<Exception> errors)
        {
            if (errors == null) errors = new List<Exception>();
            string uploadDir = UploadServiceSettings.Current.UploadsDir;
            if (!Directory.Exists(uploadDir))
            {
                try
                {
                    Directory.CreateDirectory(uploadDir);
                }
                catch (Exception err)
                {
                    string msg = String.Format("Каталог с файлами \"{0}\" не найден. Ошибка при создании каталога.", uploadDir);
                    errors.Add(new Exception(msg, err));
                }
            }
            string tempDir = UploadServiceSettings.Current.TempDir;
            if (!Directory.Exists(tempDir))
            {
                try
                {
                    Directory.CreateDirectory(tempDir);
                }
                catch (Exception err)
                {
                    string msg = String.Format("Каталог временных файлов \"{0}\" не найден. Ошибка при создании каталога.", tempDir);
                    errors.Add(new Exception(msg, err));
                }
            }
        }

        /// <summary>
        /// Returns null for an empty list, which callers read as success. The message takes the
        /// singular form for one error and the plural for more, and every error is kept inside.
        /// </summary>
        private static AgregateException CreateAgregateException(List<Exception> errors)
        {
            AgregateException error = null;
            if (errors.Count > 0)
            {
                string txt = String.Format("при старте сервиса '{0}'.", typeof(UploadService).Name);
                if (errors.Count == 1)
                    txt = "Ошибка " + txt;
                else
                    txt = "Ошибки " + txt;
                error = new AgregateException(txt);
                foreach (Exception err in errors)
                {
                    error.Exceptions.Add(err);
                }
            }
            return error;
        }
        
        #endregion

    }
}
