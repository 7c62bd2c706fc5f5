/*
 * Wraps the update process in a designer component that applications configure through properties,
 * load from or save to a config file, and start in one of several modes. Nearly every property
 * reads and writes a single UpdateParams instance. GetUpdateParams hands a copy of it, plus the
 * log settings, to a progress form that performs the actual update. The form raises begin, end,
 * download and reloader events, and this class re-raises them on the main GTK thread with
 * ControlOwner as sender. In BySchedule mode a ScheduleManager fires tasks that start an update;
 * the scheduler is paused while an update runs and restarted when it ends.
 */
using System;
using System.ComponentModel;
using System.Collections;
using System.IO;
using System.Diagnostics;
using System.Data.Common;
using System.ServiceModel;
using Allabex.ApplicationUpdate.Mono.DbUpdate;
using Allabex.ApplicationUpdate.Mono.Forms;
using Allabex.ApplicationUpdate.Mono.Configuration;
using Allabex.ApplicationUpdate.Mono.Scheduler;
using Allabex.WCF.Common;
using Allabex.WCF.Common.Configuration;
using Allabex.ApplicationUpdate.Mono;
using Allabex.ApplicationUpdate.Mono.Logger;
using System.Collections.Generic;
using System.Drawing;
using Allabex.Core.MonoControls;
using static Allabex.Core.MonoControls.Threading.GtkSynchronizationContext;
using System.Threading;

namespace Allabex.ApplicationUpdate.Mono.Components.AppUpdate
{
	/// <summary>
	/// Представляет механизм обновления приложения.
	/// </summary>
	[ToolboxBitmap(typeof(AppUpdate), "FormsControlsComponents.Components.AppUpdate.AppUpdate.bmp")]
	public class AppUpdate : Component
	{
        //===================================================================
        #region События
        
        /// <summary>
		/// Событие о начале обновления.
		/// </summary>
		[Description("Событие о начале обновления.")]
		public event EventHandler<UpdateEventArgs>				 UpdateBegin;

		/// <summary>
		/// Событие об окончании обновления.
		/// </summary>
		[Description("Событие об окончании обновления.")]
		public event EventHandler<UpdateCompletedEventArgs>		 UpdateEnd;

		/// <summary>
		/// Событие уведомления перед началом загрузки обновления.
		/// </summary>
		[Description("Событие уведомления перед началом загрузки обновления.")]
        public event EventHandler<DownloadNotificationEventArgs> DownloadNotification;
        
        /// <summary>
		/// Событие запуска модуля обновления.
		/// </summary>
		[Description("Событие запуска модуля обновления.")]
		public event EventHandler								 RunReloader;
        #endregion
        #region Вызов событий
        
        /// <summary>
        /// Logs the start of a cycle, then raises UpdateBegin. Send runs the handler on the main
        /// GTK thread and waits for it. Any exception that surfaces here is logged through
        /// HandleEventError and not rethrown, so a faulty subscriber cannot stop the update.
        /// </summary>
        private void OnUpdateBegin(UpdateEventArgs args)
		{
            try
            {
                // Logging happens before the event is raised, so the entry exists even if the
                // handler throws.
                WriteToLog("Начало цикла обновления.");
                
                MainThreadSynchronizationContext.Send
                ((c) =>
                {
                    // The null check runs inside the callback, so it sees subscribers as they are
                    // at the moment the main thread executes it.
                    if (UpdateBegin == null)
                    { return; }
                    
                    UpdateBegin(ControlOwner, args);
                }, null);
            }
            catch (Exception err)
			{
                HandleEventError("UpdateBegin", err);
            }
        }
        
        /// <summary>
        /// Builds a log message from the result code, then raises UpdateEnd on the main thread.
        /// Errors in subscribers are only logged, as in OnUpdateBegin.
        /// </summary>
        private void OnUpdateEnd(UpdateCompletedEventArgs args)
        {
			try
			{
                // Any code not handled by a case below leaves this empty, so an empty entry is
                // written to the log.
                string updateEndStr = "";

                switch (args.Result.Code)
                {
                    case UpdateResultCode.OK:
                        updateEndStr = "Обновление успешно завершено.";
                        break;

                    case UpdateResultCode.NoNewerOrChangedFiles:
                        updateEndStr = "Обновление завершено, т.к. не найдены новые или измененные файлы.";
                        break;

                    case UpdateResultCode.UpdateOff:
                        updateEndStr = "Обновление отключено.";
                        break;

                    case UpdateResultCode.UpdatesNotFound:
                        updateEndStr = "Обновление завершено, т.к. нет новых версий.";
                        break;

                    case UpdateResultCode.Cancelled:
                        updateEndStr = "Обновление отменено.";
                        break;

                    // For a lost connection only the exception message is appended. Error and
                    // Unknown append the whole Error object as text.
                    case UpdateResultCode.NoConnection:
                        updateEndStr = "Обновление завершено из-за отсутствия подключения к серверу обновлений." +
                                       Environment.NewLine +
                                       args.Result.Error.GetExceptionMessage();
                        break;

                    case UpdateResultCode.Error:
                        updateEndStr = "Обновление завершено с ошибкой." +
                                       Environment.NewLine +
                                       args.Result.Error;
                        break;

                    case UpdateResultCode.Unknown:
                        updateEndStr = "Обновление завершено по неизвестной причине." +
                                       Environment.NewLine +
                                       args.Result.Error;
                        break;
                }

                WriteToLog(updateEndStr);

                MainThreadSynchronizationContext.Send
                ((c) =>
                {
                    if (UpdateEnd == null)
                    { return; }

                    UpdateEnd(ControlOwner, args);
                }, null);
            }
            catch (Exception err)
            {
                HandleEventError("UpdateEnd", err);
            }
        }
        
		/// <summary>
		/// Raises RunReloader on the main thread with empty arguments. Handler errors are logged
		/// and swallowed.
		/// </summary>
		private void OnRunReloader()
		{
            try
			{
                MainThreadSynchronizationContext.Send
                ((c) =>
                {
    				if (RunReloader == null)
    				{ return; }
    		
    				RunReloader(ControlOwner, EventArgs.Empty);
                }, null);
            }
            catch (Exception err)
			{
                HandleEventError("RunReloader", err);
            }
        }
        
