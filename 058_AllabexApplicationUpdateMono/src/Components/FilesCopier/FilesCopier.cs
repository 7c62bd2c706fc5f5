using System;
using System.Collections.Generic;
using System.Linq;
using System.ComponentModel;
using System.IO;
using System.Drawing;
using System.Diagnostics;
using Allabex.WCF.Common;
using Allabex.ApplicationUpdate.Mono.Logger;
using Allabex.Core.MonoControls;
using Allabex.Core.MonoControls.Threading;

namespace Allabex.ApplicationUpdate.Mono.Components.FilesCopier
{
    /// <summary>
    /// Компонент "File copier" (Копирование файлов).
    /// </summary>
    [ToolboxBitmap(typeof(FilesCopier), "FormsControlsComponents.Components.FilesCopier.FilesCopier.bmp")]
    public class FilesCopier : Component
    {
        #region Fields

        private IContainer components = null;

        /// <summary>
        /// Фоновый процесс копирования.
        /// </summary>
        private BackgroundWorker bgWorkerCopy;

        /// <summary>
        /// Фоновый процесс перемещения.
        /// </summary>
        private BackgroundWorker bgWorkerMove;

        /// <summary>
        /// Фоновый процесс отката.
        /// </summary>
        private BackgroundWorker bgWorkerRollback;

        /// <summary>
        /// Признак асинхронного выполнения операции.
        /// </summary>
        private Boolean isAsync;

        /// <summary>
        /// Текущая выполняемая операция.
        /// </summary>
        private CopierOperation operation;

        /// <summary>
        /// Признак приостановки выполнения операции.
        /// </summary>
        private Boolean pause;

        /// <summary>
        /// Признак отмены выполнения операции копирования.
        /// </summary>
        private Boolean cancel;

        /// <summary>
        /// Признак ошибки выполнения операции.
        /// </summary>
        private Boolean error;

        /// <summary>
        /// Маска отбора файлов.
        /// </summary>
        private String fileMask;

        /// <summary>
        /// Признак перезаписи уже существующих файлов и каталогов.
        /// </summary>
        private Boolean rewrite;

        /// <summary>
        /// Признак пропуска файла или каталога.
        /// </summary>
        private Boolean skip;

        /// <summary>
        /// Признак возможности отката последней операции.
        /// </summary>
        private Boolean canRollback;

        /// <summary>
        /// Текущий скопированный размер файлов.
        /// </summary>
        private Int64 currentCopiedSize;

        /// <summary>
        /// Снэпшот файловой системы исходного пути.
        /// </summary>
        private FileSystemSnapshot srcSnapshot;

        /// <summary>
        /// Снэпшот файловой системы пути назначения.
        /// </summary>
        private FileSystemSnapshot dstSnapshot;

        /// <summary>
        /// Список исходных путей.
        /// </summary>
        private List<FileSystemPathInfo> sourcePaths;

        /// <summary>
        /// Список путей операции.
        /// </summary>
        private List<FileSystemPathInfo> copingPaths;
        #endregion

        #region Constructors

        /// <summary>
        /// Класс выполняет операцию над файлами и каталогами: копирование, перемещение, удаление.
        /// </summary>
        public FilesCopier()
        {
            InitializeComponent();
            SourcePath = "";
            DestinationPath = "";
            srcSnapshot = new FileSystemSnapshot();
            dstSnapshot = new FileSystemSnapshot();
            Result = new CopierResult();
            Logger = new UpdateLogger(new UpdateLoggerInfo(AppUpdateConstants.DefaultUpdateLogFileName));
        }

        /// <summary>
        /// Инициализирует новый экземпляр класса выполнения операции копирования.
        /// </summary>
        /// <param name="sourcePath">Исходный путь</param>
        /// <param name="destPath">Путь назначения.</param>
        public FilesCopier(String sourcePath, String destPath)
            : this()
        {
            SourcePath = sourcePath;
            DestinationPath = destPath;
        }

        /// <summary>
        /// Инициализирует новый экземпляр класса выполнения операции копирования.
        /// </summary>
        /// <param name="container">Контейнер.</param>
        public FilesCopier(IContainer container)
            : this()
        {
            container.Add(this);
        }
        #endregion

        #region Events

        /// <summary>
        /// Событие перед началом выполнения операции.
        /// </summary>
        [Description("Событие перед началом выполнения операции.")]
        public event EventHandler BeforeStarted;

        /// <summary>
        /// Событие начала выполнения операции.
        /// </summary>
        [Description("Событие начала выполнения операции.")]
        public event EventHandler<CopierEventArgs> Started;

        /// <summary>
        /// Событие завершения выполнения операции.
        /// </summary>
        [Description("Событие завершения выполнения операции.")]
        public event EventHandler<CopierCompletedEventArgs> Finished;

        /// <summary>
        /// Событие перед началом выполнения операции над файлом.
        /// </summary>
        [Description("Событие перед началом выполнения операции над файлом.")]
        public event EventHandler<BeforeFileStartedEventArgs> BeforeFileStarted;

        /// <summary>
        /// Событие прогресса выполнения операции.
        /// </summary>
        [Description("Событие прогресса выполнения операции.")]
        public event EventHandler<CopierProgressEventArgs> Progress;
        #endregion

        #region Properties

        /// <summary>
        /// Результат работы операции.
        /// </summary>
        [Browsable(false)]
        public CopierResult Result { get; private set; }

        /// <summary>
        /// Разновидность выполняемой операции.
        /// </summary>
        [Browsable(true)]
        [Description("Разновидность выполняемой операции.")]
        public CopierOperationFeature Feature
        {
            get
            {
                return m_Feature;
            }
            set
            {
                CheckBusy();
                m_Feature = value;
            }
        }

        private CopierOperationFeature m_Feature;

        /// <summary>
        /// Выполняет ли компонент операцию.
        /// </summary>
        [Browsable(false)]
        public Boolean IsBusy
        {
            // The component counts as busy while any worker runs, even after m_IsBusy is cleared.
            get { return m_IsBusy || bgWorkerCopy.IsBusy || bgWorkerMove.IsBusy || bgWorkerRollback.IsBusy; }
            private set
            {
                // Clearing the flag also requests cancellation of the copy (the cancel flag, which
                // the next run clears) and of the copy and move workers. Break and Pause rely on
                // this. The rollback worker is not cancelled.
                m_IsBusy = value;
                if (!m_IsBusy)
                {
                    cancel = true;
                    bgWorkerCopy.CancelAsync();
                    bgWorkerMove.CancelAsync();
                }
            }
        }

        private bool m_IsBusy;

