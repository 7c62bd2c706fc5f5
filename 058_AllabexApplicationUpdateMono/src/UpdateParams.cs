using System;
using System.Collections.Generic;
using System.Collections;
using System.Data.Common;
using System.IO;
using System.ServiceModel;
using Allabex.WCF.UpdateService.Common;
using Allabex.ApplicationUpdate.Mono.Forms;
using Allabex.ApplicationUpdate.Mono.Logger;

using Allabex.WCF.Common;
using Allabex.ApplicationUpdate.Mono.DbUpdate;


namespace Allabex.ApplicationUpdate.Mono
{
	/// <summary>
	/// Параметры обновления
	/// </summary>
	[Serializable()]
	public class UpdateParams : ICloneable
	{
		/// <summary>
		/// Обратный вызов для фильтрации полученных версий
		/// </summary>
		public Action<List<String>> FilterUpdateVersionsCallback;

        /// <summary>
        /// Обратный вызов для получения метаданных описания обновления
        /// </summary>
        public Func<String, List<System.Collections.IDictionary>> ParseUpdateDescriptionMetadataCallback;

		/// <summary>
		/// Обратный вызов для создания формы обновлений
		/// </summary>
		public CreateUpdateForm CreateUpdateFormCallback;

		/// <summary>
		/// Запускать как админитсратор
		/// </summary>
		private Boolean m_bIsAdmin;

		/// <summary>
		/// Запускать обновление базы данных
		/// </summary>
		private Boolean m_dbEnabled;

		/// <summary>
		/// Установочные параметры обновлятора приложений
		/// </summary>
		private AppInfo m_appInfo;

		/// <summary>
		/// Установочные параметры обновлятора базы данных
		/// </summary>
		private AppDbInfo m_appDatabase;

        /// <summary>
        /// Режим запуска обновлятора 2.0
        /// </summary>
        private UpdateMode2 m_UpdateMode;

        /// <summary>
        /// Запрещенные режимы запуска обновлятора 2.0
        /// </summary>
        private List<UpdateMode2> m_DisabledModes = null;
 
		/// <summary>
		/// Тип источника данных обновления приложения
		/// </summary>
		private UpdateSourceType m_updateSourceType;

		/// <summary>
		/// Параметры подключения к серверу обновлений
		/// </summary>
		private ConnectionParams m_connectionParams;

		/// <summary>
		/// Параметры подключения к серверу баз данных
		/// </summary>
		private DbConnectionStringBuilder m_dbConnectionParams;

		/// <summary>
		/// Параметры доступа к файлам обновления
		/// </summary>
		private DirectoryInfo m_dirConnectionParams;

		/// <summary>
		/// Запускать ли журналирование обновлятора
		/// </summary>
		private Boolean m_loggingOn;

		/// <summary>
		/// Параметры журналирования работы обновлятора
		/// </summary>
		private BaseLoggerInfo m_loggerInfo;

		/// <summary>
		/// Рабочая папка
		/// </summary>
		private String m_workingDir;

		/// <summary>
		/// Папка временных файлов
		/// </summary>
		private String m_tempDir;

		/// <summary>
		/// Папка временных файлов обновления
		/// </summary>
		private String m_dynamicTempDir;

		/// <summary>
		/// Папка файлов обновления
		/// </summary>
		private String m_updateFilesDir;

		/// <summary>
		/// Использовать ли внешний аккаунт
		/// </summary>
		private Boolean m_useOutsideAccount;

		/// <summary>
		/// Файл конфигурации обновлятора
		/// </summary>
		private String m_configFile;

		/// <summary>
		/// Использовать ли сжатое скачивание файлов обновления
		/// </summary>
		private Boolean m_zipDownload;
		
		/// <summary>
		/// Режим скачивания файлов обновления
		/// </summary> 
		private TransferMode m_fileDownloadMode;

		/// <summary>
		/// Автоматически закрывать форму прогресса обновления
		/// </summary>
		private Boolean m_autoCloseProgressForm;

		/// <summary>
		/// Показать форму выбора версий обновления
		/// </summary>
		private Boolean m_showSelectVersionDialog;

		/// <summary>
		/// Показывать трей иконку
		/// </summary>
		private Boolean m_showTrayIcon;

        /// <summary>
        /// Защитить парметры подключения к серверу БД
        /// </summary>
        private Boolean m_protectDbServerConfigParams;

        /// <summary>
        /// Файл с описанием обновления
        /// </summary>
        private String m_updateDescriptionMetadataFileName;

		/// <summary>
		/// Учетные данные для доступа к обновлениям
		/// </summary>
		private UpdateCredentials m_updateCredentials;

		#region Properties

		/// <summary>
		/// Запускать как админитсратор
		/// </summary>
		public Boolean IsAdmin
		{
			get { return m_bIsAdmin; }
			set { m_bIsAdmin = value; }
		}