		/// <summary>
		/// Raises DownloadNotification on the main thread. The handler can set Cancel or CloseForm
		/// on args, and the form reads them after this returns.
		/// </summary>
		private void OnDownloadNotification(DownloadNotificationEventArgs args)
		{
            try
			{
                MainThreadSynchronizationContext.Send
                ((c) =>
                {
                    if (DownloadNotification == null)
                    { 
                        return;
                    }

                    DownloadNotification(ControlOwner, args);
                }, null);
            }
            catch (Exception err)
			{
				// If a handler fails, the download is cancelled and the form is told to stay open.
				// A broken handler therefore never lets a download start unnoticed.
				args.Cancel    = true;
				args.CloseForm = false;
                
                HandleEventError("DownloadNotification", err);
            }
        }
        
        /// <summary>
        /// Shared error path for the four event raisers. It sends the event name and the full
        /// exception text to the debug output and to the update log.
        /// </summary>
        private void HandleEventError(string eventName, Exception err)
        {
            string s = string.Format("Ошибка при обработке события '{0}'.", eventName)
                     + Environment.NewLine
                     + err;
            
            Debug.WriteLine(s);
            WriteToLog(s);
        }
        #endregion
        #region ===========================================================
        #region Class implementation

		/// <summary>
		/// Runs the scheduled tasks in BySchedule mode. IsBusy reports its running state, so while
		/// it runs, CheckBusy blocks changes to Mode and DisabledModes.
		/// </summary>
		private readonly Allabex.ApplicationUpdate.Scheduler.Mono.Scheduler.ScheduleManager m_scheduleManager;
        /// <summary>
        /// Backing store for most properties. It is created once and never replaced, and
        /// GetUpdateParams hands out a copy of it.
        /// </summary>
        private readonly UpdateParams m_updateParams;
		
		/// <summary>
		/// Set at the end of Dispose. Public entry points check it and return quietly, or return
		/// null, once the component is disposed.
		/// </summary>
		private bool m_disposed;

		/// <summary>
		/// Used as the sender of every re-raised event. Start clears it for BySchedule and
		/// Background, so those modes raise events with a null sender.
		/// </summary>
		private MonoControl m_controlOwner;
		/// <summary>
		/// The current progress form. The ProgressForm setter disposes the previous form whenever
		/// this is replaced.
		/// </summary>
		private IUpdateForm m_progressForm;
		
		/// <summary>
		/// Конструктор обновления.
		/// </summary>
		public AppUpdate()
		{
		    // Must be assigned first, because almost every property below reads or writes
		    // m_updateParams.
		    m_updateParams   = new UpdateParams();
			m_scheduleManager = new Allabex.ApplicationUpdate.Scheduler.Mono.Scheduler.ScheduleManager();
			
			Enabled = true;
			
			// AppInfo must be set before ConfigFile, since ConfigFile is taken from
			// AppInfo.AppConfigFilePath.
			AppInfo          = AppInfo.GetCurrentApp();
			AppDatabase      = new AppDbInfo();
			DbEnabled        = true;
			
			UpdateServer      = new ConnectionParams();
			// GetTempDirPath reads TempDir from the fresh params and falls back to the system temp
			// path when it is empty. The TempDir setter also creates DynamicTempDir and
			// UpdateFilesDir.
			TempDir           = GetTempDirPath();
			
            // The log file lives directly in TempDir, so TempDir must be set before this line.
            Logger     = new UpdateLogger(new UpdateLoggerInfo(
                                              Path.Combine(TempDir, AppUpdateConstants.DefaultUpdateLogFileName)));
			
			ConfigFile        = AppInfo.AppConfigFilePath;
			FileDownloadMode  = TransferMode.Buffered;
			
			AppVersionComparer = new BaseAppVersionComparer();
			DbVersionComparer  = new BaseDbVersionComparer();
			Credentials        = new UpdateCredentials();

			AutoCloseProgressForm       = true;
			ProtectDbServerConfigParams = true;
			ShowSelectVersionDialog     = true;
            ShowTrayIcon                = true;
        }
        #endregion
		#region Свойства

		/// <summary>
		/// Обновление включено.
		/// </summary>
		[Browsable(true)]
		[Description("Обновление включено.")]
		public bool Enabled { get; set; }

		/// <summary>
		/// Разрешение на работу с БД.
		/// </summary>
		[Browsable(true)]
		[Description("Разрешение на работу с БД.")]
		public bool DbEnabled
		{
			// DbEnabled and most properties below are stored in m_updateParams, so they travel
			// with GetUpdateParams. Enabled, Logger and ArchiveCommandArgs are plain
			// auto-properties and do not.
			get { return m_updateParams.DbEnabled; }
			set { m_updateParams.DbEnabled = value; }
		}

		/// <summary>
		/// Администратор обновлений.
		/// </summary>
		[Browsable(true)]
		[Description("Администратор обновлений.")]
		public bool IsAdmin
		{
			get { return m_updateParams.IsAdmin; }
			set { m_updateParams.IsAdmin = value; }
		}

		/// <summary>
		/// Информация о клиентском приложении.
		/// </summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public AppInfo AppInfo
		{
			get { return m_updateParams.AppInfo; }
			set { m_updateParams.AppInfo = value; }
		}

		/// <summary>
		/// Информация о базе данных приложения.
		/// </summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public AppDbInfo AppDatabase
		{
			get { return m_updateParams.AppDatabase; }
			set { m_updateParams.AppDatabase = value; }
		}

		/// <summary>
		/// Компонент занят выполнением операции.
		/// </summary>
		[Browsable(false)]
		public bool IsBusy
		{
			// Only reflects whether the scheduler is running. A modal or background update started
			// outside the scheduler does not make this true.
			get { return m_scheduleManager.IsRunning; }
		}

		/// <summary>
		/// Форма (элемент управления), которая содержит данный компонент.
		/// </summary>
		[Browsable(true)]
		[Description("Форма (элемент управления), которая содержит данный компонент (из которой вызывается выполнение фоновой операции).")]
		public MonoControl ControlOwner
		{
			get { return m_controlOwner; }
			set
			{
				// BySchedule and Background skip the busy check. In BySchedule the scheduler stays
				// running, so the check would otherwise reject every change.
				if (Mode != UpdateMode2.BySchedule && Mode != UpdateMode2.Background)
				{
					CheckBusy();
				}

				m_controlOwner = value;
			}
		}