        /// <summary>
        /// Полное имя файла или каталога (директории).
        /// </summary>
        [Browsable(true)]
        [Description("Исходный путь.")]
        public String SourcePath
        {
            get
            {
                return m_SourcePath;
            }
            set
            {
                CheckBusy();
                m_SourcePath = value;
            }
        }

        private string m_SourcePath;

        /// <summary>
        /// Полное имя файла или каталога (директории) назначения.
        /// </summary>
        [Browsable(true)]
        [Description("Путь назначения.")]
        public String DestinationPath
        {
            get
            {
                return m_DestinationPath;
            }
            set
            {
                CheckBusy();
                m_DestinationPath = value;
            }
        }

        private string m_DestinationPath;

        /// <summary>
        /// Форма (элемент управления), которая содержит данный компонент.
        /// </summary>
        [Browsable(true)]
        [Description("Форма (элемент управления), которая содержит данный компонент.")]
        public MonoControl ControlOwner
        {
            get
            {
                return m_ControlOwner;
            }
            set
            {
                CheckBusy();
                m_ControlOwner = value;
            }
        }

        private MonoControl m_ControlOwner;

        /// <summary>
        /// Вести логгирование.
        /// </summary>
        [Browsable(true)]
        [Description("Вести логгирование.")]
        public bool LoggingOn
        {
            get
            {
                // Logging counts as off whenever no logger is set, whatever flag was stored.
                if (Logger == null) return false;
                return m_LoggingOn;
            }
            set
            {
                m_LoggingOn = value;
            }
        }

        private bool m_LoggingOn;

        /// <summary>
        /// Журнал.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public BaseLogger Logger
        {
            get { return m_Logger; }
            set
            {
                CheckBusy();
                m_Logger = value;
                // Removing the logger also turns logging off.
                if (m_Logger == null) LoggingOn = false;
            }
        }

        private BaseLogger m_Logger;

        #endregion

        #region Dispose and Initialize