		/// <summary>
		/// Запускать обновление базы данных
		/// </summary>
		public Boolean DbEnabled
		{
			get { return m_dbEnabled; }
			set { m_dbEnabled = value; }
		}

		/// <summary>
		/// Установочные параметры обновлятора приложений
		/// </summary>
		public AppInfo AppInfo
		{
			get { return m_appInfo; }
			set { m_appInfo = value; }
		}

		/// <summary>
		/// Установочные параметры обновлятора базы данных
		/// </summary>
		public AppDbInfo AppDatabase
		{
			get { return m_appDatabase; }
			set { m_appDatabase = value; }
		}

        /// <summary>
        /// Режим запуска обновлятора
        /// </summary>
        public UpdateMode2 Mode
        {
            get { return m_UpdateMode; }
            set { m_UpdateMode = value; }
        }

        /// <summary>
        /// Modes listed here are the ones the updater must not be started in; the field starts as
        /// null, and Clone does not copy it.
        /// </summary>
        public List<UpdateMode2> DisabledModes
        {
            get { return m_DisabledModes; }
            set { m_DisabledModes = value; }
        }


		/// <summary>
		/// Тип источника данных обновления приложения
		/// </summary>
		public UpdateSourceType UpdateSourceType
		{
			get { return m_updateSourceType; }
			set { m_updateSourceType = value; }
		}

		/// <summary>
		/// Параметры подключения к серверу обновлений
		/// </summary>
		public ConnectionParams ConnectionParams
		{
			get { return m_connectionParams; }
			set { m_connectionParams = value; }
		}

		/// <summary>
		/// Параметры подключения к серверу баз данных
		/// </summary>
		public DbConnectionStringBuilder DbConnectionParams
		{
			get { return m_dbConnectionParams; }
			set { m_dbConnectionParams = value; }
		}

		/// <summary>
		/// Параметры доступа к файлам обновления
		/// </summary>
		public DirectoryInfo DirectoryConnectionParams
		{
			get { return m_dirConnectionParams; }
			set { m_dirConnectionParams = value; }
		}

		/// <summary>
		/// Запускать ли журналирование обновлятора
		/// </summary>
		public Boolean LoggingOn
		{
			get { return m_loggingOn; }
			set { m_loggingOn = value; }
		}

		/// <summary>
		/// Параметры журналирования работы обновлятора
		/// </summary>
		public BaseLoggerInfo LoggerInfo
		{
			get { return m_loggerInfo; }
			set { m_loggerInfo = value; }
		}

		/// <summary>
		/// Рабочая папка
		/// </summary>
		public String WorkingDir
		{
			get { return m_workingDir; }
			set { m_workingDir = value; }
		}

		/// <summary>
		/// Папка временных файлов
		/// </summary>
		public String TempDir
		{
			get { return m_tempDir; }
			set { m_tempDir = value; }
		}

		/// <summary>
		/// Папка временных файлов обновления
		/// </summary>
		public String DynamicTempDir
		{
			get { return m_dynamicTempDir; }
			set { m_dynamicTempDir = value; }
		}

		/// <summary>
		/// Папка файлов обновления
		/// </summary>
		public String UpdateFilesDir
		{
			get { return m_updateFilesDir; }
			set { m_updateFilesDir = value; }
		}

		/// <summary>
		/// Использовать ли внешний аккаунт
		/// </summary>
		public Boolean UseOutsideAccount
		{
			get { return m_useOutsideAccount; }
			set { m_useOutsideAccount = value; }
		}

		/// <summary>
		/// Файл конфигурации обновлятора
		/// </summary>
		public String ConfigFile
		{
			get { return m_configFile; }
			set { m_configFile = value; }
		}

		/// <summary>
		/// Использовать ли сжатое скачивание файлов обновления
		/// </summary>
		public Boolean ZipDownload
		{
			get { return m_zipDownload; }
			set { m_zipDownload = value; }
		}

		/// <summary>
		/// Режим скачивания файлов обновления
		/// </summary> 
		public TransferMode FileDownloadMode
		{
			get { return m_fileDownloadMode; }
			set { m_fileDownloadMode = value; }
		}

		/// <summary>
		/// Автоматически закрывать форму прогресса обновления
		/// </summary>
		public Boolean AutoCloseProgressForm
		{
			get { return m_autoCloseProgressForm; }
			set { m_autoCloseProgressForm = value; }
		}

		/// <summary>
		/// Показать форму выбора версий обновления
		/// </summary>
		public Boolean ShowSelectVersionDialog
		{
			get { return m_showSelectVersionDialog; }
			set { m_showSelectVersionDialog = value; }
		}

		/// <summary>
		/// Показывать трей иконку
		/// </summary>
		public Boolean ShowTrayIcon
		{
			get { return m_showTrayIcon; }
			set { m_showTrayIcon = value; }
		}

        /// <summary>
        /// Защитить парметры подключения к серверу БД
        /// </summary>
        public Boolean ProtectDbServerConfigParams
        {
            get { return m_protectDbServerConfigParams; }
            set { m_protectDbServerConfigParams = value; }
        }