		/// <summary>
		/// Расписание обновления.
		/// </summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public UpdateSchedule Schedule
		{
			get { return m_scheduleManager.Schedule; }
			set
			{
				// The schedule is only guarded in BySchedule mode, the only mode that starts the
				// scheduler.
				if (Mode == UpdateMode2.BySchedule)
					CheckBusy();

				m_scheduleManager.Schedule = value;
			}
		}

		/// <summary>
		/// Способ (режим) обновления.
		/// </summary>
		[Browsable(true)]
		[Description("Способ (режим) обновления.")]
		public UpdateMode2 Mode
		{
			get { return m_updateParams.Mode; }
			set
			{
				// Throws while the scheduler runs. To change the mode after a BySchedule start,
				// call StopUpdate first.
				CheckBusy();
				m_updateParams.Mode = value;
			}
		}

		/// <summary>
		/// Запрещенные режимы обновления.
		/// </summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public List<UpdateMode2> DisabledModes
		{
			get { return m_updateParams.DisabledModes; }
			set
			{
				CheckBusy();
				m_updateParams.DisabledModes = value;
			}
		}

		/// <summary>
		/// Вести логгирование.
		/// </summary>
		[Browsable(true)]
		[Description("Вести логгирование.")]
		public bool LoggingOn
		{
			get { return m_updateParams.LoggingOn; }
			set { m_updateParams.LoggingOn = value; }
		}

		/// <summary>
		/// Логгер.
		/// </summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public BaseLogger Logger { get; set; }

		/// <summary>
		/// Рабочая директория.
		/// </summary>
		[Browsable(true)]
		[Description("Рабочая директория.")]
		public string WorkingDir
		{
			get { return m_updateParams.WorkingDir; }
			set
			{
				// Null or empty is rejected. A valid value moves TempDir to
				// WorkingDir/TempFolderName, which also regenerates the dynamic folders.
				if (!string.IsNullOrEmpty(value))
				{
					m_updateParams.WorkingDir = value;
					TempDir = Path.Combine(m_updateParams.WorkingDir, AppUpdateConstants.TempFolderName);
				}
				else
				{
					throw new ArgumentException("Недопустимое значение.", "WorkingDir");
				}
			}
		}

		/// <summary>
		/// Путь к временному рабочему каталогу.
		/// </summary>
		[Browsable(true)]
		[Description("Путь к временному рабочему каталогу (по-умолчанию: %TEMP%).")]
		public string TempDir
		{
			get { return m_updateParams.TempDir; }
			set
			{
				// Each assignment picks a new random subfolder. Example: TempDir "/tmp" and random
				// name "ab12cd34" give DynamicTempDir "/tmp/ab12cd34", and UpdateFilesDir
				// "/tmp/ab12cd34_" followed by DownloadFolderName.
				m_updateParams.TempDir = value;
				DynamicTempDir = GenerateDynamicTempDir();
				m_updateParams.UpdateFilesDir = DynamicTempDir + "_" + AppUpdateConstants.DownloadFolderName;
			}
		}

		/// <summary>
		/// Динамически сформированный временный каталог.
		/// </summary>
		[Browsable(false)]
		public string DynamicTempDir
		{
			get { return m_updateParams.DynamicTempDir; }
			private set { m_updateParams.DynamicTempDir = value; }
		}

		/// <summary>
		/// Использовать внешние аккаунты.
		/// </summary>
		[Browsable(true)]
		[Description("Использовать внешние аккаунты.")]
		public bool UseOutsideAccount
		{
			get { return m_updateParams.UseOutsideAccount; }
			set { m_updateParams.UseOutsideAccount = value; }
		}

		/// <summary>
		/// Путь к конфигурационному файлу.
		/// </summary>
		[Browsable(false)]
		public string ConfigFile
		{
			get { return m_updateParams.ConfigFile; }
			set { m_updateParams.ConfigFile = value; }
		}

		/// <summary>
		/// Засекретить в файле конфигурации параметры подключения к БД с обновлениями.
		/// </summary>
		[Browsable(true)]
		[Description("Засекретить в файле конфигурации параметры подключения к БД с обновлениями.")]
		public bool ProtectDbServerConfigParams
		{
			get { return m_updateParams.ProtectDbServerConfigParams; }
			set { m_updateParams.ProtectDbServerConfigParams = value; }
		}

		/// <summary>
		/// Показ иконки в трее.
		/// </summary>
		[Browsable(true)]
		[Description("Показ иконки в трее (для режимов: BySchedule и Background). По-умолчанию: true")]
		public bool ShowTrayIcon
		{
			get { return m_updateParams.ShowTrayIcon; }
			set { m_updateParams.ShowTrayIcon = value; }
		}

		/// <summary>
		/// Закрывать автоматически форму обновления после окончания процесса обновления.
		/// </summary>
		[Browsable(true)]
		[Description("Закрывать автоматически форму обновления после окончания процесса обновления (по-умолчанию: true).")]
		public bool AutoCloseProgressForm
		{
			get { return m_updateParams.AutoCloseProgressForm; }
			set { m_updateParams.AutoCloseProgressForm = value; }
		}

		/// <summary>
		/// Форма для отображения хода выполнения процесса обновления.
		/// </summary>
		[Browsable(true)]
		[Description("Форма для отображения хода выполнения процесса обновления.")]
		public MonoForm ProgressForm
		{
			// The cast is valid because the setter stores only MonoForms that implement
			// IUpdateForm.
			get { return (MonoForm)m_progressForm; }
			set
			{
				// A non-null form must implement IUpdateForm or an ArgumentException is thrown.
				// Before a form is accepted, the previous one is disposed.
				if (value != null)
				{
					if (value is IUpdateForm)
					{
						if (m_progressForm != null)
							((MonoForm)m_progressForm).Dispose();

						m_progressForm = (IUpdateForm)value;
					}
					else
					{
						string errStr = string.Format("Форма '{0}' не может служить формой для отображения процесса обновления, т.к. не реализует IUpdateForm.", value.Name);
						throw new ArgumentException(errStr);
					}
				}
				else
				{
					// Assigning null also disposes the current form. Dispose of the component
					// relies on this path.
					if (m_progressForm != null)
						((MonoForm)m_progressForm).Dispose();

					m_progressForm = null;
				}
			}
		}

