using System;
using System.Collections;
using System.Collections.Generic;
using System.Xml.Serialization;
using System.Linq;
using System.IO;
using System.IO.Compression;
using System.Diagnostics;
using System.Web;
#if !NETCF
using System.ServiceModel;
#endif
using System.Data;
using System.Data.Common;
using System.Data.SqlClient;

using Allabex.WCF.Common;
using Allabex.WCF.UpdateService.Client;
using Allabex.WCF.UpdateService.Common;


namespace Allabex.ApplicationUpdate.Mono.DataServices
{
	public class UpdateDbService : IDisposable
	{
		private static readonly int downloadBufferSize = CommonConstants.DownloadBufferSize;

		public event EventHandler<DownloadFileProgressEventArgs> DownloadFileProgress;
		public event EventHandler<UploadFileProgressEventArgs> UploadFileProgress;

		private DbConnectionStringBuilder _connectionString;
		

		public UpdateDbService(string connString)
		{
			ConnectionString = new DbConnectionStringBuilder();
			ConnectionString.ConnectionString = connString;
			TryConnect();
		}

		public UpdateDbService(DbConnectionStringBuilder connParams)
		{
			ConnectionString = connParams;
			TryConnect();
		}

		#region Properties
		/// <summary>
		/// Строка подключения к БД
		/// </summary>
		public DbConnectionStringBuilder ConnectionString
		{
			get { return _connectionString; }
			set { _connectionString = value; }
		}

		/// <summary>
		/// Описание БД (источник данных и каталог)
		/// </summary>
		public string Database
		{
			get
			{
				if (ConnectionString != null)
					return string.Format("{0}, {1}", ConnectionString["data source"], ConnectionString["initial catalog"]);
				return "";
			}
		}
		#endregion

		//
		#region Database processing
		//

		/// <summary>
		/// Создать новое подключение к БД, тестово открыв и закрыв его. В случае ошибки поднимается ConnectionException
		/// </summary>
		public void TryConnect()
		{
			using(OpenConnection()) {}
		}

		/// <summary>
		/// Попытаться найти версию обновления
		/// </summary>
		/// <param name="appName">название приложения</param>
		/// <param name="version">версия приложения</param>
		/// <param name="versionID">Если возвращается True, то найденная версия</param>
		/// <returns>Возвращает True в случае успешного поиска</returns>
		public bool FindAppVersion(string appName, Version version, out int versionID)
		{
			versionID = 0;
			bool result = false;
			using(DbConnection conn = OpenConnection()) {
				try {
					string sqlText = "SELECT ID, VERSION FROM [dbo].[appupdate_APP] WHERE NAME=@name";
					using(DbCommand cmd = CreateCommand(sqlText, conn)) {
						AddNameParameter(cmd, appName);
						using(DbDataReader reader = cmd.ExecuteReader()) {
							if(reader.Read()) {
								// Нашли последнюю версию программы
								if(!reader.IsDBNull(1)) {
									string appVersion = reader.GetString(1);
									Version foundVersion;
									if(UpdateUtils.TryConvertToVersion(appVersion, out foundVersion, true) &&
										foundVersion == version)
									{
										versionID = reader.GetInt32(0);
										result = true;
									}
								}
								else {
									throw new Exception(
										"Поле [VERSION] в таблице [dbo].[appupdate_APP] не должно иметь значение NULL.");
								}
							}
						}
					}
				}
				catch(Exception e) {
					throw new Exception(string.Format(
						"Ошибка поиска версии {{{0}}} приложения '{1}' в БД \"{2}\".", version, appName, Database), e);
				}
			}
			return result;
		}

