/*
 * Keeps one UpdateWorker per application in a thread-safe list, where each application is a
 * subfolder of UpdatesDir. Initialize rebuilds the list from the existing subfolders without
 * starting any worker. AddApplication adds one worker, creating its folder if needed, and can
 * start it at once with the manager's ConnectionParams. Each worker's start and finish events are
 * re-raised as the manager's own events, with the manager as sender. StopDownload stops one worker
 * or all of them, and Dispose disposes every worker and drops all subscribers.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using Allabex.ApplicationUpdate;
using Allabex.WCF.Common;
using Allabex.WCF.UpdateService.Common;

namespace Allabex.WCF.UpdateService
{
    public class DownloadManager : IDisposable
    {
        /// <summary>
        /// Backing delegates for the DownloadStarted and DownloadFinished events; only the
        /// synchronized accessors, Dispose and the On* raisers touch them.
        /// </summary>
        private EventHandler<DownloadEventArgs> ApplicationStarted;
        private EventHandler<DownloadCompletedEventArgs> ApplicationFinished;

        #region Constructors and destructor

        /// <summary>
        /// .ctor
        ///</summary>
        public DownloadManager()
        {
            // The list is created here, so it is never null; UpdatesDir and ConnectionParams stay
            // unset until a caller assigns them.
            AppUpdateList = new SynchronizedCollection<UpdateWorker>();
        }

        #endregion

        #region Destructor and dispose

        /// <summary>
        /// Флаг того, что диспозабл был вызван
        /// </summary>
        protected bool disposed = false;

        /// <summary>
        /// Dispose component
        /// </summary>
        /// <param name="disposing"><see cref="true"/> if resources should be disposed, otherwise <see cref="false" />.</param>
        protected virtual void Dispose(bool disposing, bool immediately)
        {
            // Locks the instance, the same monitor the Synchronized event accessors take, so
            // disposal cannot interleave with subscribing or unsubscribing.
            lock (this)
            {
                // A second Dispose or a later finalizer run returns here and does nothing.
                if (disposed)
                {
                    return;
                }

                // From the finalizer disposing is false, so the workers, which may already be
                // finalized, are left alone and only the flag is set.
                if (disposing)
                {
                    ApplicationStarted = null;
                    ApplicationFinished = null;

                    foreach (UpdateWorker updateWorker in AppUpdateList)
                    {
                        updateWorker.Dispose();
                    }

                    AppUpdateList.Clear();
                }

                disposed = true;
            }
        }

        ///<summary>
        /// Dispose(true); //I am calling you from Dispose, it's safe
        /// GC.SuppressFinalize(this); //Hey, GC: don't bother calling finalize later
        ///</summary>
        void IDisposable.Dispose()
        {
            // Explicit interface implementation: callers must cast to IDisposable or use a using
            // block to reach it.
            Dispose(true, false);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Dispose(false); //I am *not* calling you from Dispose, it's *not* safe
        /// <see cref="Dispose(bool, bool)"/>
        ///</summary>
        ~DownloadManager()
        {
            Dispose(false, false);
        }

        #endregion

        #region Public properties

        /// <summary>
        /// Список обновляемых приложений.
        /// </summary>
        public SynchronizedCollection<UpdateWorker> AppUpdateList { get; private set; }

        /// <summary>
        /// Каталог с обновлениями.
        /// </summary>
        public string UpdatesDir { get; set; }

        /// <summary>
        /// Параметры подключения к сервису обновлений.
        /// </summary>
        public ConnectionParams ConnectionParams { get; set; }

        /// <summary>
        /// Интервал проверки обновлений.
        /// </summary>
        public TimeSpan Interval { get; set; }

        /// <summary>
        /// Признак того, что процесс обновления инициализирован
        /// </summary>
        public bool IsInitialized { get; private set; }

        #endregion

        #region Events

        /// <summary>
        /// Событие, генерируемое при запуске обновления.
        /// </summary>
        public event EventHandler<DownloadEventArgs> DownloadStarted
        {
            // On an instance member, Synchronized locks this, so add and remove serialize with
            // each other and with Dispose.
            [MethodImpl(MethodImplOptions.Synchronized)]
            add
            {
                ApplicationStarted += value;
            }

            [MethodImpl(MethodImplOptions.Synchronized)]
            remove
            {
                ApplicationStarted -= value;
            }
        }

        /// <summary>
        /// Событие, генерируемое после окончания обновления.
        /// </summary>
        public event EventHandler<DownloadCompletedEventArgs> DownloadFinished
        {
            [MethodImpl(MethodImplOptions.Synchronized)]
            add
            {
                ApplicationFinished += value;
            }

            [MethodImpl(MethodImplOptions.Synchronized)]
            remove
            {
                ApplicationFinished -= value;
            }
        }

        #endregion

        #region Public methods

        /// <summary>
        /// Builds the worker list from the subfolders of UpdatesDir; any failure is rethrown
        /// wrapped in a general Exception, with the cause as the inner exception.
        /// </summary>
        public virtual void Initialize()
        {
            try
            {
                // Clearing first lets a repeated call rebuild the list instead of failing with
                // "already exists" for every folder. Cleared workers are disposed first.
                foreach (UpdateWorker oldWorker in AppUpdateList)
                {
                    oldWorker.Dispose();
                }
                AppUpdateList.Clear();

                // The check runs after clearing, so a missing UpdatesDir leaves an empty list and
                // IsInitialized unchanged.
                if (string.IsNullOrEmpty(UpdatesDir))
                    throw new ArgumentException("Не задан путь к каталогу с обновлениями.", "UpdatesDir");

                // Only direct subfolders are listed, and DirectoryInfo.Name keeps only the last
                // path segment, e.g. "C:\Updates\AppA" gives "AppA".
                string[] dirNames = Directory.GetDirectories(UpdatesDir, "*.*")
                    .Select(appDir => new DirectoryInfo(appDir).Name).ToArray();

                foreach (string appName in dirNames)
                {
                    // False means the worker is only registered: it gets no ConnectionParams and
                    // no update check. If one add fails, the loop stops and the workers added so
                    // far stay in the list.
                    AddApplication(appName, false);
                }

                // Set only after every folder was added without an exception.
                IsInitialized = true;
            }
            catch (Exception e)
            {
                throw new Exception("Ошибка при формировании списка приложений.", e);
            }
        }

        /// <summary>
        /// Остановить процесс обновления для всех приложений, заданных для обновления. 
        /// </summary> 
        public virtual void StopDownload()
        {
            // Workers are stopped but stay in the list, so they can be found again by name.
            foreach (UpdateWorker appUpdate in AppUpdateList)
            {
                appUpdate.StopWork();
            }
            IsInitialized = false;
        }

        /// <summary>
        /// Остановить процесс обновления заданного приложения. 
        /// </summary>
        public virtual void StopDownload(string appName)
        {
            try
            {
                // Lookup is case-insensitive under the current culture, so "appa" finds the worker
                // named "AppA".
                if (ApplicationExists(appName))
                {
                    UpdateWorker appUpdate =
                        AppUpdateList.FirstOrDefault(au => au.AppInfo.Name.Equals(appName, StringComparison.CurrentCultureIgnoreCase));
                    appUpdate.StopWork();
                }
                else
                {
                    // This exception is caught below and wrapped, so callers see the outer message
                    // with "not found" as the inner exception.
                    throw new Exception(string.Format("Приложение '{0}' не найдено.", appName));
                }
            }
            catch (Exception e)
            {
                throw new Exception(
                    string.Format("Ошибка при остановке процесса загрузки обновлений для приложения '{0}'.", appName), e);
            }
        }

        /// <summary>
        /// Проверка существует ли приложение в списке приложений, заданных для обновления.
        /// </summary>
        public virtual bool ApplicationExists(string appName)
        {
            try
            {
                // Returns only whether a worker exists; StopDownload repeats the same search to
                // get the worker itself.
                var appUpdate = AppUpdateList.FirstOrDefault(au =>
                    au.AppInfo.Name.Equals(appName, StringComparison.CurrentCultureIgnoreCase));
                if (appUpdate == null) return false;
                return true;
            }
            catch (Exception e)
            {
                throw new Exception(string.Format("Ошибка при поиске приложения '{0}'.", appName), e);
            }
        }

        /// <summary>
        /// Добавить приложение в список загрузки обновлений.
        /// </summary>
        /// <param name="appName">Имя приложения.</param>
        /// <param name="startDownload">Запустить процесс загрузки обновлений после добавления приложения.</param>
        public virtual void AddApplication(string appName, bool startDownload)
        {
            try
            {
                // A name that matches an existing worker case-insensitively goes to the "already
                // exists" throw at the end, which the outer catch wraps.
                if (!ApplicationExists(appName))
                {
                    if (string.IsNullOrEmpty(UpdatesDir))
                        throw new ArgumentException("Не задан путь к каталогу с обновлениями.", "UpdatesDir");

                    string appPath;

                    try
                    {
                        appPath = Path.Combine(UpdatesDir, appName);
                        // An existing folder is reused as is, so adding a name that already has
                        // files on disk keeps them.
                        if (!Directory.Exists(appPath)) Directory.CreateDirectory(appPath);
                    }
                    catch (Exception e)
                    {
                        throw new Exception(string.Format("Ошибка при создании каталога для приложения \"{0}\".", appName), e);
                    }

                    UpdateWorker appUpdate = new UpdateWorker(appName);
                    appUpdate.AppInfo.AppPath = appPath;

                    // The lambdas drop the worker as sender; subscribers get the manager as sender
                    // and must read the event args to know which application fired.
                    appUpdate.DownloadStarted += (sender, e) => OnDownloadStarted(e);
                    appUpdate.DownloadFinished += (sender, e) => OnDownloadFinished(e);

                    // The worker is added before any start attempt, so if the check below throws,
                    // the worker stays in the list.
                    AppUpdateList.Add(appUpdate);

                    if (startDownload)
                    {
                        CreateDownloadParams(appUpdate);
                        // Tests the worker's UpdateServer after the assignment; with no
                        // ConnectionParams set, the start is refused with an exception.
                        if (appUpdate.UpdateServer != null)
                        {
                            appUpdate.CheckUpdates();
                        }
                        else
                        {
                            throw new Exception("Не заданы параметры подключения к сервису загрузки обновлений.");
                        }
                    }
                }
                else
                {
                    throw new Exception(string.Format("Приложение \"{0}\" уже существует.", appName));
                }
            }
            catch (Exception e)
            {
                throw new Exception(
                    string.Format("Ошибка при добавлении приложения \"{0}\" в список загрузки.", appName), e);
            }
        }

        #endregion

        #region Private methods

        /// <summary>
        /// Задать параметры соединения для обновлений приложений.
        /// </summary>
        private void CreateDownloadParams(UpdateWorker appUpdate)
        {
            // Assigns the manager's current value. Reassigning ConnectionParams later does not
            // change workers that were given the earlier value.
            appUpdate.UpdateServer = ConnectionParams;
        }

        private void OnDownloadStarted(DownloadEventArgs args)
        {
            // Copies the field to a local first, so an unsubscribe between the null check and the
            // call cannot leave a null delegate to invoke.
            var handler = ApplicationStarted;
            if (handler != null)
            {
                // Locking on the copied delegate serializes raises that see the same subscriber
                // list; the handlers run while that lock is held.
                lock (handler)
                {
                    handler(this, args);
                }
            }
        }

        private void OnDownloadFinished(DownloadCompletedEventArgs args)
        {
            // Same pattern as OnDownloadStarted: a local copy of the delegate, then invocation
            // under a lock on that copy.
            var handler = ApplicationFinished;
            if (handler != null)
            {
                lock (handler)
                {
                    handler(this, args);
                }
            }
        }

        #endregion
    }
}