		/// <summary>
		/// Показывать диалог выбора версии.
		/// </summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public bool ShowSelectVersionDialog
		{
			get { return m_updateParams.ShowSelectVersionDialog; }
			set { m_updateParams.ShowSelectVersionDialog = value; }
		}

		/// <summary>
		/// Сжимать файлы при загрузке с сервера обновлений.
		/// </summary>
		[Browsable(true)]
		[Description("Сжимать файлы при загрузке с сервера обновлений.")]
		public bool ZipDownload
		{
			get { return m_updateParams.ZipDownload; }
			set { m_updateParams.ZipDownload = value; }
		}

		/// <summary>
		/// Режим загрузки файлов обновления.
		/// </summary>
		[Browsable(true)]
		[Description("Режим загрузки файлов обновления.")]
		public TransferMode FileDownloadMode
		{
			get { return m_updateParams.FileDownloadMode; }
			set { m_updateParams.FileDownloadMode = value; }
		}

		/// <summary>
		/// Ключи командной строки для запуска архивных версий.
		/// </summary>
		[Browsable(true)]
		[Description("Ключи командной строки для запуска архивных версий.")]
		public string ArchiveCommandArgs { get; set; }

		/// <summary>
		/// Тип источника обновлений.
		/// </summary>
		[Browsable(true)]
		[Description("Тип источника обновлений.")]
		public UpdateSourceType UpdateSourceType
		{
			get { return m_updateParams.UpdateSourceType; }
			set { m_updateParams.UpdateSourceType = value; }
		}

		/// <summary>
		/// Параметры подключения к серверу обновлений.
		/// </summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public ConnectionParams UpdateServer
		{
			get { return m_updateParams.ConnectionParams; }
			set { m_updateParams.ConnectionParams = value; }
		}

		/// <summary>
		/// Параметры подключения к БД с обновлениями.
		/// </summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public DbConnectionStringBuilder DbServer
		{
			get { return m_updateParams.DbConnectionParams; }
			set { m_updateParams.DbConnectionParams = value; }
		}

		/// <summary>
		/// Каталог с обновлениями.
		/// </summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public DirectoryInfo FileServer
		{
			get { return m_updateParams.DirectoryConnectionParams; }
			set { m_updateParams.DirectoryConnectionParams = value; }
		}

		/// <summary>
		/// Сравнение версий приложения.
		/// </summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public IComparer<string> AppVersionComparer
		{
			get { return m_updateParams.AppVersionComparer; }
			set { m_updateParams.AppVersionComparer = value; }
		}

		/// <summary>
		/// Сравнение версий БД.
		/// </summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public IComparer<string> DbVersionComparer
		{
			get { return m_updateParams.DbVersionComparer; }
			set { m_updateParams.DbVersionComparer = value; }
		}

		/// <summary>
		/// Фильтрация списка версий обновления.
		/// </summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public Action<List<string>> FilterUpdateVersionsCallback
		{
			get { return m_updateParams.FilterUpdateVersionsCallback; }
			set { m_updateParams.FilterUpdateVersionsCallback = value; }
		}

		/// <summary>
		/// Разбор метаданных описания обновления.
		/// </summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public Func<string, List<IDictionary>> ParseUpdateDescriptionMetadataCallback
		{
			get { return m_updateParams.ParseUpdateDescriptionMetadataCallback; }
			set { m_updateParams.ParseUpdateDescriptionMetadataCallback = value; }
		}

		/// <summary>
		/// Создание формы обновления.
		/// </summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public CreateUpdateForm CreateUpdateFormCallback
		{
			get { return m_updateParams.CreateUpdateFormCallback; }
			set { m_updateParams.CreateUpdateFormCallback = value; }
		}

		/// <summary>
		/// Имя файла метаданных описания обновления.
		/// </summary>
		[Browsable(true)]
		[Description("Имя файла метаданных описания обновления.")]
		public string UpdateDescriptionMetadataFileName
		{
			get { return m_updateParams.UpdateDescriptionMetadataFileName; }
			set { m_updateParams.UpdateDescriptionMetadataFileName = value; }
		}

		/// <summary>
		/// Учетные данные.
		/// </summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public UpdateCredentials Credentials
		{
			get { return m_updateParams.Credentials; }
			set { m_updateParams.Credentials = value; }
		}

		/// <summary>
		/// Converts the component into an ApplicationUpdateSource that carries only the connection
		/// settings and the source type. A null component gives null, and a missing FileServer
		/// gives an empty path.
		/// </summary>
		public static implicit operator ApplicationUpdateSource(AppUpdate appUpdate)
		{
			if (appUpdate == null)
				return null;

			return new ApplicationUpdateSource()
			{
				UpdateServerConnectionParams = appUpdate.UpdateServer,
				DBConnectionStringBuilder    = appUpdate.DbServer,
				FileServerPath               = appUpdate.FileServer == null ? string.Empty : appUpdate.FileServer.FullName,
				Type                         = appUpdate.UpdateSourceType
			};
		}
		#endregion
        #region Прочее
        
        /// <summary>
        /// Idempotent under a lock: a second call returns at once. On disposal it detaches all
        /// subscribers and callbacks, disposes the progress form and the scheduler, and clears the
        /// owner.
        /// </summary>
        protected override void Dispose(bool disposing)
		{
			lock (this)
			{
				if (m_disposed)
				{ return; }

				if (disposing)
				{
                    // Clearing the events first ensures no subscriber is called by a form that is
                    // still finishing.
                    UpdateBegin          = null;
                    UpdateEnd            = null;
					DownloadNotification = null;
					RunReloader          = null;

					AppVersionComparer   = null;
					DbVersionComparer    = null;

				    FilterUpdateVersionsCallback          = null;
					ParseUpdateDescriptionMetadataCallback = null;

                    // ProgressForm.Dispose disposes the form but leaves the field set. The
                    // setter's null path is not used here.
                    if (ProgressForm != null) { ProgressForm.Dispose(); }
                    
                    if (m_scheduleManager != null)
                    { 
                        m_scheduleManager.Dispose(); 
                    }
                    
					ControlOwner    = null;
				}
				
				base.Dispose(disposing);

				// Set only after base.Dispose, so the guarded methods keep working during the
				// teardown above.
				m_disposed = true;
			}
		}
		#endregion
		#region Обновление