		/// <summary>
		/// Создать новую версию обновления приложения. Если приложение уже есть в БД, то обновляет
		/// сведения о его версии.
		/// После создания новой версии можно загрузить файлы обновления (<see cref="SaveUpdateItem"/>).
		/// </summary>
		/// <param name="appName">Название приложения</param>
		/// <param name="version">Версия обновления</param>
		/// <returns>ID созданной версии обновления</returns>
		public int CreateAppVersion(string appName, string version)
		{
			try {
				int recordID = 0;
				// Поищем обновление в БД и если найдем - обновим его, иначе создадим новое
				int verID = 0;
				using(DbConnection conn = OpenConnection()) {
					// находим приложение
					string sqlText = "SELECT ID FROM [dbo].[appupdate_APP] WHERE NAME=@name";
					using(DbCommand cmd = CreateCommand(sqlText, conn)) {
						AddNameParameter(cmd, appName);
						using(DbDataReader reader = cmd.ExecuteReader()) {
							if(reader.Read()) {
								recordID = reader.GetInt32(0);
								verID = recordID;
							}
						}
					}
					IDictionary values = new Hashtable();
					values.Add("@version", version);
					values.Add("@updated", DateTime.Now);
					values.Add("@admin", String.Format("{0}.{1}@{2}", Environment.UserDomainName, Environment.MachineName, Environment.UserName));
					if(verID > 0) {
						// обновляем
						sqlText = string.Format(
							"UPDATE [dbo].[appupdate_APP] SET VERSION=@version, UPDATED=@updated, ADMIN=@admin WHERE ID={0}", recordID);
						using(DbCommand cmd = CreateCommand(sqlText, conn)) {
							AddSqlParamsToCreateAppVersionCommand(cmd, values);
							// выполним запрос
							cmd.ExecuteNonQuery();
						}
					}
					else
					{
						//   вставляем
						sqlText = "INSERT INTO [dbo].[appupdate_APP] (NAME, VERSION, UPDATED, ADMIN) VALUES (@name, @version, @updated, @admin);"
							+ Environment.NewLine;
						// Выясняем ID вставленной записи через SCOPE_IDENTITY()
						sqlText += "SELECT SCOPE_IDENTITY();";
						using(DbCommand cmd = CreateCommand(sqlText, conn)) {
							// Добавить пораметры sql-запросу
							AddNameParameter(cmd, appName);
							AddSqlParamsToCreateAppVersionCommand(cmd, values);
							// выполним запрос
							object obj = cmd.ExecuteScalar();
							recordID = Convert.ToInt32(obj);
						}
					}
				}
				// запись найдена или создана новая, возвратим ее ID
				return recordID;
			}
			catch(Exception e) {
				throw new Exception(string.Format(
					"Ошибка создания в БД версии {{{0}}} приложения '{1}'.", version, appName), e);
			}
		}

		/// <summary>
		/// Обновить информацию о версии (VERSION, UPDATED, ADMIN), если приложение есть в БД.
		/// </summary>
		/// <param name="appName">Название приложения</param>
		/// <param name="version">Версия приложения</param>
		public void UpdateAppVersionInfo(string appName, string version)
		{
			try {
				int recordID = 0;
				// Поищем обновление в БД и если найдем - обновим его
				int verID = 0;
				using(DbConnection conn = OpenConnection()) {
					// находим приложение
					string sqlText = "SELECT ID FROM [dbo].[appupdate_APP] WHERE NAME=@name";
					using(DbCommand cmd = CreateCommand(sqlText, conn)) {
						AddNameParameter(cmd, appName);
						using(DbDataReader reader = cmd.ExecuteReader()) {
							if(reader.Read()) {
								recordID = reader.GetInt32(0);
								verID = recordID;
							}
						}
					}
					IDictionary values = new Hashtable();
					values.Add("@version", version);
					values.Add("@updated", DateTime.Now);
					values.Add("@admin", String.Format("{0}.{1}@{2}", Environment.UserDomainName, Environment.MachineName, Environment.UserName));
					if (verID > 0) {
						// обновляем
						sqlText = string.Format(
							"UPDATE [dbo].[appupdate_APP] SET VERSION=@version, UPDATED=@updated, ADMIN=@admin WHERE ID={0}", recordID);
						using(DbCommand cmd = CreateCommand(sqlText, conn)) {
							AddSqlParamsToCreateAppVersionCommand(cmd, values);
							// выполним запрос
							cmd.ExecuteNonQuery();
						}
					}
				}
			}
			catch(Exception e) {
				throw new Exception(string.Format(
					"Ошибка обновления в БД версии {{{0}}} приложения '{1}'.", version, appName), e);
			}
		}

		/// <summary>
		/// Добавить необходимые параметры для запроса добавления новой версии
		/// </summary>
		/// <param name="cmd">Данные запроса</param>
		/// <param name="values">Значения для запроса</param>
		private void AddSqlParamsToCreateAppVersionCommand(DbCommand cmd, IDictionary values)
		{
			SqlParameter parameter = new SqlParameter("@version", SqlDbType.NVarChar);
			parameter.Value = values["@version"];
			cmd.Parameters.Add(parameter);

			parameter = new SqlParameter("@updated", SqlDbType.DateTime);
			parameter.Value = values["@updated"];
			cmd.Parameters.Add(parameter);

			parameter = new SqlParameter("@admin", SqlDbType.NVarChar);
			parameter.Value = values["@admin"];
			cmd.Parameters.Add(parameter);
		}

		/// <summary>
		/// Добавить к запросу параметр @name (название приложения или файла)
		/// </summary>
		/// <param name="cmd">Данные запроса</param>
		/// <param name="name">Значение параметра</param>
		private void AddNameParameter(DbCommand cmd, string name)
		{
			SqlParameter parameter = new SqlParameter("@name", SqlDbType.NVarChar);
			parameter.Value = name ?? "";
			cmd.Parameters.Add(parameter);
		}