        /// <summary>
        /// Осовобождает используемые компонентом ресурсы.
        /// </summary>
        /// <param name="disposing">Истина, если управляемые ресурсы должны быть удалены; иначе - ложь.</param>
        protected override void Dispose(bool disposing)
        {
            // Locking on this serialises disposal with any other code that locks the component.
            lock (this)
            {
                if (disposing)
                {
                    if (components != null)
                        components.Dispose();
                    if (bgWorkerCopy != null)
                        bgWorkerCopy.Dispose();
                    if (bgWorkerMove != null)
                        bgWorkerMove.Dispose();
                    if (bgWorkerRollback != null)
                        bgWorkerRollback.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Инициализирует настраиваемые компоненты.
        /// </summary>
        private void InitializeComponent()
        {
            components = new Container();
            bgWorkerCopy = new BackgroundWorker();
            bgWorkerMove = new BackgroundWorker();
            bgWorkerRollback = new BackgroundWorker();

            bgWorkerCopy.WorkerSupportsCancellation = true;
            bgWorkerCopy.DoWork += new DoWorkEventHandler(bgWorkerCopy_DoWork);
            bgWorkerCopy.RunWorkerCompleted += new RunWorkerCompletedEventHandler(bgWorkerCopy_RunWorkerCompleted);

            bgWorkerMove.WorkerSupportsCancellation = true;
            bgWorkerMove.DoWork += new DoWorkEventHandler(bgWorkerMove_DoWork);
            bgWorkerMove.RunWorkerCompleted += new RunWorkerCompletedEventHandler(bgWorkerMove_RunWorkerCompleted);

            bgWorkerRollback.WorkerSupportsCancellation = true;
            bgWorkerRollback.DoWork += new DoWorkEventHandler(bgWorkerRollback_DoWork);
            bgWorkerRollback.RunWorkerCompleted += new RunWorkerCompletedEventHandler(bgWorkerRollback_RunWorkerCompleted);
        }

        #endregion

        #region Events Methods

        /// <summary>
        /// Вызывает событие перед началом копирования.
        /// </summary>
        private void OnBeforeStarted()
        {
            try
            {
                // Send runs the handler synchronously on the GTK main thread, so a background
                // worker blocks until the UI has handled the event. With no subscriber, nothing
                // is called. A handler exception is logged or rethrown.
                GtkSynchronizationContext.MainThreadSynchronizationContext.Send(c => { if (BeforeStarted != null) BeforeStarted(ControlOwner, EventArgs.Empty); }, null);
            }
            catch (Exception ex)
            {
                String s = "Ошибка при обработке события 'BeforeStarted'.";
                s += Environment.NewLine + ex.GetExceptionStackTrace();
                Debug.WriteLine(s);
                // When logging is on, a handler exception is swallowed and the operation goes on.
                // When logging is off, it is rethrown to the caller.
                if (LoggingOn) WriteToLog(s);
                else throw ex;
            }
        }
        /// <summary>
        /// Вызывает событие начала выполнения операции.
        /// </summary>
        /// <param name="args">Параметры события.</param>
        private void OnStarted(CopierEventArgs args)
        {
            try
            {
                GtkSynchronizationContext.MainThreadSynchronizationContext.Send(c => { if (Started != null) Started(ControlOwner, args); }, null);
            }
            catch (Exception ex)
            {
                String s = "Ошибка при обработке события 'Started'.";
                s += Environment.NewLine + ex.GetExceptionStackTrace();
                Debug.WriteLine(s);
                if (LoggingOn) WriteToLog(s);
                else throw ex;
            }
        }

        /// <summary>
        /// Вызывает событие завершения операции.
        /// </summary>
        /// <param name="args">Информация о завершении.</param>
        private void OnFinished(CopierCompletedEventArgs args)
        {
            try
            {
                GtkSynchronizationContext.MainThreadSynchronizationContext.Send(c => { if (Finished != null) Finished(ControlOwner, args); }, null);
            }
            catch (Exception ex)
            {
                String s = "Ошибка при обработке события 'Finished'.";
                s += Environment.NewLine + ex.GetExceptionStackTrace();
                Debug.WriteLine(s);
                if (LoggingOn) WriteToLog(s);
                else throw ex;
            }
        }

        /// <summary>
        /// Вызывает событие перед началом операции над файлом.
        /// </summary>
        /// <param name="args">Информация события операции.</param>
        private void OnBeforeFileStarted(BeforeFileStartedEventArgs args)
        {
            try
            {
                GtkSynchronizationContext.MainThreadSynchronizationContext.Send(c => { if (BeforeFileStarted != null) BeforeFileStarted(ControlOwner, args); }, null);
            }
            catch (Exception ex)
            {
                String s = "Ошибка при обработке события 'BeforeFileStarted'.";
                s += Environment.NewLine + ex.GetExceptionStackTrace();
                Debug.WriteLine(s);
                if (LoggingOn) WriteToLog(s);
                else throw ex;
            }
        }

        /// <summary>
        /// Вызывает событие прогресса выполнения операции.
        /// </summary>
        /// <param name="args">Информация события операции.</param>
        private void OnProgress(CopierProgressEventArgs args)
        {
            try
            {
                GtkSynchronizationContext.MainThreadSynchronizationContext.Send(c => { if (Progress != null) Progress(ControlOwner, args); }, null);
            }
            catch (Exception ex)
            {
                String s = "Ошибка при обработке события 'Progress'.";
                s += Environment.NewLine + ex.GetExceptionStackTrace();
                Debug.WriteLine(s);
                if (LoggingOn) WriteToLog(s);
                else throw ex;
            }
        }
        #endregion

        #region Copy Methods

        /// <summary>
        /// Копирует файл или каталог (директорию) в пункт назначения.
        /// </summary>
        /// <returns>Истина, если операция успешна; иначе - ложь.</returns>
        public CopierResult Copy()
        {
            return Copy("*.*");
        }

        /// <summary>
        /// Копирует файл или каталог (директорию) в пункт назначения.
        /// </summary>
        /// <param name="fileMask">Маска выбора файлов, для случая, когда копируется каталог.</param>
        /// <returns>Истина, если операция успешна; иначе - ложь.</returns>
        public CopierResult Copy(String fileMask)
        {
            return Copy(fileMask, false);
        }

        /// <summary>
        /// Копирует файл или каталог (директорию) в пункт назначения.
        /// </summary>
        /// <param name="fileMask">Маска выбора файлов, для случая, когда копируется каталог.</param>
        /// <param name="rewrite">Перезаписывать, если файл уже существует.</param>
        /// <returns>Истина, если операция успешна; иначе - ложь.</returns>
        public CopierResult Copy(String fileMask, bool rewrite)
        {
            // A synchronous copy does not call CheckBusy. It relies on CheckInternalBusy inside
            // CopyInternal.
            isAsync = false;
            pause = false;
            error = false;
            // Only the destination created list is cleared here. The source lists are recreated
            // inside CopyInternal, because pause and error are false at that point.
            dstSnapshot.CreatedPaths.Clear();
            currentCopiedSize = 0;
            this.fileMask = fileMask;
            this.rewrite = rewrite;
            return CopyInternal();
        }

        /// <summary>
        /// Копирует файл или каталог (директорию) в пункт назначения.
        /// </summary>
        public void CopyAsync()
        {
            CopyAsync("*.*");
        }

        /// <summary>
        /// Копирует файл или каталог (директорию) в пункт назначения.
        /// </summary>
        /// <param name="fileMask">Маска выбора файлов, для случая, когда копируется каталог.</param>
        public void CopyAsync(String fileMask)
        {
            CopyAsync(fileMask, false);
        }

        /// <summary>
        /// Копирует файл или каталог (директорию) в пункт назначения.
        /// </summary>
        /// <param name="fileMask">Маска выбора файлов, для случая, когда копируется каталог.</param>
        /// <param name="rewrite">Перезаписывать, если файл уже существует.</param>
        public void CopyAsync(String fileMask, bool rewrite)
        {
            CheckBusy();
            pause = false;
            error = false;
            dstSnapshot.CreatedPaths.Clear();
            currentCopiedSize = 0;
            this.fileMask = fileMask;
            this.rewrite = rewrite;
            CopyAsyncInternal();
        }

        /// <summary>
        /// Выполняет операцию копирования в ассинхронном режиме.
        /// </summary>
        private void CopyAsyncInternal()
        {
            isAsync = true;
            cancel = false;
            bgWorkerCopy.RunWorkerAsync();
        }

        #region BackgroundWorker

        /// <summary>
        /// Действия фонового процесса, связанные с выполнением операции.
        /// </summary>
        /// <param name="sender">Отправитль события.</param>
        /// <param name="e">Параметры события.</param>
        private void bgWorkerCopy_DoWork(object sender, DoWorkEventArgs e)
        {
            e.Result = CopyInternal();
        }

        /// <summary>
        /// Завершение фонового процесса копирования.
        /// </summary>
        /// <param name="sender">Отправитль события.</param>
        /// <param name="e">Параметры события.</param>
        private void bgWorkerCopy_RunWorkerCompleted(Object sender, RunWorkerCompletedEventArgs e)
        {
            CopierCompletedEventArgs completedEvArgs = new CopierCompletedEventArgs();
            completedEvArgs.Operation = CopierOperation.Copy;
            completedEvArgs.Result = (CopierResult)e.Result;
            OnFinished(completedEvArgs);
        }
        #endregion

        /// <summary>
        /// Копирует файл или каталог (директорию) в пункт назначения.
        /// </summary>
        /// <returns>Истина, если операция успешна; иначе - ложь.</returns>
        /// <exception cref="System.IO.IOException">Исключение.</exception>
        private CopierResult CopyInternal()
        {
            CheckInternalBusy();
            m_IsBusy = true;
            // A cancellation left by an earlier run is cleared; an asynchronous run has it cleared
            // before its worker starts, so a Break made in between still counts.
            if (!isAsync) cancel = false;
            operation = CopierOperation.Copy;
            CopierResult res = new CopierResult();
            try
            {
                OnBeforeStarted();
                // Snapshots and path lists are rebuilt only on a fresh start. After a pause or an
                // error they are kept, so the resumed run continues with the remaining copingPaths
                // and the recorded created paths. CopyInternal itself never resets pause or error;
                // Copy and CopyAsync do that before calling it.
                if (!pause && !error)
                {
                    //
                    // снэпшот файловой системы перед началом операции
                    //

                    srcSnapshot = new FileSystemSnapshot(SourcePath);
                    dstSnapshot = new FileSystemSnapshot(DestinationPath);

                    //
                    // все файлы и пустые каталоги
                    //

                    HashSet<String> maskedFiles = (srcSnapshot.PathInfo.IsDirectory && !String.IsNullOrEmpty(fileMask) && fileMask != "*.*")
                        ? new HashSet<String>(srcSnapshot.PathInfo.DirectoryInfo.GetFiles(fileMask, SearchOption.AllDirectories).Select(f => f.FullName))
                        : null;
                    List<FileSystemPathInfo> files = srcSnapshot.ExistingPaths.Where(path => path.IsFile && (maskedFiles == null || maskedFiles.Contains(path.FullPath))).ToList();
                    // A directory is copied on its own only if it is empty. Non-empty directories
                    // come into being when their files are copied, because CopyFile creates the
                    // missing parent directories.
                    List<FileSystemPathInfo> dirs = srcSnapshot.ExistingPaths.Where(path => path.IsDirectory && (path.DirectoryInfo.GetFileSystemInfos("*.*").Count() == 0))
                            .ToList();
                    sourcePaths = new List<FileSystemPathInfo>();
                    sourcePaths.AddRange(files);
                    sourcePaths.AddRange(dirs);

                    // Paths already in srcSnapshot.CreatedPaths count as done and are excluded, so
                    // a resumed run copies only what is left. This works only if srcSnapshot is
                    // the one kept from the previous run.
                    copingPaths = sourcePaths.Except(srcSnapshot.CreatedPaths).ToList();
                }
                if (srcSnapshot.PathInfo.Exists)
                {
                    //
                    // Копируем каталог
                    //

                    if (srcSnapshot.PathInfo.IsDirectory)
                    {
                        if (dstSnapshot.PathInfo.Exists)
                        {
                            //
                            // каталог -> каталог
                            //

                            if (dstSnapshot.PathInfo.IsDirectory)
                                CopyDirToDir(srcSnapshot.PathInfo.DirectoryInfo, dstSnapshot.PathInfo.DirectoryInfo, fileMask, rewrite);
                            else
                                throw new Exception(String.Format("Невозможно скопировать каталог \"{0}\" в файл \"{1}\".", SourcePath, DestinationPath));
                        }
                        else
                        {
                            //
                            // каталог -> несуществующий каталог
                            //

                            CopyDirToDir(srcSnapshot.PathInfo.DirectoryInfo, dstSnapshot.PathInfo.DirectoryInfo, fileMask, rewrite);
                        }
                    } //
                    // Копируем файл
                    //
                    else if (srcSnapshot.PathInfo.IsFile)
                    {
                        if (dstSnapshot.PathInfo.Exists)
                        {

                            //
                            // файл -> каталог
                            // 

                            if (dstSnapshot.PathInfo.IsDirectory)
                                CopyFileToDir(srcSnapshot.PathInfo.FileInfo, dstSnapshot.PathInfo.DirectoryInfo, rewrite);
                            //
                            // файл -> файл
                            // 
                            else if (dstSnapshot.PathInfo.IsFile)
                                CopyFileToFile(srcSnapshot.PathInfo.FileInfo, dstSnapshot.PathInfo.FileInfo, rewrite);
                        }
                        else
                        {
                            //
                            // файл -> несуществующий файл
                            //

                            CopyFileToFile(srcSnapshot.PathInfo.FileInfo, dstSnapshot.PathInfo.FileInfo, rewrite);
                        }
                    }

                    // The copy loops stop on the cancel flag, which is raised by IsBusy = false
                    // from Break or Pause. The pause flag tells the two cases apart.
                    if (cancel)
                    {
                        if (pause) res.Code = CopierResultCode.Pause;
                        else res.Code = CopierResultCode.Cancelled;
                    }
                    else
                    {
                        // A run that finishes without an exception clears the error flag, so a
                        // later Retry or Skip call throws or does nothing.
                        error = false;
                        res.Code = CopierResultCode.OK;
                    }
                }
                else
                {
                    throw new Exception(String.Format("Исходный путь не существует: \"{0}\".", SourcePath));
                }
            }
            catch (Exception ex)
            {
                // The error flag is what allows Retry and Skip afterwards. ErrorPaths holds every
                // path that has failed in this snapshot, so the most recent failure is its last
                // entry.
                error = true;
                res.ErrorPaths.AddRange(srcSnapshot.ErrorPaths);
                res.Code = CopierResultCode.Error;
                res.Error = ex;
                WriteToLog("Ошибка при копировании." + Environment.NewLine + ex.GetExceptionStackTrace());
            }
            // Setting IsBusy to false also calls CancelAsync on the copy and move workers. When
            // the component runs inside bgWorkerCopy, that marks its own cancellation before
            // RunWorkerCompleted fires.
            IsBusy = false;
            // In async mode Finished is raised from bgWorkerCopy_RunWorkerCompleted instead, so it
            // is not raised twice.
            if (!isAsync)
            {
                CopierCompletedEventArgs completedEvArgs = new CopierCompletedEventArgs();
                completedEvArgs.Operation = CopierOperation.Copy;
                completedEvArgs.Result = res;
                OnFinished(completedEvArgs);
            }
            // Rollback becomes available after any copy attempt, including a failed or cancelled
            // one. It removes whatever dstSnapshot.CreatedPaths recorded up to that point.
            canRollback = true;
            skip = false;
            Result = res;
            return res;
        }

        /// <summary>
        /// Копирует каталог (директорию) в пункт назначения.
        /// </summary>
        /// <param name="sourceDir">Исходный каталог.</param>
        /// <param name="destDir">Каталог назначения.</param>
        /// <param name="fileMask">Маска выбора файлов.</param>
        /// <param name="rewrite">Перезаписывать, если файл уже существует.</param>
        private void CopyDirToDir(DirectoryInfo sourceDir, DirectoryInfo destDir, String fileMask, Boolean rewrite)
        {
            try
            {
                // On Skip, the head of the list is the path that failed last time, because the
                // exception left it unremoved. Dropping it here resumes from the next path instead
                // of failing on the same one again.
                if (skip && copingPaths.Count > 0)
                    copingPaths.RemoveAt(0);
                int allPathsCount = sourcePaths.Count;
                long allFilesSize = sourcePaths.Where(path => path.IsFile).Sum(file => file.Size);
                CopierEventArgs startedEvArgs = new CopierEventArgs(CopierOperation.Copy, allPathsCount, allFilesSize);

                OnStarted(startedEvArgs);

                int copingPathsCount = copingPaths.Count;
                // The bound is taken once before the loop, and every pass consumes copingPaths[0]
                // and removes it at the end. Entries still in the list after a break or an
                // exception are exactly the paths not yet done, which is what Continue, Retry and
                // Skip resume from.
                for (int i = 0; i < copingPathsCount; i++)
                {
                    // источников путь
                    FileSystemPathInfo srcPath = copingPaths[0];

                    // относительный путь
                    String relativePath = srcPath.FullPath.Replace(sourceDir.FullName, "").Trim(new Char[] { '\\', System.IO.Path.DirectorySeparatorChar });

                    // путь назначения
                    FileSystemPathInfo destPath = new FileSystemPathInfo(Path.Combine(destDir.FullName, relativePath));

                    //
                    // Копируем файл
                    //
                    if (srcPath.IsFile)
                    {
                        CopyFile(srcPath.FileInfo, destPath.FileInfo, rewrite, allPathsCount, allFilesSize);

                        if (cancel)
                        {
                            break;
                        }
                    } //
                    // Копируем пустой каталог
                    //
                    else if (srcPath.IsDirectory)
                    {
                        if (!destPath.Exists)
                        {
                            // Each path level is rebuilt from the root and created one at a time,
                            // so every directory this run creates gets recorded for rollback. A
                            // single Create call would leave the intermediate levels unrecorded.
                            string[] pathParts = destPath.FullPath.Split(new char[] { Path.DirectorySeparatorChar }, StringSplitOptions.RemoveEmptyEntries);
                            string xx = "";
                            foreach (string s in pathParts)
                            {
                                // Prefixing the separator before combining keeps the result
                                // rooted. Example: the parts "home", "u" build "/home", then
                                // "/home/u".
                                xx = Path.Combine(xx + Path.DirectorySeparatorChar, s);
                                FileSystemPathInfo dirToCreate = new FileSystemPathInfo(xx);
                                if (!dirToCreate.Exists)
                                {
                                    try
                                    {
                                        WriteToLog(String.Format("Создание каталога \"{0}\".", dirToCreate.DirectoryInfo.FullName));
                                        dirToCreate.DirectoryInfo.Create();
                                        dirToCreate.Refresh();
                                        // The source path is marked done only once a directory is
                                        // actually created. If the destination already existed,
                                        // the entry is just removed from copingPaths.
                                        if (!srcSnapshot.CreatedPaths.Contains(srcPath)) srcSnapshot.CreatedPaths.Add(srcPath);
                                        if (!dstSnapshot.CreatedPaths.Contains(dirToCreate)) dstSnapshot.CreatedPaths.Add(dirToCreate);
                                    }
                                    catch (Exception ex)
                                    {
                                        // The failed path is recorded before rethrowing. Skip
                                        // reads the last ErrorPaths entry to log which path it
                                        // skips.
                                        if (!srcSnapshot.ErrorPaths.Contains(srcPath)) srcSnapshot.ErrorPaths.Add(srcPath);
                                        throw ex;
                                    }

                                }
                            }
                        }
                    }
                    copingPaths.RemoveAt(0);
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// Копирует файл в каталог (директорию) в пункт назначения.
        /// </summary>
        /// <param name="sourceFile">Исходный файл.</param>
        /// <param name="destDir">Каталог назначения.</param>
        /// <param name="rewrite">Перезаписывать, если файл уже существует.</param>
        private void CopyFileToDir(FileInfo sourceFile, DirectoryInfo destDir, Boolean rewrite)
        {
            try
            {
                CopierEventArgs startedEvArgs = new CopierEventArgs(CopierOperation.Copy, 1, sourceFile.Length);

                OnStarted(startedEvArgs);

                String fileName = Path.GetFileName(sourceFile.FullName);
                FileInfo destFileInfo = new FileInfo(Path.Combine(destDir.FullName, fileName));
                CopyFile(sourceFile, destFileInfo, rewrite, 1, sourceFile.Length);
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// Копирует файл в пункт назначения.
        /// </summary>
        /// <param name="sourceFile">Исходный файл.</param>
        /// <param name="destFile">Файл назначения.</param>
        /// <param name="rewrite">Перезаписывать, если файл уже существует.</param>
        private void CopyFileToFile(FileInfo sourceFile, FileInfo destFile, Boolean rewrite)
        {
            try
            {
                CopierEventArgs startedEvArgs = new CopierEventArgs(CopierOperation.Copy, 1, sourceFile.Length);

                OnStarted(startedEvArgs);

                CopyFile(sourceFile, destFile, rewrite, 1, sourceFile.Length);
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// Копирует файл блоками с уведомлением о прогрессе.
        /// </summary>
        /// <param name="sourceFile">Исходный файл.</param>
        /// <param name="destFile">Файл назначения.</param>
        /// <param name="rewrite">Перезаписывать, если файл уже существует.</param>
        /// <param name="allPathsCount">Общее количество путей операции.</param>
        /// <param name="allFilesSize">Общий размер файлов операции.</param>
        private void CopyFile(FileInfo sourceFile, FileInfo destFile, Boolean rewrite, Int32 allPathsCount, Int64 allFilesSize)
        {
            pause = false;

            FileSystemPathInfo sourcePathInfo = new FileSystemPathInfo(sourceFile);
            FileSystemPathInfo destPathInfo = new FileSystemPathInfo(destFile);

            try
            {
                BeforeFileStartedEventArgs beforeFileStartEvArgs = new BeforeFileStartedEventArgs(sourcePathInfo.FullPath, destPathInfo.FullPath, sourcePathInfo.Size);
                OnBeforeFileStarted(beforeFileStartEvArgs);

                // Without rewrite, an existing destination is an error, and the path goes to
                // ErrorPaths through the catch below.
                if (destFile.Exists && !rewrite)
                    throw new Exception(String.Format("Файл уже существует: \"{0}\".", destFile.FullName));

                // When source and destination are the same path, ignoring case, the copy goes to a
                // file in the same directory whose name is "Копия " placed before the destination
                // file name, so the source is never opened for both reading and writing.
                if (sourceFile.FullName.Equals(destFile.FullName, StringComparison.CurrentCultureIgnoreCase))
                {
                    destFile = new FileInfo(Path.Combine(destFile.DirectoryName, "Копия " + destFile.Name));
                    destPathInfo = new FileSystemPathInfo(destFile);
                }

                //
                // создаем каталог назначения
                //

                WriteToLog(String.Format("Копирование файла \"{0}\" в \"{1}\".", sourceFile.FullName, destFile.FullName));

                FileSystemPathInfo destDir = new FileSystemPathInfo(destFile.Directory);
                if (!destDir.Exists)
                {
                    string[] pathParts = destDir.FullPath.Split(new char[] { Path.DirectorySeparatorChar }, StringSplitOptions.RemoveEmptyEntries);
                    string xx = "";
                    foreach (string s in pathParts)
                    {
                        xx = Path.Combine(xx + Path.DirectorySeparatorChar, s);
                        FileSystemPathInfo dirToCreate = new FileSystemPathInfo(xx);
                        if (!dirToCreate.Exists)
                        {
                            dirToCreate.DirectoryInfo.Create();
                            dirToCreate.Refresh();
                            FileSystemPathInfo srcDir = new FileSystemPathInfo(sourceFile.Directory);
                            if (!srcSnapshot.CreatedPaths.Contains(srcDir)) srcSnapshot.CreatedPaths.Add(srcDir);
                            if (!dstSnapshot.CreatedPaths.Contains(dirToCreate)) dstSnapshot.CreatedPaths.Add(dirToCreate);
                        }
                    }
                }

                //
                // копируем файл
                //

                using (FileStream fileStreamSource = sourceFile.OpenRead())
                {
                    using (FileStream fileStreamDest = destFile.Create())
                    {
                        // Block size is about 1/100 of the file, so a file gets roughly 100 reads
                        // and 100 progress events. Example: a 1,000,000-byte file gives a block of
                        // 10,010 bytes. A file under 100 bytes casts to 0, so the Max with 1 keeps
                        // Read from being asked for zero bytes, which would end the loop before
                        // anything is copied.
                        Int32 blockSize = Math.Max((Int32)(sourcePathInfo.Size / 99.9), 1);
                        Int64 currentFileSize = 0;
                        // This is the file's index among all existing source paths, which include
                        // directories. It is -1 if the name is not found there.
                        Int32 sourceFileIndex = this.srcSnapshot.ExistingPaths.Select(path => path.FullPath).ToList().IndexOf(sourceFile.FullName);
                        do
                        {
                            // A new buffer is allocated for each block, and at most blockSize
                            // bytes are written from it. The final block can be shorter.
                            Byte[] block = new Byte[blockSize];
                            Int32 lengthRead = fileStreamSource.Read(block, 0, blockSize);
                            if (lengthRead == 0)
                            {
                                break;
                            }

                            currentFileSize += lengthRead;
                            // currentCopiedSize is kept across files and across resumed runs. It
                            // is reset only by Copy and CopyAsync.
                            currentCopiedSize += lengthRead;

                            fileStreamDest.Write(block, 0, lengthRead);

                            CopierFileProgressEventArgs fileEvArgs = new CopierFileProgressEventArgs(sourceFile.FullName, destFile.FullName, sourceFile.Length, blockSize, currentFileSize);
                            CopierProgressEventArgs progressEvArgs = new CopierProgressEventArgs(fileEvArgs);
                            progressEvArgs.Operation = CopierOperation.Copy;
                            progressEvArgs.AllFilesCount = allPathsCount;
                            progressEvArgs.CurrentCopiedSize = currentCopiedSize;
                            progressEvArgs.FullSize = allFilesSize;
                            progressEvArgs.FileIndex = sourceFileIndex;

                            OnProgress(progressEvArgs);
                        } while (!cancel);
                    }
                }

                // The file is recorded as created even if it overwrote an existing file, so
                // rollback deletes it as well.
                destPathInfo.Refresh();
                if (!dstSnapshot.CreatedPaths.Contains(destPathInfo)) dstSnapshot.CreatedPaths.Add(destPathInfo);
                if (!srcSnapshot.CreatedPaths.Contains(sourcePathInfo)) srcSnapshot.CreatedPaths.Add(sourcePathInfo);

                if (cancel)
                {
                    // A cancelled file's bytes are subtracted from the running total and the
                    // partial file is removed from disk and from both created lists. A resumed run
                    // then copies that file again from the start. The size is read before Delete
                    // because deletion makes it unavailable.
                    currentCopiedSize -= destPathInfo.Size;
                    if (destPathInfo.Exists) destPathInfo.Delete();
                    if (dstSnapshot.CreatedPaths.Contains(destPathInfo)) dstSnapshot.CreatedPaths.Remove(destPathInfo);
                    if (srcSnapshot.CreatedPaths.Contains(sourcePathInfo)) srcSnapshot.CreatedPaths.Remove(sourcePathInfo);
                }
            }
            catch (Exception ex)
            {
                if (!srcSnapshot.ErrorPaths.Contains(sourcePathInfo)) srcSnapshot.ErrorPaths.Add(sourcePathInfo);
                throw ex;
            }
        }
        #endregion

        #region Move Methods

        /// <summary>
        /// Перемещает файл или каталог (директорию) в пункт назначения.
        /// </summary>
        /// <returns>Истина, если операция успешна; иначе - ложь.</returns>
        public CopierResult Move()
        {
            return Move("*.*", false);
        }

        /// <summary>
        /// Перемещает файл или каталог (директорию) в пункт назначения.
        /// </summary>
        /// <param name="mask">Маска выбора файлов, для случая, когда перемещается каталог.</param>
        /// <param name="rewrite">Перезаписывать, если файл уже существует.</param>
        /// <returns>Истина, если операция успешна; иначе - ложь.</returns>
        public CopierResult Move(String mask, Boolean rewrite)
        {
            CheckInternalBusy();
            operation = CopierOperation.Move;
            CopierResult res = new CopierResult();



            return res;

        }

        /// <summary>
        /// Перемещает файл или каталог (директорию) в пункт назначения.
        /// </summary>
        public void MoveAsync()
        {
            MoveAsync("*.*", false);
        }

        /// <summary>
        /// Перемещает файл или каталог (директорию) в пункт назначения.
        /// </summary>
        /// <param name="mask">Маска выбора файлов, для случая, когда перемещается каталог.</param>
        /// <param name="rewrite">Перезаписывать, если файл уже существует.</param>
        public void MoveAsync(String mask, Boolean rewrite)
        {
            // This starts the move worker without CheckBusy and without setting operation or
            // isAsync.
            bgWorkerMove.RunWorkerAsync();
        }

        #region Move Methods

        /// <summary>
        /// Выполняет операцию перемещения.
        /// </summary>
        private void MoveInternal()
        {
        }

        /// <summary>
        /// Выполняет операцию перемещения в ассинхронном режиме.
        /// </summary>
        private void MoveAsyncInternal()
        {
        }
        #endregion

        #region BackgroundWorker

        /// <summary>
        /// Действия фонового процесса, связанные с выполнением операции.
        /// </summary>
        /// <param name="sender">Отправитль события.</param>
        /// <param name="e">Параметры события.</param>
        private void bgWorkerMove_DoWork(object sender, DoWorkEventArgs e)
        {
        }

        /// <summary>
        /// Завершение фонового процесса перемещения.
        /// </summary>
        /// <param name="sender">Отправитль события.</param>
        /// <param name="e">Параметры события.</param>
        private void bgWorkerMove_RunWorkerCompleted(Object sender, RunWorkerCompletedEventArgs e)
        {
        }
        #endregion
            
        #endregion

        #region Rollback Methods

        /// <summary>
        /// Откатывает последнюю операцию.
        /// </summary>
        /// <returns>Истина, если операция успешна; иначе - ложь.</returns>
        public CopierResult Rollback()
        {

            // Rollback returns null when there is nothing to roll back, meaning no copy has run
            // since the last rollback.
            if (canRollback)
            {
                CheckBusy();
                isAsync = false;
                return RollbackInternal();
            }
            else return null;
        }

        /// <summary>
        /// Откатывает последнюю операцию.
        /// </summary>
        public void RollbackAsync()
        {
            if (canRollback)
            {
                CheckBusy();
                isAsync = true;
                bgWorkerRollback.RunWorkerAsync();
            }
        }

        #region BackgroundWorker

        /// <summary>
        /// Действия фонового процесса, связанные с выполнением операции.
        /// </summary>
        /// <param name="sender">Отправитль события.</param>
        /// <param name="e">Параметры события.</param>
        private void bgWorkerRollback_DoWork(object sender, DoWorkEventArgs e)
        {
            e.Result = RollbackInternal();
        }

        /// <summary>
        /// Завершение фонового процесса отката.
        /// </summary>
        /// <param name="sender">Отправитль события.</param>
        /// <param name="e">Параметры события.</param>
        private void bgWorkerRollback_RunWorkerCompleted(Object sender, RunWorkerCompletedEventArgs e)
        {
            CopierCompletedEventArgs completedEvArgs = new CopierCompletedEventArgs();
            completedEvArgs.Operation = CopierOperation.Rollback;
            completedEvArgs.Result = (CopierResult)e.Result;
            OnFinished(completedEvArgs);
        }
        #endregion

        /// <summary>
        /// Откатывает последнюю операцию.
        /// </summary>
        /// <returns>Истина, если операция успешна; иначе - ложь.</returns>
        private CopierResult RollbackInternal()
        {

            WriteToLog(String.Format("Откат операции '{0}'.", operation));

            // Rollback can run only once per operation. It is cleared before work starts, so a
            // failed rollback cannot be repeated.
            canRollback = false;
            error = false;
            srcSnapshot.ErrorPaths.Clear();
            dstSnapshot.ErrorPaths.Clear();

            CheckInternalBusy();
            CopierResult res = null;

            if (operation == CopierOperation.Copy)
                res = RollbackAfterCopy();
            else if (operation == CopierOperation.Move)
                res = RollbackAfterMove();
            Result = res;
            return res;
        }

        /// <summary>
        /// Выполняет откат после операции копирования.
        /// </summary>
        /// <returns>Истина, если операция успешна; иначе - ложь.</returns>
        private CopierResult RollbackAfterCopy()
        {
            // From here on, operation is Rollback, so Continue, Retry and Skip do nothing until a
            // new copy starts.
            operation = CopierOperation.Rollback;
            CopierResult res = new CopierResult();
            try
            {
                // An invalid snapshot only records an error here. Deletion still goes ahead, and
                // the result code is then overwritten below.
                if (!dstSnapshot.IsValid)
                    res.Error = new Exception("Откат невозможен. Информация о начальном состоянии не достоверна.");

                //
                //  откатываем файлы
                //

                List<FileSystemPathInfo> files = dstSnapshot.CreatedPaths.Where(path => path.IsFile).ToList();
                Int64 allFilesSize = files.Sum(file => file.Size);

                CopierEventArgs startedEvArgs = new CopierEventArgs(CopierOperation.Rollback, dstSnapshot.CreatedPaths.Count, allFilesSize);
                OnStarted(startedEvArgs);

                Int64 currentFilesSize = 0;
                foreach (FileSystemPathInfo file in files)
                {
                    BeforeFileStartedEventArgs beforeFileStartEvArgs = new BeforeFileStartedEventArgs(file.FullPath, "", file.Size);
                    OnBeforeFileStarted(beforeFileStartEvArgs);

                    if (file.Exists)
                    {
                        try
                        {
                            WriteToLog(String.Format("Удаление файла \"{0}\".", file));
                            file.Delete();
                            // Each deleted path is removed from CreatedPaths. The counts and
                            // indexes in the progress events therefore shrink as the rollback
                            // advances.
                            if (dstSnapshot.CreatedPaths.Contains(file)) dstSnapshot.CreatedPaths.Remove(file);
                        }
                        catch (Exception ex)
                        {
                            // A single failure does not stop the rollback. The rest are still
                            // attempted, and all failures are reported together in ErrorPaths.
                            error = true;
                            if (!dstSnapshot.ErrorPaths.Contains(file)) dstSnapshot.ErrorPaths.Add(file);
                            WriteToLog("Ошибка при удалении файла. " + Environment.NewLine + ex.GetExceptionMessage());
                        }
                        currentFilesSize += file.Size;
                        
                        // Each file is reported as one whole block. The (Int32) cast of the file
                        // size overflows for files over 2 GB.
                        CopierFileProgressEventArgs fileEvArgs = new CopierFileProgressEventArgs("", file.FullPath, file.Size, (Int32)file.Size, file.Size);
                        CopierProgressEventArgs progressEvArgs = new CopierProgressEventArgs(fileEvArgs);
                        progressEvArgs.Operation = CopierOperation.Rollback;
                        progressEvArgs.AllFilesCount = dstSnapshot.CreatedPaths.Count;
                        progressEvArgs.CurrentCopiedSize = currentFilesSize;
                        progressEvArgs.FullSize = allFilesSize;
                        progressEvArgs.FileIndex = dstSnapshot.CreatedPaths.Select(p => p.FullPath).ToList().IndexOf(file.FullPath);
                        
                        OnProgress(progressEvArgs);
                    }
                }

                // обрабатываем каталоги
                List<FileSystemPathInfo> dirs = dstSnapshot.CreatedPaths.Where(path => path.IsDirectory).ToList();
                // Directories are deleted in the order they were recorded, which is parent before
                // child. Whether deleting a parent that still holds a child succeeds depends on
                // FileSystemPathInfo.Delete.
                foreach (FileSystemPathInfo dir in dirs)
                {
                    BeforeFileStartedEventArgs beforeFileStartEvArgs = new BeforeFileStartedEventArgs(dir.FullPath, "", 0);
                    OnBeforeFileStarted(beforeFileStartEvArgs);

                    if (dir.Exists)
                    {
                        try
                        {
                            WriteToLog(String.Format("Удаление каталога \"{0}\".", dir));
                            dir.Delete();
                            if (dstSnapshot.CreatedPaths.Contains(dir)) dstSnapshot.CreatedPaths.Remove(dir);
                        }
                        catch (Exception ex)
                        {
                            error = true;
                            if (!dstSnapshot.ErrorPaths.Contains(dir)) dstSnapshot.ErrorPaths.Add(dir);
                            WriteToLog("Ошибка при удалении каталога. " + Environment.NewLine + ex.GetExceptionMessage());
                        }
                        
                        CopierFileProgressEventArgs fileEvArgs = new CopierFileProgressEventArgs("", dir.FullPath, 0, 0, 0);
                        CopierProgressEventArgs progressEvArgs = new CopierProgressEventArgs(fileEvArgs);
                        progressEvArgs.Operation = CopierOperation.Rollback;
                        progressEvArgs.AllFilesCount = dstSnapshot.CreatedPaths.Count;
                        progressEvArgs.CurrentCopiedSize = 0;
                        progressEvArgs.FullSize = 0;
                        progressEvArgs.FileIndex = dstSnapshot.CreatedPaths.Select(p => p.FullPath).ToList().IndexOf(dir.FullPath);
                        
                        OnProgress(progressEvArgs);
                    }
                }
                if (error)
                {
                    res.Code = CopierResultCode.Error;
                    res.Error = new Exception("Ошибка при откате.");
                    res.ErrorPaths.AddRange(dstSnapshot.ErrorPaths);
                }
                else
                {
                    res.Code = CopierResultCode.OK;
                }
            }
            catch (Exception ex)
            {
                res.Code = CopierResultCode.Error;
                res.Error = ex;
                WriteToLog("Ошибка при откате." + Environment.NewLine + ex.GetExceptionStackTrace());
            }
            IsBusy = false;
            if (!isAsync)
            {
                CopierCompletedEventArgs completedEvArgs = new CopierCompletedEventArgs();
                completedEvArgs.Operation = CopierOperation.Rollback;
                completedEvArgs.Result = res;
                OnFinished(completedEvArgs);
            }
            return res;
        }

        /// <summary>
        /// Выполняет откат после операции перемещения.
        /// </summary>
        /// <returns>Истина, если операция успешна; иначе - ложь.</returns>
        private CopierResult RollbackAfterMove()
        {
            operation = CopierOperation.Rollback;
            CopierResult res = new CopierResult();
            try
            {
                res.Code = CopierResultCode.OK;
            }
            catch (Exception ex)
            {
                res.Code = CopierResultCode.Error;
                res.Error = ex;
            }
            return res;
        }
        #endregion

        #region Actions Methods

        /// <summary>
        /// Прерывает операцию.
        /// </summary>
        public void Break()
        {
            if (IsBusy || pause)
            {
                WriteToLog(String.Format("Отмена операции '{0}'.", operation));
                // Only a paused operation gets a Finished event here, because no worker is running
                // to report one. A running worker reports its own completion as Cancelled after
                // CancelAsync.
                if (pause)
                {
                    pause = false;
                    CopierCompletedEventArgs completedEvArgs = new CopierCompletedEventArgs();
                    completedEvArgs.Result.Code = CopierResultCode.Cancelled;
                    OnFinished(completedEvArgs);
                }
                error = false;
                IsBusy = false;
            }
        }

        /// <summary>
        /// Приостанавливает операцию.
        /// </summary>
        public void Pause()
        {
            if (!pause)
            {
                WriteToLog(String.Format("Приостановка операции '{0}'.", operation));
                // Pausing works through the cancellation of the worker. The copy stops and keeps
                // copingPaths, so Continue can resume from there.
                pause = true;
                IsBusy = false;
            }
        }

        /// <summary>
        /// Продолжает приостановленную операцию.
        /// </summary>
        public void Continue()
        {
            CheckBusy();
            if (pause)
            {
                WriteToLog(String.Format("Продолжение операции '{0}'.", operation));

                switch (operation)
                {
                    case CopierOperation.Copy:
                        // Resuming reuses the mode of the original call, async or synchronous. The
                        // fields fileMask and rewrite keep their earlier values.
                        if (isAsync) CopyAsyncInternal();
                        else CopyInternal();
                        break;
                    case CopierOperation.Move:
                        if (isAsync) MoveAsyncInternal();
                        else MoveInternal();
                        break;
                    case CopierOperation.Rollback:
                        break;
                }
            }
            else throw new Exception("Метод 'Continue' может вызываться только после вызова метода 'Pause'.");
        }

        /// <summary>
        /// Повторяет операцию после ошибки.
        /// </summary>
        public void Retry()
        {
            CheckBusy();
            if (error)
            {
                WriteToLog(String.Format("Повтор операции '{0}'.", operation));

                switch (operation)
                {
                    case CopierOperation.Copy:
                        if (isAsync) CopyAsyncInternal();
                        else CopyInternal();
                        break;
                    case CopierOperation.Move:
                        if (isAsync) MoveAsyncInternal();
                        else MoveInternal();
                        break;
                    case CopierOperation.Rollback:
                        break;
                }
            }
            else throw new Exception("Метод 'Retry' может вызываться только после возникновения ошибки.");
        }

        /// <summary>
        /// Пропускает выполнение операции над файлом и продолжает выполнять текущую операцию.
        /// </summary>
        public void Skip()
        {
            CheckBusy();
            if (error)
            {
                // If ErrorPaths is empty, no path is named.
                WriteToLog(String.Format("Пропустить файл \"{0}\" и продолжить операцию '{1}'.", 
                    srcSnapshot.ErrorPaths.Count > 0 ? srcSnapshot.ErrorPaths[srcSnapshot.ErrorPaths.Count - 1].FullPath : "", 
                    operation));
                skip = true;
                switch (operation)
                {
                    case CopierOperation.Copy:
                        if (isAsync) CopyAsyncInternal();
                        else CopyInternal();
                        break;
                    case CopierOperation.Move:
                        if (isAsync) MoveAsyncInternal();
                        else MoveInternal();
                        break;
                    case CopierOperation.Rollback:
                        break;
                }
            }
        }
        #endregion

        #region Helpers

        /// <summary>
        /// Проверяет не занят ли процесс.
        /// </summary>
        private void CheckBusy()
        {
            // This counts both the internal flag and any running worker, so a public call made
            // during an async run is rejected.
            if (IsBusy) throw new Exception("Процесс занят. Идет выполнение операции.");
        }

        /// <summary>
        /// Проверяет не занят ли процесс.
        /// </summary>
        private void CheckInternalBusy()
        {
            // Only the internal flag is checked. CopyInternal runs inside bgWorkerCopy, whose own
            // IsBusy is true, so CheckBusy would reject it.
            if (m_IsBusy) throw new Exception("Процесс занят. Идет выполнение операции.");
        }

        /// <summary>
        /// Записать в журнал.
        /// </summary>
        /// <param name="message">Информация сообщения.</param>
        private void WriteToLog(String message)
        {
            try
            {
                if (LoggingOn)
                    Logger.WriteEntry(message);
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
        #endregion
    }
}