		/// <summary>
		/// Запуск обновления.
		/// </summary>
		/// <returns>При запуске в ручном режиме (UpdateMode.Manual) возвращает результат обновления.</returns>
		public UpdateResult StartUpdate()
		{
            // Returns a result only in Manual and OnStartup modes, and when updates are off. The
            // other modes return null.
            return Start();
        }
        
		/// <summary>
		/// Запуск обновления в асинхронном режиме.
		/// По завершении выполнения операции генерируется событие UpdateEnd.
		/// </summary>
		public void StartUpdateAsync()
		{
            // Uses the same path as StartUpdate. Whether the call blocks depends on Mode:
            // AfterStart shows a modal form, while BySchedule and Background return at once.
            Start();
        }
        #endregion
		
		/// <summary>
		/// Shared entry point. It returns null when disposed or when Mode is in DisabledModes.
		/// Otherwise it first kills a reloader named on the command line, then either dispatches by
		/// Mode or reports UpdateOff.
		/// </summary>
		private UpdateResult Start()
		{
		    if (m_disposed) return null;
            if (DisabledModes != null && DisabledModes.Contains(Mode)) return null;

            UpdateResult updateResult = null;
			
			// Runs before the Enabled check, so a reloader process passed on the command line is
			// closed even when updating is switched off.
			KillReloader();
			
            // CommandLineArgs is one string, so both the Enabled flag and the update-off key
            // searched for inside it can disable updating.
            if (Enabled && !AppInfo.CommandLineArgs.Contains(AppUpdateConstants.AppCommandLineArgName_UpdateOff))
			{
                // Throws if the scheduler is already running. Calling Start twice in BySchedule
                // mode fails on the second call.
                CheckBusy();

				if (Mode == UpdateMode2.BySchedule || 
				    Mode == UpdateMode2.Background)
				{
					// Assigns the field directly, bypassing the ControlOwner setter and its busy
					// check.
					m_controlOwner = null;
				}
				
                WriteToLog(string.Format("Запуск обновления ({0}).", Mode));

				switch (Mode)
				{
				    case UpdateMode2.Manual:
                        updateResult = StartUpdateInternal();
				        break;

				    case UpdateMode2.OnStartup:
                        // OnStartup is skipped when the do-not-update-on-startup key is present.
                        // updateResult then stays null.
                        if (!AppInfo.CommandLineArgs.Contains(AppUpdateConstants.AppCommandLineArgName_NotUpdateOnStartUp))
						{
						    updateResult = StartUpdateInternal();
                        }
				        break;

				    case UpdateMode2.BySchedule:
				        UpdateBySchedule();
				        break;

				    case UpdateMode2.Background:
				        // The result is discarded here, so Background and AfterStart always make
				        // Start return null.
				        StartUpdateInternal();
				        break;

				    case UpdateMode2.AfterStart:
				        StartUpdateInternal();
				        break;
				}
			}
			else
			{
                // An explicit UpdateOff result is returned so callers can tell a disabled update
                // apart from a null return.
                updateResult      = new UpdateResult();
                updateResult.Code = UpdateResultCode.UpdateOff;
                
                WriteToLog("Обновление отключено.");
            }
			
			return updateResult;
		}
        
		/// <summary>
		/// Creates a progress form, wires its events, gives it a copy of the parameters and shows
		/// it. The returned UpdateResult is read after ShowProgressForm returns, so it is only
		/// final for modal modes.
		/// </summary>
		private UpdateResult StartUpdateInternal()
		{
		    if (m_disposed) return null;

		    // If the callback returns something that is not a MonoForm, the default FormUpdate is
		    // used instead, and the callback's object is ignored.
		    if (CreateUpdateFormCallback != null)
		    {
		        IUpdateForm ctrl = CreateUpdateFormCallback();
                
		        if (ctrl is MonoForm)
		        {
		            ProgressForm = (MonoForm)ctrl;
                }
		        else
		        {
                    ProgressForm = new FormUpdate();
                }
		    }
		    else
		    {
                ProgressForm = new FormUpdate();
            }
            
			// Must run before the form is shown, otherwise its UpdateBegin could fire with no
			// handler attached.
			SubscribeOnProgressFormEvents();

			((IUpdateForm)ProgressForm).SetUpdateParams(GetUpdateParams());
			
			ShowProgressForm();

			return ((IUpdateForm)ProgressForm).UpdateResult;
		}

		/// <summary>
		/// Attaches task_Execute to every task and starts the scheduler. A null schedule throws
		/// before anything is changed.
		/// </summary>
		private void UpdateBySchedule()
		{
		    if (m_disposed) return;
			if (Schedule == null)
			{
				throw new Exception("Не создано расписание.");
			}
			
			foreach (ScheduleTask task in Schedule.Tasks)
			{
				// Uses += without removing first. Each call is expected to follow
				// StopUpdateBySchedule, which removes the handler, so a task does not get it
				// twice.
				task.Execute += new EventHandler<ScheduleTaskExecuteEventArgs>(task_Execute);
			}
			
			m_scheduleManager.Start();
		}
		
		/// <summary>
		/// Called by the scheduler when a task fires. Each firing creates a new progress form
		/// through StartUpdateInternal.
		/// </summary>
		private void task_Execute(object sender, ScheduleTaskExecuteEventArgs e)
		{
		    if (m_disposed) return;
			StartUpdateInternal();
		}
		#region Менеджер архивов
		
		/// <summary>
		/// Запуск менеджера архивов.
		/// </summary>
		public virtual void OpenArchiveManager()
		{
		    if (m_disposed) return;
			OpenArchiveManager(AppInfo, ArchiveCommandArgs);
		}
		
		/// <summary>
		/// Запуск менеджера архивов.
		/// </summary>
		/// <param name="appInfo">Информация о клиентском приложении.</param>
		/// <param name="archiveKey">Ключ, используемый при запуске архивной версии клиентского приложения.</param>
		public static void OpenArchiveManager(AppInfo appInfo, string archiveKey)
		{
			// Shows the archive manager as a modal dialog and disposes it when the dialog closes.
			using (FormArchiveManager formArchiveManager = new FormArchiveManager(appInfo, archiveKey))
			{
				formArchiveManager.ShowDialog();
			}
		}
		#endregion
		#region Параметры