		/// <summary>
		/// Получить все доступные обновления для указанного приложения
		/// </summary>
		/// <param name="appName">Название приложения</param>
		/// <returns>Список версий</returns>
		public List<string> GetAvailableUpdateVersions(string appName)
		{
			List<string> avVersions = new List<string>();
			try
			{
				using(DbConnection conn = OpenConnection())
				{
					// находим приложение
					string sqlText = "SELECT VERSION FROM [dbo].[appupdate_APP] WHERE NAME=@name";
					using(DbCommand cmd = CreateCommand(sqlText, conn)) {
						AddNameParameter(cmd, appName);
						using(DbDataReader reader = cmd.ExecuteReader()) {
							if(reader.HasRows) {
								while(reader.Read()) {
									if(reader.IsDBNull(0))
										throw new Exception("Поле [VERSION] в таблице [dbo].[appupdate_APP] не должно иметь значение NULL.");
									string version = reader.GetString(0);
									avVersions.Add(version);
								}
							}
							else {
								throw new Exception(string.Format("Приложение '{0}' в БД \"{1}\" не найдено.", appName, Database));
							}
						}
					}
				}
			}
			catch (Exception e) {
				throw new Exception(string.Format("Ошибка при формировании списка доступных версий приложения '{0}'.", appName), e);
			}
			return avVersions;
		}

		/// <summary>
		/// Получить историю версий указанного приложения
		/// </summary>
		/// <param name="appName">Название приложения</param>
		/// <param name="version">Версия версия приложения, для которого требуется получить историю версий</param>
		/// <returns>История версий</returns>
		public VersionHistory GetVersionHistory(string appName, Version version)
		{
			VersionHistory versionHistory = new VersionHistory();
			try
			{
				using(DbConnection conn = OpenConnection())
				{
					// находим приложение
					int appID;
					if(FindAppVersion(appName, version, out appID))
					{
						// Получим историю, запись в БД приложения 
						string sqlText = string.Format("SELECT HISTORY FROM [dbo].[appupdate_APP] WHERE ID={0}", appID);
						using(DbCommand cmd = CreateCommand(sqlText, conn))
						{
							object obj = cmd.ExecuteScalar();
							if(obj != DBNull.Value)
								versionHistory.Text = (string)obj;
						}

						// Если история указана простым текстом - пробуем найти файлы истории
						if(string.IsNullOrEmpty(versionHistory.Text))
						{
							Dictionary<string, byte[]> historyFiles = new Dictionary<string, byte[]>();
							sqlText = string.Format(
								"SELECT NAME, SIZE, CONTENTS FROM [dbo].[appupdate_APPFILES] WHERE APP={0} AND NAME LIKE '{1}.%'",
								appID, Path.GetFileNameWithoutExtension(CommonConstants.HistoryFileName));
							using(DbCommand cmd = CreateCommand(sqlText, conn))
							{
								using(DbDataReader reader = cmd.ExecuteReader())
								{
									while(reader.Read())
									{
										string relativeName = reader.GetString(0);
										int fileSize = !reader.IsDBNull(1) ? reader.GetInt32(1) : 0;
										if(fileSize > 0)
										{
											byte[] buffer = new byte[fileSize];
											int bytesRead = (int)reader.GetBytes(2, 0, buffer, 0, fileSize);
											historyFiles.Add(relativeName, buffer);
										}
									}
								}
							}

							// если нашли какие-то файлы истории, выясним какой из них необходим для вывода пользователю
							string baseFileName = CommonConstants.HistoryFileName;
							if(historyFiles.ContainsKey(baseFileName))
							{
								versionHistory.FileName = baseFileName;
								versionHistory.FileContent = historyFiles[baseFileName];
							}
							else if(historyFiles.Count > 0)
							{
								versionHistory.FileName = historyFiles.FirstOrDefault().Key;
								versionHistory.FileContent = historyFiles.FirstOrDefault().Value;
							}
						}
					}
					else
					{
						throw new Exception(string.Format("Обновление {{{0}}} приложения '{1}' в БД \"{2}\" не найдено.",
							version, appName, Database));
					}
				}
			}
			catch(Exception e)
			{
				throw new Exception(
					string.Format("Ошибка при получении истории версий приложения '{0}'.", appName), e);
			}
			return versionHistory;
		}