		/// <summary>
		/// Файл с описанием обновления
		/// </summary>
		public String UpdateDescriptionMetadataFileName
		{
			get { return m_updateDescriptionMetadataFileName; }
			set { m_updateDescriptionMetadataFileName = value; }
		}

		/// <summary>
		/// Учетные данные для доступа к обновлениям
		/// </summary>
		public UpdateCredentials Credentials
		{
			get { return m_updateCredentials; }
			set { m_updateCredentials = value; }
		}



		#endregion

		#region ICloneable Members
		
		/// <summary>
		/// Создать копию объекта
		/// </summary>
		/// <returns>Копия объекта</returns>
		public object Clone()
		{
			// Any failure while copying is rethrown wrapped in a single exception with this
			// message, so callers see one exception type and the original cause is kept as the
			// inner exception.
			try
			{
				// The copy starts from a fresh default instance, so any member not assigned below
				// keeps its default value rather than the source's value.
				UpdateParams x = new UpdateParams();
				
				// Booleans, enums and strings are assigned directly; strings are immutable, so
				// sharing them between the two instances is harmless.
				x.IsAdmin = this.IsAdmin;
				x.DbEnabled = this.DbEnabled;
				
				// Nested settings objects are cloned through their own Clone when present; a null
				// source value leaves the copy's member null as well.
				if (this.AppInfo != null)
					x.AppInfo = (AppInfo)this.AppInfo.Clone();
				
				if (this.AppDatabase != null)
					x.AppDatabase = (AppDbInfo)this.AppDatabase.Clone();

				// DisabledModes is not copied here, so the clone starts with a null list whatever
				// the source holds.
				x.Mode = this.Mode;

				x.UpdateSourceType = this.UpdateSourceType;

				// The cast goes through BaseConnectionParams because Clone is called on that type;
				// its result is then cast back to ConnectionParams.
				if (this.ConnectionParams != null)
					x.ConnectionParams = (ConnectionParams)((BaseConnectionParams)this.ConnectionParams).Clone();

				// The connection string builder is rebuilt key by key, so adding or removing keys
				// in the copy leaves the source's builder unchanged.
				if (this.DbConnectionParams != null)
				{
					x.DbConnectionParams = new DbConnectionStringBuilder();
					// Enumerating a DbConnectionStringBuilder yields KeyValuePair<string, object>
					// items, which is why this foreach can use that type.
					foreach (KeyValuePair<string, object> item in this.DbConnectionParams)
						x.DbConnectionParams.Add(item.Key, item.Value);
				}

				// A new DirectoryInfo is built from the full path, so the copy points to the same
				// folder without sharing the source's DirectoryInfo instance.
				if (this.DirectoryConnectionParams != null)
					x.DirectoryConnectionParams = new DirectoryInfo(this.DirectoryConnectionParams.FullName);

				x.LoggingOn = this.LoggingOn;

				if (this.LoggerInfo != null)
					x.LoggerInfo = (BaseLoggerInfo)this.LoggerInfo.Clone();

                if (this.Credentials != null)
                    x.Credentials = (UpdateCredentials)this.Credentials.Clone();

                x.WorkingDir = this.WorkingDir;
                x.TempDir = this.TempDir;
                x.DynamicTempDir = this.DynamicTempDir;
                x.UpdateFilesDir = this.UpdateFilesDir;
                x.UseOutsideAccount = this.UseOutsideAccount;
                x.ConfigFile = this.ConfigFile;
                x.ZipDownload = this.ZipDownload;
                x.FileDownloadMode = this.FileDownloadMode;

                x.AutoCloseProgressForm = this.AutoCloseProgressForm;
                x.ShowSelectVersionDialog = this.ShowSelectVersionDialog;
                x.ShowTrayIcon = this.ShowTrayIcon;
                x.ProtectDbServerConfigParams = this.ProtectDbServerConfigParams;
				// Comparers and callbacks are copied by reference, so the clone and the source
				// share the same comparer objects and delegate targets.
				x.AppVersionComparer = this.AppVersionComparer;
				x.DbVersionComparer = this.DbVersionComparer;
				x.UpdateDescriptionMetadataFileName = this.UpdateDescriptionMetadataFileName;
				x.FilterUpdateVersionsCallback = this.FilterUpdateVersionsCallback;
				x.ParseUpdateDescriptionMetadataCallback = this.ParseUpdateDescriptionMetadataCallback;
				x.CreateUpdateFormCallback = this.CreateUpdateFormCallback;

				return x;
			}
			catch (Exception ex)
			{
				throw new Exception("Ошибка при клонировании параметров обновления.", ex);
			}
		}

		/// <summary>
		/// Сравниватель версий приложения
		/// </summary>
		public IComparer<string> AppVersionComparer;

		/// <summary>
		/// Сравниватель версии схемы бд
		/// </summary>
		public IComparer<string> DbVersionComparer;
		
		#endregion
	}
}