		/// <summary>
		/// Чтение параметров обновления из конфигурационного файла.
		/// </summary>
		public virtual void ReadParams()
		{
			ReadParams(ConfigFile);
		}
		
		/// <summary>
		/// Чтение параметров обновления из конфигурационного файла.
		/// </summary>
		/// <param name="configFile">Путь к конфигурационному файлу.</param>
		public virtual void ReadParams(string configFile)
		{
		    // Loads settings from configFile into this component. A missing file is first seeded
		    // from the default settings file beside the executable. Any failure is rethrown,
		    // wrapped with the file path.
		    if (m_disposed) return;
			try
			{
                string defaultUpdateSettingsFile;
                
				// If neither the config file nor the default file exists, nothing is copied and
				// UpdateSettings.Initialize below gets the path of a missing file.
				if (!File.Exists(configFile))
				{
					defaultUpdateSettingsFile = Path.Combine
						(Path.GetDirectoryName(AppHostInfo.ExecutableFile), AppUpdateConstants.DefaultUpdateSettingsFileName);

					if (File.Exists(defaultUpdateSettingsFile))
					{
						try
						{
							File.Copy(defaultUpdateSettingsFile, configFile);
						}
						catch (Exception err)
						{
                            string errStr = string.Format("Ошибка переноса начальных параметров модуля обновления из файла \"{0}\" в файл \"{1}\".", defaultUpdateSettingsFile, configFile);
							throw new Exception(errStr, err);
						}
					}
				}
				
                ConfigFile = configFile;

				// Default values passed to UpdateSettings.Initialize: Manual mode, zipped buffered
				// download, version dialog on, and the app's current identity.
				UpdateSettings initParams = new UpdateSettings()
				{
					Mode = UpdateMode2.Manual,
					ZipDownload = true,
					FileDownloadMode = TransferMode.Buffered,
					ShowSelectVersionDialog = true,
					AppInfo =
					{
						Name             = this.AppInfo.Name,
						Alias            = this.AppInfo.Alias,
						Version          = this.AppInfo.Version,
						PreviousVersion  = this.AppInfo.PreviousVersion,
                    },
					Schedule = null
				};
					
				UpdateSettings.Initialize(ConfigFile, initParams);

				// The Mode setter calls CheckBusy, so reading params while the scheduler runs
				// throws. The exception is wrapped by the outer catch.
				Mode = UpdateSettings.Current.Mode;
				ZipDownload = UpdateSettings.Current.ZipDownload;
				ShowSelectVersionDialog = UpdateSettings.Current.ShowSelectVersionDialog;
				FileDownloadMode = UpdateSettings.Current.FileDownloadMode;

				if (UpdateSettings.Current.AppInfo != null)
				{
                    AppInfo.Name             = UpdateSettings.Current.AppInfo.Name;
                    AppInfo.Alias            = UpdateSettings.Current.AppInfo.Alias;
                    AppInfo.Version          = UpdateSettings.Current.AppInfo.Version;
                    AppInfo.PreviousVersion  = UpdateSettings.Current.AppInfo.PreviousVersion;
                }
				
				Credentials.Enabled            = UpdateSettings.Current.Credentials.Enabled;
				Credentials.UserName           = UpdateSettings.Current.Credentials.UserName;
				// The stored password is decrypted here; SaveParams encrypts it on the way back.
				Credentials.UserPassword       = AdminTools.Decrypt(UpdateSettings.Current.Credentials.UserPassword);
				
				if (UpdateSettings.Current.Schedule != null)
				{
					Schedule = UpdateSchedule.CreateFromConfigSettings(UpdateSettings.Current.Schedule);
				}
				
				UpdateSourceType = UpdateSettings.Current.UpdateSourceType;
				
				if (UpdateSettings.Current.UpdateServer != null)
					UpdateServer = ConnectionParams.CreateFromConfigSettings(UpdateSettings.Current.UpdateServer);

				// The connection string comes from the DbServer element when it is non-empty,
				// otherwise from the "UpdateDbServer" entry in connectionStrings. If neither
				// exists, DbServer is left as it was.
				if (UpdateSettings.Current.DbServer != null && 
				    !string.IsNullOrEmpty(UpdateSettings.Current.DbServer.ConnectionString))
				{
					if (DbServer == null)
						DbServer = new DbConnectionStringBuilder();
					
					DbServer.ConnectionString = UpdateSettings.Current.DbServer.ConnectionString;
				}
				else
				{
					var connections = UpdateSettings.Current.Configuration.ConnectionStrings;
					var connectionString = connections.ConnectionStrings["UpdateDbServer"];
					
					if (connectionString != null)
					{
						if (DbServer == null)
							DbServer = new DbConnectionStringBuilder();
						
						DbServer.ConnectionString = connectionString.ConnectionString;
					}
				}
				

				// FileServer is only replaced when a non-empty directory path is configured.
				if (UpdateSettings.Current.FileServer != null)
				{
					if (!string.IsNullOrEmpty(UpdateSettings.Current.FileServer.DirectoryPath))
						FileServer = new DirectoryInfo(UpdateSettings.Current.FileServer.DirectoryPath);
				}
			}
			catch (Exception err)
			{
				throw new Exception(string.Format("Ошибка при чтении конфигурационных параметров обновителя из файла: \"{0}\".", configFile), err);
			}
		}