		/// <summary>
		/// Получить список файлов, входящих в обновления указанной версии указанного приложения
		/// </summary>
		/// <param name="appName">Название приложения</param>
		/// <param name="version">Версия обновления</param>
		/// <returns>Список файлов и подкаталогов, входящих в обновление.</returns>
		public List<UpdateItemInfo> GetUpdateItems(string appName, Version version)
		{
			List<UpdateItemInfo> updateItems = new List<UpdateItemInfo>();
			try
			{
				using(DbConnection conn = OpenConnection())
				{
					// находим приложение
					int appID;
					if(FindAppVersion(appName, version, out appID))
					{
						string sqlText = string.Format(
							"SELECT NAME, SIZE, DATETIME, ATTRIBUTES, FILE_VERSION, CHECKSUM, IS_DIRECTORY FROM [dbo].[appupdate_APPFILES] WHERE APP={0}",
							appID);
						using(DbCommand cmd = CreateCommand(sqlText, conn)) {
							using(DbDataReader reader = cmd.ExecuteReader()) {
								while(reader.Read()) {
									UpdateItemInfo updateItem = new UpdateItemInfo();
									updateItem.Exists = true;
									updateItem.IsExternal = true;

									updateItem.RelativeName = !reader.IsDBNull(0) ? reader.GetString(0) : "";
									updateItem.Size = !reader.IsDBNull(1) ? reader.GetInt32(1) : 0;
									updateItem.LastWriteTime = !reader.IsDBNull(2) ? reader.GetDateTime(2) : DateTime.MinValue;
									updateItem.Attributes = !reader.IsDBNull(3) ?
										(FileAttributes)reader.GetInt32(3) : unchecked((FileAttributes)(-1)); // "неизменимое" значение атрибутов
									updateItem.Version = !reader.IsDBNull(4) ? UpdateUtils.ConvertToVersion(reader.GetString(4)) : null;
									updateItem.Checksum = !reader.IsDBNull(5) ? reader.GetString(5) : "";
									updateItem.IsDirectory = !reader.IsDBNull(6) ? reader.GetBoolean(6) : false;
									updateItem.IsFile = !updateItem.IsDirectory;

									updateItems.Add(updateItem);
								}
							}
						}
					}
					else {
						throw new Exception(string.Format("Обновление {{{0}}} приложения '{1}' в БД \"{2}\" не найдено.",
							version, appName, Database));
					}
				}
			}
			catch(Exception e)
			{
				throw new Exception(
					string.Format("Ошибка при формировании списка файлов, входящих в обновление версии {{{0}}} приложения '{1}'.",
						version, appName), e);
			}
			return updateItems;
		}

		
		/// <summary>
		/// Начинает транзакцию по получению файлов обновления. Проверяет, не захвачено ли обновление в БД
		/// </summary>
		/// <param name="appName">Название приложения</param>
		/// <param name="version">Версия обновления приложения</param>
		public void UpdateDownloadingBegin(string appName, Version version)
		{
			try
			{
				using(DbConnection conn = OpenConnection())
				{
					// находим приложение
					int appID;
					if(FindAppVersion(appName, version, out appID))
					{
						string sqlText = string.Format("SELECT IS_UPDATING FROM [dbo].[appupdate_APP] WHERE ID={0}", appID);
						using(DbCommand cmd = CreateCommand(sqlText, conn)) {
							object obj = cmd.ExecuteScalar();
							if(obj != DBNull.Value) {
								if((bool)obj)
									throw new Exception("Загрузка обновления в данный момент невозможна. Администратор обновляет приложение.");
							}
						}
					}
					else
					{
						throw new Exception(string.Format(
							"Обновление {{{0}}} приложения '{1}' в БД \"{2}\" не найдено.", version, appName, Database));
					}
				}
			}
			catch(Exception e)
			{
				throw new Exception("Ошибка в процедуре открытия транзакции загрузки файлов из БД.", e);
			}
		}

		/// <summary>
		/// Заканчивает транзакцию по получению файлов обновления
		/// </summary>
		/// <param name="appName">Название приложения</param>
		/// <param name="version">Версия обновления приложения</param>
		public void UpdateDownloadingEnd(string appName, Version version)
		{
		}

		/// <summary>
		/// Получить каталог (создать пустой каталог) или файл обновления
		/// </summary>
		/// <param name="updateItem">Запись в таблице файлов приложения, обозначающая загружаемый каталог или файл</param>
		/// <param name="downloadDir">Каталог, в который необходимо сохранить загружаемый каталог или файл</param>
		public void GetUpdateItem(string appName, Version version, UpdateItemInfo updateItem, string downloadDir)
		{
			if(updateItem.IsDirectory)
			{
				try
				{
					string path = CombineWithinDirectory(downloadDir, updateItem.RelativeName);

					// Создадим каталог, если его нет
					if(!Directory.Exists(path))
						Directory.CreateDirectory(path);

					// установим дату последней записи в каталог
					DirectoryInfo info = new DirectoryInfo(path);
					info.CreationTime = DateTime.Now;
					info.LastWriteTime = updateItem.LastWriteTime;

					// установим атрибуты для каталога
					// ReadOnly is not given to a folder: under Mono it takes away the folder's write
					// permission, and the files of the update could not be written into it.
					if(updateItem.Attributes.Has(FileAttributes.Hidden)) info.Attributes |= FileAttributes.Hidden;
				}
				catch(Exception e)
				{
					throw new Exception(string.Format(
						"Ошибка при обработке каталога \"{0}\".", updateItem.RelativeName), e);
				}
			}
			else if(updateItem.IsFile)
			{
				GetUpdateFile(appName, version, updateItem, downloadDir);
			}
			else
			{
				throw new ArgumentException(string.Format(
					"Сущность обновления '{0}' не является ни каталогом, ни файлом.", updateItem.RelativeName));
			}
		}

		/// <summary>
		/// Получить файл обновления
		/// </summary>
		/// <param name="appName">Название приложения</param>
		/// <param name="version">Версия обновления приложения</param>
		/// <param name="fileInfo">Запись в таблице файлов приложения, обозначающая загружаемый файл</param>
		/// <param name="downloadDir">Каталог, в который необходимо сохранить файл</param>
		public void GetUpdateFile(string appName, Version version, UpdateItemInfo fileInfo, string downloadDir)
		{
			string fileName = fileInfo.RelativeName;
			try
			{
				// Флаг, в случае его установки в True, требует остановки процедуры загрузки файла
				// Устанавливается в обработчике подписки на progressEvent
				bool cancel = false;

				int fileSize;
				byte[] buffer;
				string filePath = CombineWithinDirectory(downloadDir, fileName);
				long totalBytesRead = 0;
				
				FileInfo fileInfoDisc = new FileInfo(filePath);

				// [1] получаем содержимое файла из БД в buffer
				int appID;
				using(DbConnection conn = OpenConnection()) {
					// находим приложение
					if(FindAppVersion(appName, version, out appID)) {
						// Проверим, не идет ли обновление
						CheckLockedFiles(appID, conn);

						// дополним выбор в БД
						string sqlText = string.Format("SELECT SIZE, CONTENTS FROM [dbo].[appupdate_APPFILES] WHERE APP={0} AND NAME=@name",
							appID);
						using(DbCommand cmd = CreateCommand(sqlText, conn))
						{
							AddNameParameter(cmd, fileName);
							using(DbDataReader reader = cmd.ExecuteReader()) {
								if(reader.Read()) {

									// извлечем данные из таблицы CONTENTS
									fileSize = !reader.IsDBNull(0) ? reader.GetInt32(0) : 0;
									buffer = new byte[fileSize];
									int bytesRead = (int)reader.GetBytes(1, 0, buffer, 0, fileSize);

									if(bytesRead != fileSize)
										throw new Exception(string.Format(
											"Размер загруженных из БД данных ({0} байт) не совпадает с указанным размером файла ({1} байт).", bytesRead, fileSize));
								}
								else {
									throw new Exception(string.Format(
										"Загружаемый файл \"{0}\" в БД не найден.", fileName));
								}
							}
						}
					}
					else
					{
						throw new Exception(string.Format(
							"Обновление {{{0}}} приложения '{1}' в БД \"{2}\" не найдено.", version, appName, Database));
					}
				}

				// сделаем необходимые проверки перед сохранением файла с диск
				if(fileInfoDisc.Exists)
					fileInfoDisc.Attributes = FileAttributes.Normal;

				// создаем каталог, если его нет
				string dir = Path.GetDirectoryName(filePath);
				if(!Directory.Exists(dir)) Directory.CreateDirectory(dir);

				// [2] создадим новый файл на диске (по возможности перезапишем старый)
				using(MemoryStream reader = new MemoryStream(buffer))
				{
					using(FileStream fileStream = File.Create(filePath))
					{
						// скопируем данные в файл
						do
						{
							byte[] part = new byte[downloadBufferSize];
							int bytesRead = reader.Read(part, 0, downloadBufferSize);
							totalBytesRead += bytesRead;
							if(bytesRead == 0) {
								// кончились данные
								break;
							}
							fileStream.Write(part, 0, bytesRead);
							// Оповещаем об этом событии
							if(DownloadFileProgress != null)
							{
								try
								{
									DownloadFileProgressEventArgs e = new DownloadFileProgressEventArgs(fileName, fileSize, fileSize, bytesRead, totalBytesRead);
									DownloadFileProgress(this, e);
									cancel = e.Cancel;
								}
								catch(Exception exc)
								{
									Debug.WriteLine(exc.ToString());
								}
							}
						}
						while(!cancel);
					}
				}

				// [3] обновим атрибуты файла
				fileInfoDisc.Refresh();
				if(cancel)
				{
					// если загрузка отменена - удаляем файл в случае его неполной загрузки
					if(fileInfoDisc.Exists) fileInfoDisc.Delete();
				}
				else
				{
					// если все в норме (т.е. была произведена полная загрузка файла),
					// проверяем размер записанных данных
					if(fileInfoDisc.Length != fileSize)
						throw new Exception(string.Format(
							"Размер загруженного файла ({0} байт) не совпадает с размером исходного файла ({1} байт).", fileInfoDisc.Length, fileSize));

					// обновляем сведения о файле (атрибуты, дату изменения)
					if(fileInfoDisc.Exists)
					{
						// установим дату последней записи в файл
						fileInfoDisc.CreationTime = DateTime.Now;
						if(fileInfo.LastWriteTime != DateTime.MinValue)
							fileInfoDisc.LastWriteTime = fileInfo.LastWriteTime;

						// установим атрибуты
						if(fileInfo.Attributes.Has(FileAttributes.ReadOnly))
							fileInfoDisc.Attributes |= FileAttributes.ReadOnly;
						if(fileInfo.Attributes.Has(FileAttributes.Hidden))
							fileInfoDisc.Attributes |= FileAttributes.Hidden;
					}
				}
			}
			catch(Exception e)
			{
				throw new Exception(string.Format("Ошибка при загрузке файла \"{0}\".", fileName), e);
			}
		}
		