		/// <summary>
		/// Сохранение параметров обновления в конфигурационный файл.
		/// </summary>
		public virtual void SaveParams()
		{
		    // Copies the current settings into UpdateSettings.Current and saves them, initialising
		    // the settings from ConfigFile first if needed. Failures are rethrown, wrapped with
		    // the file path.
		    if (m_disposed) return;
			try
			{
				if (!UpdateSettings.IsInitialized)
					UpdateSettings.Initialize(ConfigFile);
				
				UpdateSettings.Current.Mode                     = Mode;
				UpdateSettings.Current.ZipDownload              = ZipDownload;
				UpdateSettings.Current.FileDownloadMode         = FileDownloadMode;
				UpdateSettings.Current.ShowSelectVersionDialog  = ShowSelectVersionDialog;
				UpdateSettings.Current.AppInfo.Name             = AppInfo.Name;
				UpdateSettings.Current.AppInfo.Alias            = AppInfo.Alias;
				UpdateSettings.Current.AppInfo.Version          = AppInfo.Version;
				UpdateSettings.Current.AppInfo.PreviousVersion  = AppInfo.PreviousVersion;
				
				UpdateSettings.Current.Credentials.Enabled      = Credentials.Enabled;
				UpdateSettings.Current.Credentials.UserName     = Credentials.UserName;
				UpdateSettings.Current.Credentials.UserPassword = AdminTools.Encrypt(Credentials.UserPassword);
				
				if (Schedule != null)
				{
					if (UpdateSettings.Current.Schedule == null)
						UpdateSettings.Current.Schedule = new ScheduleConfigurationElement();
					
					// Only the first task is persisted, so time and days are taken from Tasks[0].
					// An empty schedule, and a null Schedule too, is saved as a blank element.
					if (Schedule.Tasks.Count > 0)
					{
						// An interval schedule stores only the time, and a daily schedule stores
						// days and time from its first task. Any other schedule type is saved as
						// ByDateTime with neither.
						if (Schedule is IntervalSchedule)
						{
							UpdateSettings.Current.Schedule.Mode = ScheduleType.Interval;
							UpdateSettings.Current.Schedule.Days = null;
							UpdateSettings.Current.Schedule.Time = Schedule.Tasks[0].Time;
                        }
						else if (Schedule is DailySchedule)
						{
							UpdateSettings.Current.Schedule.Mode = ScheduleType.Daily;
							UpdateSettings.Current.Schedule.Days = ((DailyTask)Schedule.Tasks[0]).Days;
							UpdateSettings.Current.Schedule.Time = Schedule.Tasks[0].Time;
                        }
						else
						{
							UpdateSettings.Current.Schedule.Mode = ScheduleType.ByDateTime;
							UpdateSettings.Current.Schedule.Days = null;
							UpdateSettings.Current.Schedule.Time = null;
                        }
                    }
					else
					{
						// A schedule with no tasks is saved as an empty element, while a null
						// Schedule removes the element entirely.
						UpdateSettings.Current.Schedule = new ScheduleConfigurationElement();
					}
				}
				else
				{
					UpdateSettings.Current.Schedule = null;
				}

				UpdateSettings.Current.UpdateSourceType = UpdateSourceType;
				
				if (UpdateServer != null)
				{
					((BaseConnectionSettingsConfigurationElement)UpdateSettings.Current.UpdateServer).Address = UpdateServer.ToString();
					// Only the address, timeout, proxy use and proxy details are copied. Other
					// members of ConnectionParams are not persisted.
					UpdateSettings.Current.UpdateServer.Timeout    = UpdateServer.Timeout;
					UpdateSettings.Current.UpdateServer.UseProxy   = UpdateServer.UseProxy;
					
					if (UpdateServer.Proxy != null)
					{
						UpdateSettings.Current.UpdateServer.Proxy.UseDefaultWebProxy = UpdateServer.Proxy.UseDefaultWebProxy;
						((BaseConnectionSettingsConfigurationElement)UpdateSettings.Current.UpdateServer.Proxy).Address  = UpdateServer.Proxy.ToString();
						((BaseConnectionSettingsConfigurationElement)UpdateSettings.Current.UpdateServer.Proxy).Login    = ((BaseConnectionParams)UpdateServer.Proxy).Address.UserName;
						((BaseConnectionSettingsConfigurationElement)UpdateSettings.Current.UpdateServer.Proxy).Password = string.Empty;
						
						UpdateSettings.Current.UpdateServer.Proxy.BypassProxyOnLocal = UpdateServer.Proxy.BypassProxyOnLocal;

						((BaseConnectionSettingsConfigurationElement)UpdateSettings.Current.UpdateServer.Proxy).Password = ((BaseConnectionParams)UpdateServer.Proxy).Address.Password;
					}
				}

				if (DbServer != null && !string.IsNullOrEmpty(DbServer.ConnectionString))
				{
					// With ProtectDbServerConfigParams on, this method writes nothing about the
					// database connection.
					if (!ProtectDbServerConfigParams)
					{
						UpdateSettings.Current.DbServer.ConnectionString = DbServer.ConnectionString;

						// Removing the "UpdateDbServer" entry leaves the DbServer element as the
						// only stored copy of the connection string.
						UpdateSettings.Current.Configuration.ConnectionStrings.ConnectionStrings.Remove("UpdateDbServer");
                    }
                }

				if (FileServer != null)
				{
					UpdateSettings.Current.FileServer.DirectoryPath = FileServer.FullName;
                }

				UpdateSettings.Current.Save();
			}
			catch (Exception err)
			{
				throw new Exception(string.Format("Ошибка при сохранении конфигурационных параметров обновителя в файл \"{0}\".", ConfigFile), err);
			}
		}

		/// <summary>
		/// Получение параметров обновления.
		/// </summary>
		/// <returns>Полный клон параметров обновления.</returns>
		public UpdateParams GetUpdateParams()
		{
		    // The form gets its own UpdateParams object. LoggerInfo is attached to it because the
		    // logger is kept outside m_updateParams.
		    UpdateParams res = (UpdateParams) m_updateParams.Clone();
			if (Logger != null)
			    res.LoggerInfo = Logger.Info;
            
			return res;
		}
		#endregion
		#region Управление

		/// <summary>
		/// Останов обновления.
		/// </summary>
		public void StopUpdate()
		{
		    // Only BySchedule has anything to stop. Modal and background updates started in other
		    // modes cannot be stopped through this method.
		    switch (Mode)
			{
			    case UpdateMode2.BySchedule:
                StopUpdateBySchedule();
                break;
            }
        }
        
        /// <summary>
        /// Stops the scheduler and detaches task_Execute from every task. The UpdateBegin handler
        /// also calls this, so the schedule is paused while an update runs.
        /// </summary>
        private void StopUpdateBySchedule()
        {
			m_scheduleManager.Stop();
			
			if (Schedule == null)
			{ return; }
			
			foreach (ScheduleTask task in Schedule.Tasks)
			{
				task.Execute -= task_Execute;
			}
        }