		/// <summary>
		/// Начинает транзакцию по сохранению файлов обновления в БД. Устанавливает захват обновления.
		/// </summary>
		/// <param name="appName"></param>
		/// <param name="version"></param>
		public void UpdateUploadingBegin(string appName, Version version)
		{
			try
			{
				using(DbConnection conn = OpenConnection())
				{
					int appID;
					if(FindAppVersion(appName, version, out appID))
					{
						CheckLockedFiles(appID, conn);

						string sqlText = string.Format(
							"UPDATE [dbo].[appupdate_APP] SET IS_UPDATING=@isUpdating WHERE ID={0}", appID);
						using(DbCommand cmd = CreateCommand(sqlText, conn))
						{
							SqlParameter parameter = new SqlParameter("@isUpdating", SqlDbType.Bit);
							parameter.Value = true;
							cmd.Parameters.Add(parameter);
							cmd.ExecuteNonQuery();
						}
					}
					else
					{
						throw new Exception(string.Format(
							"Обновление {{{0}}} приложения '{1}' в БД \"{2}\" не найдено.", version, appName, Database));
					}
				}
			}
			catch(Exception e)
			{
				throw new Exception("Ошибка в процедуре открытия транзакции загрузки файлов в БД.", e);
			}
		}

		/// <summary>
		/// Заканчивает транзакцию по сохранению файлов обновления в БД. Сбрасывает захват в БД
		/// </summary>
		/// <param name="appName">Название обновляемого приложения</param>
		/// <param name="version">Версия приложения</param>
		public void UpdateUploadingEnd(string appName, Version version)
		{
			try
			{
				using(DbConnection conn = OpenConnection())
				{
					int appID;
					if(FindAppVersion(appName, version, out appID))
					{
						string sqlText = string.Format(
							"UPDATE [dbo].[appupdate_APP] SET IS_UPDATING=@isUpdating WHERE ID={0}", appID);
						using(DbCommand cmd = CreateCommand(sqlText, conn))
						{
							SqlParameter parameter = new SqlParameter("@isUpdating", SqlDbType.Bit);
							parameter.Value = DBNull.Value;
							cmd.Parameters.Add(parameter);
							cmd.ExecuteNonQuery();
						}
					}
					else
					{
						throw new Exception(string.Format(
							"Обновление {{{0}}} приложения '{1}' в БД \"{2}\" не найдено.", version, appName, Database));
					}
				}
			}
			catch(Exception e)
			{
				throw new Exception("Ошибка в процедуре закрытия транзакции загрузки файлов из БД.", e);
			}
		}

		
		/// <summary>
		/// Проверяет, можно ли осуществить загрузку файлов обновления в указанный проект
		/// </summary>
		private void CheckLockedFiles(int appID, DbConnection conn)
		{
			string sqlText =
				string.Format("SELECT IS_UPDATING FROM [dbo].[appupdate_APP] WHERE ID={0}", appID);
			using(DbCommand cmd = CreateCommand(sqlText, conn)) {
				object obj = cmd.ExecuteScalar();
				if(obj != DBNull.Value) {
					if((bool)obj)
						throw new Exception("Загрузка обновления в данный момент невозможна. Администратор обновляет приложение.");
				}
			}
		}
		


		/// <summary>
		/// Сохранить информацию о файле обновления, получая данные из файла и сохраняя их в БД.
		/// 
		/// Перед выполнением метода необходимо выполить вызов метода <see cref="UpdateUploadingBegin"/>, который
		/// обеспечивает определение существования указанной версии обновления и установку захвата
		/// обновления.
		/// 
		/// После выполнения метода <see cref="SaveUpdateItem"/> необходимо выполить вызов метода <see cref="UpdateUploadingEnd"/>, который
		/// обеспечивает закрытие операции и освобождение захвата в БД
		/// </summary>
		/// <param name="appName">Заголовок обновляемого проекта</param>
		/// <param name="version">Версия обновления обновляемого проекта</param>
		/// <param name="updateItem">Запись в таблице файлов обновления, обозначающая загружаемый файл или каталог</param>
		/// <param name="rewrite">Не используется</param>
		/// <param name="zip">Указывает, передается ли файл в сжатом состоянии</param>
		public void SaveUpdateItem(string appName, string version, UpdateItemInfo updateItem, bool zip, bool rewrite)
		{
			// Флаг, в случае его установки в True, требует остановки процедуры загрузки файла
			// Устанавливается в обработчике подписки на progressEvent
			bool cancel = false;

			// [1] Найдем обновление в БД
			int appID;
			if(!FindAppVersion(appName, UpdateUtils.ConvertToVersion(version), out appID))
				throw new Exception(string.Format(
					"Обновление {{{0}}} приложения '{1}' в БД \"{2}\" не найдено.", version, appName, Database));

			if(updateItem.IsDirectory)
			{
				// [2] создадим новый каталог в БД
				string fileName = updateItem.RelativeName;
				try
				{
					using(DbConnection conn = OpenConnection())
					{
						string sqlText;
						if(updateItem.Exists)
							sqlText = string.Format(
								"UPDATE [dbo].[appupdate_APPFILES] SET DATETIME=@dateTime, ATTRIBUTES=@attributes, IS_DIRECTORY=@isDirectory, UPDATED=@updated WHERE APP={0} AND NAME=@name",
								appID);
						else
							sqlText = string.Format(
								"INSERT INTO [dbo].[appupdate_APPFILES] (APP, NAME, DATETIME, ATTRIBUTES, IS_DIRECTORY, UPDATED) VALUES ({0}, @name, @dateTime, @attributes, @isDirectory, @updated)",
								appID);

						using(DbCommand cmd = CreateCommand(sqlText, conn))
						{
							AddNameParameter(cmd, fileName);

							SqlParameter parameter;

							parameter = new SqlParameter("@dateTime", SqlDbType.DateTime);
							parameter.Value = updateItem.LastWriteTime;
							cmd.Parameters.Add(parameter);

							parameter = new SqlParameter("@attributes", SqlDbType.Int);
							parameter.Value = (updateItem.Attributes != unchecked((FileAttributes)(-1))) ? (object)(int)updateItem.Attributes : DBNull.Value;
							cmd.Parameters.Add(parameter);

							parameter = new SqlParameter("@isDirectory", SqlDbType.Bit);
							parameter.Value = updateItem.IsDirectory;
							cmd.Parameters.Add(parameter);

							parameter = new SqlParameter("@updated", SqlDbType.DateTime);
							parameter.Value = DateTime.Now;
							cmd.Parameters.Add(parameter);
							
							cmd.ExecuteNonQuery();
						}
					}
				}
				catch(Exception e)
				{
					throw new Exception(string.Format(
						"Ошибка при обработке каталога \"{0}\".", fileName), e);
				}
			}
			else if(updateItem.IsFile)
			{
				string relativePath = updateItem.RelativeName;
				string fileName = updateItem.Path;
				try
				{
					// [3] создадим новый файл в БД
					if(File.Exists(fileName))
					{
						using(DbConnection conn = OpenConnection())
						{
							string sqlText;
							if(updateItem.Exists)
								sqlText = string.Format(
									"UPDATE [dbo].[appupdate_APPFILES] SET CONTENTS=@fileContent, SIZE=@fileSize, DATETIME=@dateTime, ATTRIBUTES=@attributes, FILE_VERSION=@fileVersion, CHECKSUM=@checksum, ZIP=@zip, UPDATED=@updated WHERE APP={0} AND NAME=@name",
									appID);
							else
								sqlText = 
									string.Format(
									"INSERT INTO [dbo].[appupdate_APPFILES] (APP, NAME, CONTENTS, SIZE, DATETIME, ATTRIBUTES, FILE_VERSION, CHECKSUM, ZIP, UPDATED) VALUES ({0}, @name, @fileContent, @fileSize, @dateTime, @attributes, @fileVersion, @checksum, @zip, @updated)",
									appID);

							using(DbCommand cmd = CreateCommand(sqlText, conn))
							{
								AddNameParameter(cmd, relativePath);

								SqlParameter parameter;

								parameter = new SqlParameter("@fileContent", SqlDbType.Image); // для MSSQL
								parameter.Value = File.ReadAllBytes(fileName);
								cmd.Parameters.Add(parameter);

								parameter = new SqlParameter("@fileSize", SqlDbType.Int);
								parameter.Value = (int)updateItem.Size;
								cmd.Parameters.Add(parameter);

								parameter = new SqlParameter("@dateTime", SqlDbType.DateTime);
								parameter.Value = (updateItem.LastWriteTime != DateTime.MinValue) ? (object)updateItem.LastWriteTime : DBNull.Value;
								cmd.Parameters.Add(parameter);

								parameter = new SqlParameter("@attributes", SqlDbType.Int);
								parameter.Value = (updateItem.Attributes != unchecked((FileAttributes)(-1))) ? (object)(int)updateItem.Attributes : DBNull.Value;
								cmd.Parameters.Add(parameter);

								parameter = new SqlParameter("@fileVersion", SqlDbType.NVarChar);
								parameter.Value = (updateItem.Version == null) ? DBNull.Value : (object)updateItem.Version.ToString();
								cmd.Parameters.Add(parameter);

								parameter = new SqlParameter("@checksum", SqlDbType.NVarChar);
								parameter.Value = string.IsNullOrEmpty(updateItem.Checksum) ? DBNull.Value : (object)updateItem.Checksum;
								cmd.Parameters.Add(parameter);

								parameter = new SqlParameter("@zip", SqlDbType.Bit);
								parameter.Value = (zip == false) ? DBNull.Value : (object)true;
								cmd.Parameters.Add(parameter);

								parameter = new SqlParameter("@updated", SqlDbType.DateTime);
								parameter.Value = DateTime.Now;
								cmd.Parameters.Add(parameter);

								// [4] обновим данные в таблице
								cmd.ExecuteNonQuery();

								// Оповещаем об этом событии
								if(UploadFileProgress != null)
								{
									try
									{
										UploadFileProgressEventArgs e = new UploadFileProgressEventArgs(relativePath, updateItem.Size,
											updateItem.Size, (int)updateItem.Size, updateItem.Size);

										UploadFileProgress(this, e);
										cancel = e.Cancel;
									}
									catch(Exception exc)
									{
										Debug.WriteLine(exc.ToString());
									}
								}
							}
						}
					}
					else
					{
						throw new Exception(string.Format("Загружаемый файл \"{0}\" не найден.", fileName));
					}
				}
				catch(Exception e)
				{
					throw new Exception(string.Format("Ошибка при загрузке файла \"{0}\".", relativePath), e);
				}
			}
			else
			{
				throw new ArgumentException("Сущность обновления не является ни каталогом, ни файлом.");
			}
		}

		
		#endregion