        /// <summary>
        /// Закрыть модуль обновления.
        /// </summary>
        public void KillReloader()
		{
		    // Returns at once unless the kill-reloader key appears in the command-line string.
		    if (!AppInfo.CommandLineArgs.Contains(AppUpdateConstants.AppCommandLineArgName_KillReloader))
			{ return; }
			
			try
			{
				// The last occurrence is used. The process id starts one character after the key
				// and ends at the next '#'. Example: the key, one separator, then "1234#..." gives
				// id 1234.
				int index       = AppInfo.CommandLineArgs.LastIndexOf(AppUpdateConstants.AppCommandLineArgName_KillReloader, StringComparison.Ordinal);
				string strValue = AppInfo.CommandLineArgs.Substring(index + AppUpdateConstants.AppCommandLineArgName_KillReloader.Length + 1);
				int processId   = Convert.ToInt32(strValue.Substring(0, strValue.IndexOf("#", StringComparison.Ordinal)));

				WriteToLog(string.Format("Закрытие процесса модуля обновления {0} с Id={1}.", AppUpdateConstants.ReloaderFileName, processId));

				using (Process process = Process.GetProcessById(processId))
				{
					// Waits for the process to exit so it no longer runs when the update
					// continues. Parse errors, a missing process or kill failures are only logged.
					process.Kill();
					process.WaitForExit();
				}
			}
			catch (Exception err)
			{
				WriteToLog(string.Format("Ошибка: {0}", err.Message));
			}
		}
		#endregion
		
		public override string ToString()
		{
			return string.Format("{0}", AppInfo);
		}
		#region Обработчики сообщений формы отображения прогресса обновления

		/// <summary>
		/// Removes each handler before adding it. If the same form object comes back from
		/// CreateUpdateFormCallback, it still gets one handler per event.
		/// </summary>
		private void SubscribeOnProgressFormEvents()
		{
			IUpdateForm form = (IUpdateForm)ProgressForm;

			form.UpdateBegin           -= formUpdate_UpdateBegin;
			form.UpdateBegin           += formUpdate_UpdateBegin;

			form.UpdateEnd             -= formUpdate_UpdateEnd;
			form.UpdateEnd             += formUpdate_UpdateEnd;

			form.RunReloader           -= formUpdate_RunReloader;
			form.RunReloader           += formUpdate_RunReloader;

			form.DownloadNotification  -= formUpdate_DownloadNotification;
			form.DownloadNotification  += formUpdate_DownloadNotification;
		}
		
		private void formUpdate_UpdateBegin(object sender, UpdateEventArgs e)
		{
			// Pauses the schedule for the duration of the update, so a task that comes due
			// meanwhile does not start a second update.
			if (Mode == UpdateMode2.BySchedule)
				StopUpdateBySchedule();

			OnUpdateBegin(e);
		}

		private void formUpdate_UpdateEnd(object sender, UpdateCompletedEventArgs e)
		{
			// Re-attaches the task handlers and restarts the scheduler before subscribers are told
			// the update ended.
			if (Mode == UpdateMode2.BySchedule)
				UpdateBySchedule();

			OnUpdateEnd(e);
		}

		private void formUpdate_RunReloader(object sender, EventArgs e)
		{
			OnRunReloader();
		}

		private void formUpdate_DownloadNotification(object sender, DownloadNotificationEventArgs e)
		{
			OnDownloadNotification(e);
		}
		#endregion
		#region Действия с формой обновления
		
		/// <summary>
		/// Throws while the scheduler runs. See IsBusy for what counts as busy.
		/// </summary>
		private void CheckBusy()
		{
			if (IsBusy)
				throw new Exception("Компонент обновления занят. Идет выполнение операции.");
		}
		
		/// <summary>
		/// Chooses how the form is shown by Mode. Manual and OnStartup show it modally and dispose
		/// it on close, differing only in taskbar visibility. AfterStart is modal but keeps the
		/// form. BySchedule and Background show it without blocking.
		/// </summary>
		private void ShowProgressForm()
		{
			ProgressForm.StartPosition = MonoFormStartPosition.CenterScreen;

            switch (Mode)
			{
				case UpdateMode2.Manual:
					using (ProgressForm)
					{
						ProgressForm.ShowInTaskbar = false;

						ProgressForm.ShowDialog();
					}
					break;

				case UpdateMode2.OnStartup:
					using (ProgressForm)
					{
						ProgressForm.ShowInTaskbar = true;

						ProgressForm.ShowDialog();
					}
					break;

				case UpdateMode2.AfterStart:
					ProgressForm.ShowInTaskbar = false;

					ProgressForm.ShowDialog();
					break;

				case UpdateMode2.BySchedule:
				case UpdateMode2.Background:
                    // With a tray icon the form stays off the taskbar. Without one it is put on
                    // the taskbar and focused so it can still be found.
                    if (ShowTrayIcon)
					{
						ProgressForm.ShowInTaskbar = false;
                        ProgressForm.Show();
                    }
					else
					{
						ProgressForm.ShowInTaskbar = true;
						ProgressForm.Show();

						ProgressForm.Focus();
					}
					break;
			}
		}
		#endregion
		#region Логгирование

		private void WriteToLog(string message)
		{
			// Entries are written only when LoggingOn is set and a logger exists; otherwise
			// messages are dropped without error.
			if (LoggingOn && Logger != null)
				Logger.WriteEntry(message);
		}
		#endregion

		private string GetTempDirPath()
        {
            return !string.IsNullOrEmpty(TempDir) ? TempDir : Path.GetTempPath();
        }

        /// <summary>
        /// Picks a random 8-character folder name under TempDir and retries while a folder of that
        /// name already exists. The folder itself is not created here.
        /// </summary>
        private string GenerateDynamicTempDir()
        {
            string dynamicTempDir = Path.Combine(TempDir, Path.GetFileNameWithoutExtension(Path.GetRandomFileName()));
            while (Directory.Exists(dynamicTempDir))
            {
                dynamicTempDir = Path.Combine(TempDir, Path.GetFileNameWithoutExtension(Path.GetRandomFileName()));
            }
            return dynamicTempDir;
        }
        #endregion
    }
}