		#region IDisposable Members

		public void Dispose()
		{
			DownloadFileProgress = null;
			UploadFileProgress = null;
		}

		#endregion


		#region Private methods

		private DbConnection OpenConnection()
		{
			try {
				ConnectionString.Remove("Data Source Type");
				DbConnection conn = new SqlConnection(ConnectionString.ConnectionString);
				conn.Open();
				return conn;
			}
			catch(Exception e) {
				string sqlMessage = string.Format("Не удалось подключиться к БД: \"{0}\".", Database);
				throw new ConnectionException(sqlMessage, e);
			}
		}
		private static string CombineWithinDirectory(string baseDir, string relativeName)
		{
			string combined = Path.Combine(baseDir, relativeName);
			string basePath = Path.GetFullPath(string.IsNullOrEmpty(baseDir) ? "." : baseDir)
				.TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar);
			string fullPath = Path.GetFullPath(string.IsNullOrEmpty(combined) ? "." : combined)
				.TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar);
			if(!string.Equals(fullPath, basePath, StringComparison.OrdinalIgnoreCase) &&
				!fullPath.StartsWith(basePath + Path.DirectorySeparatorChar, StringComparison.OrdinalIgnoreCase))
				throw new ArgumentException(string.Format(
					"Путь \"{0}\" выходит за пределы каталога \"{1}\".", relativeName, baseDir));
			return combined;
		}
		private DbCommand CreateCommand(string cmdText, DbConnection conn)
		{
			return new SqlCommand(cmdText, (SqlConnection)conn);
		}
		private DbDataAdapter GetDataAdapter(DbCommand selectCmd)
		{
			return new SqlDataAdapter((SqlCommand)selectCmd);
		}

		#endregion
	}
}
