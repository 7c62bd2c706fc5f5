using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.IO;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Allabex.DbClient;
using Allabex.SetupSrv.DbUpdate.Lib.Interfaces;
using Allabex.SetupSrv.DbUpdate.Lib.Models;
using Allabex.SetupSrv.DbUpdate.Lib.Objects;

namespace Allabex.SetupSrv.DbUpdate.Lib.DbAccess
{
    /// <summary>
    /// Base for the engine-specific command sets. Members that throw NotImplementedException must
    /// be overridden by a subclass before they are called. Members that return a neutral value
    /// (false, an empty DataSet, default) work without an override.
    /// </summary>
    public class BaseCommands : IDbCommands
    {
        /// <summary>
        /// Resolved again on every pass-through call with DataSourceType, so each call goes to the
        /// access layer for this instance's engine.
        /// </summary>
        protected readonly DbAccessProvider DbAccessProvider;
        protected readonly DataSourceTypes DataSourceType;
        /// <summary>
        /// Per-instance cache. Values stored here are reused for the lifetime of this object, so
        /// one instance should serve one server.
        /// </summary>
        protected CommandsCache Cache;
        /// <summary>
        /// Retry limit shared by the reconnect loops. Because they check "attempts &gt;
        /// ConnectAttempts", a command is tried up to five times, with four one-second waits
        /// between tries.
        /// </summary>
        protected const int ConnectAttempts = 3;

        /// <summary>
        /// Protected because the base cannot build commands, connections or parameters on its own;
        /// only subclasses are created.
        /// </summary>
        protected BaseCommands(DbAccessProvider dbAccessProvider, DataSourceTypes dataSourceType)
        {
            this.DbAccessProvider = dbAccessProvider;
            this.DataSourceType = dataSourceType;
            // Starts empty, so the first calls to GetOsBackSlashAsync and GetDataPathAsync query
            // the server.
            this.Cache = new CommandsCache();
        }

        public string LastError { get; set; }

        public virtual event OnLogWrite LogWriteEvent;

        public virtual event OnSetStatus SetStatusEvent;

        /// <summary>
        /// Always sends false as the second event argument.
        /// </summary>
        protected void LogWrite(string value)
        {
            this.LogWriteEvent?.Invoke(value, false);
        }

        /// <summary>
        /// Silently does nothing when no handler is attached.
        /// </summary>
        protected void SetStatus(string value)
        {
            this.SetStatusEvent?.Invoke(value);
        }

        /// <summary>
        /// Used by UseDatabaseAsync as the fallback database when no name is given.
        /// </summary>
        public string GetMasterDatabase()
        {
            return this.DbAccessProvider.ResolveDbAccess(this.DataSourceType).GetMasterDatabase();
        }

        public virtual DbConnection GetConnection(string connectionString)
        {
            throw new NotImplementedException();
        }

        public virtual DbCommand GetCommand(string cmdText, DbConnection connection, DbTransaction transaction = null, params DbParameter[] parameters)
        {
            throw new NotImplementedException();
        }

        public virtual DbParameter GetParameter(string name, object value)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Returns the path separator of the server's OS, not the local one. The result is queried
        /// once and cached.
        /// </summary>
        public async Task<string> GetOsBackSlashAsync(ConnectionSettings connectionSettings, DbConnection connection, CancellationToken cancellationToken = default)
        {
            // A null or empty cached value means not yet resolved, so the server is queried.
            if (string.IsNullOrEmpty(this.Cache.ServerOsBackSlash))
            {
                // The default is "/". It is cached only after the query completes, so any OS name
                // other than exactly "windows" (case-sensitive) keeps it.
                var backSlash = "/";
                // Requires GetServerOsNameAsync to be overridden; the base version throws before a
                // separator is cached.
                if (await this.GetServerOsNameAsync(connectionSettings, connection, cancellationToken).ConfigureAwait(false) == "windows")
                {
                    backSlash = "\\";
                }
                this.Cache.ServerOsBackSlash = backSlash;
            }
            return this.Cache.ServerOsBackSlash;
        }

        /// <summary>
        /// Удаление бд с сервера.
        /// </summary>
        /// <param name="connectionSettings">Настройки подключения.</param>
        /// <param name="dbName">Имя удаляемой бд.</param>
        /// <param name="cancellationToken">Token to cancel the operation.</param>
        public virtual Task DeleteDatabaseAsync(ConnectionSettings connectionSettings, string dbName, CancellationToken cancellationToken = default)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Информация о dbms.
        /// </summary>
        /// <param name="connectionSettings">Настройки подключения.</param>
        /// <param name="connection">Соединение с СУБД.</param>
        /// <param name="cancellationToken">Token to cancel the operation.</param>
        /// <returns>Информация о dbms.</returns>
        public virtual Task<string> GetDbmsInfoAsync(ConnectionSettings connectionSettings, DbConnection connection, CancellationToken cancellationToken = default)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Список баз данных.
        /// </summary>
        /// <param name="connectionSettings">Настройки подключения.</param>
        /// <param name="dbConnection">Соединение с СУБД.</param>
        /// <param name="cancellationToken">Token to cancel the operation.</param>
        /// <returns>Список БД.</returns>
        public virtual Task<List<DatabaseItem>> GetDatabaseListAsync(ConnectionSettings connectionSettings, DbConnection dbConnection, CancellationToken cancellationToken = default)
        {
            throw new NotImplementedException();
        }

        public virtual Task<int> GetDbTypeAsync(ConnectionSettings connectionSettings, DbConnection connection, CancellationToken cancellationToken = default)
        {
            throw new NotImplementedException();
        }

        public virtual Task<string> GetDbVersionAsync(ConnectionSettings connectionSettings, DbConnection connection, CancellationToken cancellationToken = default)
        {
            throw new NotImplementedException();
        }

        public virtual Task<string> GetDbBuildAsync(ConnectionSettings connectionSettings, DbConnection connection, CancellationToken cancellationToken = default)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Проверка на gis-таблицу описания обновлений.
        /// </summary>
        /// <param name="connectionSettings">Настройки подключения.</param>
        /// <param name="connection">Соединение с СУБД.</param>
        /// <param name="cancellationToken">Token to cancel the operation.</param>
        /// <returns>True - если БД - GIS, в противном случае False.</returns>
        public virtual Task<bool> IsGisAsync(ConnectionSettings connectionSettings, DbConnection connection, CancellationToken cancellationToken = default)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Проверка РМС.
        /// </summary>
        /// <param name="connectionSettings">Настройки подключения.</param>
        /// <param name="connection">Соединение с СУБД.</param>
        /// <param name="cancellationToken">Token to cancel the operation.</param>
        /// <returns>True - если БД - РМС, в противном случае False.</returns>
        public virtual Task<bool> IsRmsAsync(ConnectionSettings connectionSettings, DbConnection connection, CancellationToken cancellationToken = default)
        {
            throw new NotImplementedException();
        }

        public virtual Task<bool> DropSetupSrvMsgAsync(ConnectionSettings connectionSettings, DbConnection connection, CancellationToken cancellationToken = default)
        {
            throw new NotImplementedException();
        }

        public virtual Task<bool> CreateSetupSrvMsgAsync(ConnectionSettings connectionSettings, DbConnection connection, CancellationToken cancellationToken = default)
        {
            throw new NotImplementedException();
        }

        public virtual Task<List<string>> GetSetupSrvMsgAsync(ConnectionSettings connectionSettings, DbConnection connection, string dbName, CancellationToken cancellationToken = default)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Инициализация таблиц описания обновлений.
        /// </summary>
        /// <param name="connectionSettings">Настройки подключения.</param>
        /// <param name="connection">Соединение с СУБД.</param>
        /// <param name="cancellationToken">Token to cancel the operation.</param>
        /// <returns>True при успехе.</returns>
        public virtual Task<bool> InitSysUpdateAsync(ConnectionSettings connectionSettings, DbConnection connection, CancellationToken cancellationToken = default)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Проверка наличия таблицы описания обновлений.
        /// </summary>
        /// <param name="connectionSettings">Настройки подключения.</param>
        /// <param name="connection">Соединение с СУБД.</param>
        /// <param name="cancellationToken">Token to cancel the operation.</param>
        /// <returns>True - если таблица есть, в противном случае False.</returns>
        public virtual Task<bool> IsSysUpdateAsync(ConnectionSettings connectionSettings, DbConnection connection, CancellationToken cancellationToken = default)
        {
            throw new NotImplementedException();
        }

        public virtual Task<bool> UpdateScriptStatusAsync(ConnectionSettings connectionSettings, DbConnection connection, UpdateScript script, UpdateScript.ScriptStatus scriptState, string packageBuild, int goCount, string taskId, string packId, CancellationToken cancellationToken = default)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Статус скрипта.
        /// </summary>
        /// <param name="connectionSettings">Настройки подключения.</param>
        /// <param name="connection">Соединение с СУБД.</param>
        /// <param name="script">Скрипт обновления.</param>
        /// <param name="packageBuild">Версия пакета.</param>
        /// <param name="packId">Идентификатор пакета обновлений.</param>
        /// <param name="checkHash">Проверить hash.</param>
        /// <param name="cancellationToken">Token to cancel the operation.</param>
        /// <returns>Статус скрипта.</returns>
        public Task<UpdateScript.ScriptStatus> GetScriptStatusAsync(
            ConnectionSettings connectionSettings, DbConnection connection,
            UpdateScript script, string packageBuild, string packId, bool checkHash, CancellationToken cancellationToken = default)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Статус скрипта.
        /// </summary>
        /// <param name="connectionSettings">Настройки подключения.</param>
        /// <param name="connection">Соединение с СУБД.</param>
        /// <param name="script">Скрипт обновления.</param>
        /// <param name="pack">пакет обновлений.</param>
        /// <param name="cancellationToken">Token to cancel the operation.</param>
        /// <returns>Статус скрипта.</returns>
        public virtual Task<UpdateScript.ScriptStatus> GetScriptStatusAsync(ConnectionSettings connectionSettings, DbConnection connection, UpdateScript script, UpdatePackage pack, CancellationToken cancellationToken = default)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Получить значение GoCount скрипта из таблицы статусов.
        /// </summary>
        /// <param name="connectionSettings">Настройки подключения.</param>
        /// <param name="connection">Соединение с СУБД.</param>
        /// <param name="script">Скрипт обновления.</param>
        /// <param name="packageBuild">Номер версии пакета.</param>
        /// <param name="cancellationToken">Token to cancel the operation.</param>
        public virtual Task<int> GetScriptGoCountAsync(ConnectionSettings connectionSettings, DbConnection connection, UpdateScript script, string packageBuild, CancellationToken cancellationToken = default)
        {
            throw new NotImplementedException();
        }

        public virtual Task<bool> SetScriptStatusAsync(ConnectionSettings connectionSettings, DbConnection connection, UpdateScript script, UpdateScript.ScriptStatus scriptStatus, string packageBuild, int goCount, string taskId, string packId, CancellationToken cancellationToken = default)
        {
            throw new NotImplementedException();
        }

        public virtual Task<bool> IsSysUpdateDesc(ConnectionSettings connectionSettings, DbConnection connection, CancellationToken cancellationToken = default)
        {
            throw new NotImplementedException();
        }

        public virtual Task<bool> IsSysUpdateLogAsync(ConnectionSettings connectionSettings, DbConnection connection, CancellationToken cancellationToken = default)
        {
            throw new NotImplementedException();
        }

        public virtual Task<bool> CopyStructSysUpdateDescAsync(ConnectionSettings connectionSettings, DbConnection connection, CancellationToken cancellationToken = default)
        {
            throw new NotImplementedException();
        }

        public virtual Task<bool> HeadInsertSysUpdateDescAsync(ConnectionSettings connectionSettings, DbConnection connection, string taskId, string packId, string desc, string version, string build, bool state, string packName, CancellationToken cancellationToken = default)
        {
            throw new NotImplementedException();
        }

        public virtual Task<bool> DataInsertSysUpdateDescDataAsync(ConnectionSettings connectionSettings, DbConnection connection, string taskId, string packId, CancellationToken cancellationToken = default)
        {
            throw new NotImplementedException();
        }

        public virtual Task<bool> LogInsertSysUpdateDescDataAsync(ConnectionSettings connectionSettings, DbConnection connection, string taskId, string packId, string logData, int state, CancellationToken cancellationToken = default)
        {
            throw new NotImplementedException();
        }

        public virtual Task<List<string>> SplitScriptAsync(string scriptText, bool endOfFile, CancellationToken cancellationToken = default)
        {
            throw new NotImplementedException();
        }

        public virtual Task<bool> ShrinkLogsAsync(ConnectionSettings connectionSettings, DbConnection connection, CancellationToken cancellationToken = default)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Узнать идентификатор пользователя bd
        /// </summary>
        /// <param name="connectionSettings">Настройки подключения.</param>
        /// <param name="connection">Соединение с СУБД.</param>
        /// <param name="cancellationToken">Token to cancel the operation.</param>
        /// <returns>Идентификатор.</returns>
        public virtual Task<string> GetUidAsync(ConnectionSettings connectionSettings, DbConnection connection, CancellationToken cancellationToken = default)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Проверка на бд администратора.
        /// </summary>
        /// <param name="connectionSettings">Настройки подключения.</param>
        /// <param name="connection">Соединение с СУБД.</param>
        /// <param name="name">Логин пользователя.</param>
        /// <param name="cancellationToken">Token to cancel the operation.</param>
        /// <returns>True - если администратор, в противном случае False.</returns>
        public virtual Task<bool> IsAdminAsync(ConnectionSettings connectionSettings, DbConnection connection, string name, CancellationToken cancellationToken = default)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Рекомендации по настройке соединения для СУБД.
        /// </summary>
        /// <param name="connectionSettings">Настройки подключения.</param>
        /// <param name="connection">Соединение с СУБД.</param>
        /// <param name="username">Имя пользователя.</param>
        /// <param name="cancellationToken">Token to cancel the operation.</param>
        public virtual Task<bool> TuneConnectionAsync(ConnectionSettings connectionSettings, DbConnection connection, string username, CancellationToken cancellationToken = default)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Создание таблицы с описанием полей.
        /// </summary>
        /// <param name="connectionSettings">Настройки подключения.</param>
        /// <param name="connection">Соединение с СУБД.</param>
        /// <param name="tmpTableName">Имя временной таблицы.</param>
        /// <param name="metaFile">Описание полей файла .mdf.</param>
        /// <param name="cancellationToken">Токен отмены.</param>
        /// <returns>Идентификатор будущей таблицы (путь).</returns>
        public virtual Task<string> PrepareExportClientFileAsync(ConnectionSettings connectionSettings, DbConnection connection, string tmpTableName, ClientMeta metaFile, CancellationToken cancellationToken = default)
        {
            throw new NotImplementedException();
        }

        /// <param name="connectionSettings">Настройки подключения.</param>
        /// <param name="connection">Соединение с СУБД.</param>
        /// <param name="tmpTableName">Полное имя временной таблицы.</param>
        /// <param name="metaFile">Описание полей файла .mdf.</param>
        /// <param name="cancellationToken">Токен отмены.</param>
        public virtual Task<bool> FinishExportClientFileAsync(ConnectionSettings connectionSettings, DbConnection connection, string tmpTableName, ClientMeta metaFile, CancellationToken cancellationToken = default)
        {
            throw new NotImplementedException();
        }

        public virtual Task<bool> ExportClientFileAsync(ConnectionSettings connectionSettings, DbConnection connection, UpdateFile metaFile, string path, string tmpTableName, string id, CancellationToken cancellationToken = default)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Импорт из mdf/mdk/zip-файлов.
        /// </summary>
        public virtual Task<bool> ImportDataFromMAsync(UpdateTask updateTask, DbConnection connection, string curDir, UpdateScript script, CancellationToken cancellationToken = default)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Импорт из csv-файлов.
        /// </summary>
        /// <param name="updateTask">Задание обновления.</param>
        /// <param name="connection">Соединение с базой данных.</param>
        /// <param name="curDir">Текущая директория.</param>
        /// <param name="script">Скрипт обновлений.</param>
        /// <param name="cancellationToken">Токен отмены.</param>
        /// <returns>True - импорт удачен, в противном слуае - false.</returns>
        public virtual Task<bool> ImportDataFromPAsync(UpdateTask updateTask, DbConnection connection, string curDir, UpdateScript script, CancellationToken cancellationToken = default)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Запущена ли программа на сервере.
        /// </summary>
        /// <param name="connectionSettings">Настройки подключения.</param>
        /// <param name="connection">Соединение с СУБД.</param>
        /// <param name="behavior">Поведение (инициализировать/освободить память)</param>
        /// <param name="cancellationToken">Токен отмены.</param>
        /// <returns>True - если программа запущена удаленно, иначе FALSE.</returns>
        public virtual Task<bool> IsRunnedOnServerAsync(ConnectionSettings connectionSettings, DbConnection connection, FunctionBehavior behavior = FunctionBehavior.InitializeAndRet, CancellationToken cancellationToken = default)
        {
            // The base assumes a local run. Subclasses that can detect a server-side run override
            // this.
            return Task.FromResult(false);
        }

        /// <summary>
        /// Проверка наличия файла на сервере.
        /// </summary>
        /// <param name="connectionSettings">Настройки подключения.</param>
        /// <param name="connection">Соединение с СУБД.</param>
        /// <param name="fileName">Имя файла.</param>
        /// <param name="cancellationToken">Токен отмены.</param>
        /// <returns>True - если файл найден.</returns>
        public virtual Task<bool> IsFileExistsAsync(ConnectionSettings connectionSettings, DbConnection connection, string fileName, CancellationToken cancellationToken = default)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Проверка наличия директории на сервере.
        /// </summary>
        /// <param name="connectionSettings">Настройки подключения.</param>
        /// <param name="connection">Соединение с СУБД.</param>
        /// <param name="dirName">Имя директории.</param>
        /// <param name="defaultValue">Значение по умолчанию.</param>
        /// <param name="cancellationToken">Токен отмены.</param>
        /// <returns>True - если директории существует.</returns>
        public virtual Task<bool> IsDirExistsAsync(ConnectionSettings connectionSettings, DbConnection connection, string dirName, bool defaultValue, CancellationToken cancellationToken = default)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Размер файла (или суммарный размер файлов в директории).
        /// </summary>
        /// <param name="connectionSettings">Настройки подключения.</param>
        /// <param name="connection">Соединение с СУБД.</param>
        /// <param name="fileName">Имя файла или директории.</param>
        /// <param name="cancellationToken">Токен отмены.</param>
        /// <returns>Размер в килобайтах.</returns>
        public virtual Task<long> GetFileSizeAsync(ConnectionSettings connectionSettings, DbConnection connection, string fileName, CancellationToken cancellationToken = default)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Удаление файла с сервера.
        /// </summary>
        /// <param name="connectionSettings">Настройки подключения.</param>
        /// <param name="connection">Соединение с СУБД.</param>
        /// <param name="fileName">Полное имя файла.</param>
        /// <param name="cancellationToken">Токен отмены.</param>
        /// <returns>True - удаление удачно.</returns>
        public virtual Task<bool> DeleteFileAsync(ConnectionSettings connectionSettings, DbConnection connection, string fileName, CancellationToken cancellationToken = default)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Информация о дисках.
        /// </summary>
        /// <param name="connectionSettings">Настройки подключения.</param>
        /// <param name="connection">Соединение с СУБД.</param>
        /// <param name="cancellationToken">Токен отмены.</param>
        /// <returns>Список из элементов, состоящих из имени диска и его размера в мб.</returns>
        public virtual Task<List<DriveItem>> GetDriveSizeAsync(ConnectionSettings connectionSettings, DbConnection connection, CancellationToken cancellationToken = default)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Проверка бд на ошибки консистентности.
        /// </summary>
        /// <param name="connectionSettings">Настройки подключения.</param>
        /// <param name="connection">Соединение с СУБД.</param>
        /// <param name="cancellationToken">Токен отмены.</param>
        /// <returns>True, если исправленио.</returns>
        public virtual Task<bool> RmsRepairAsync(ConnectionSettings connectionSettings, DbConnection connection, CancellationToken cancellationToken = default)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Создание пустой бд на сервере.
        /// </summary>
        /// <param name="connectionSettings">Настройки подключения.</param>
        /// <param name="connection">Соединение с СУБД.</param>
        /// <param name="dbName">Имя бд для создания.</param>
        /// <param name="dbfList">Список файлов.</param>
        /// <param name="comment">Комментарий.</param>
        /// <param name="cancellationToken">Токен отмены.</param>
        public virtual Task<bool> CreateDbAsync(ConnectionSettings connectionSettings, DbConnection connection, string dbName, List<DatabaseFile> dbfList, string comment, CancellationToken cancellationToken = default)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Задание каких-то параметров на бд
        /// </summary>
        /// <param name="connectionSettings">Настройки подключения.</param>
        /// <param name="connection">Соединение с СУБД.</param>
        /// <param name="cancellationToken">Токен отмены.</param>
        /// <returns>True - если результат положительный.</returns>
        public virtual Task<bool> InitDatabaseParametersAsync(ConnectionSettings connectionSettings, DbConnection connection, CancellationToken cancellationToken = default)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Создание резервной копии бд.
        /// </summary>
        /// <param name="updateTask">Задание обновления.</param>
        /// <param name="connection">Соединение с СУБД.</param>
        /// <param name="cancellationToken">Токен отмены.</param>
        /// <returns>Результат выполнения, имя созданного файла и его размер.</returns>
        public virtual Task<BackupItem> BackupDatabaseAsync(UpdateTask updateTask, DbConnection connection, CancellationToken cancellationToken = default)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Восстановление базы данных.
        /// </summary>
        /// <param name="updateTask">Задание обновления.</param>
        /// <param name="connection">Соединение с СУБД.</param>
        /// <param name="cancellationToken">Токен отмены.</param>
        /// <returns>Результат выполнения операции.</returns>
        public virtual Task<bool> RestoreDatabaseAsync(UpdateTask updateTask, DbConnection connection, CancellationToken cancellationToken = default)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Текущая дата и время на сервере.
        /// </summary>
        /// <param name="connectionSettings">Настройки подключения.</param>
        /// <param name="connection">Соединение с СУБД.</param>
        /// <param name="cancellationToken">Токен отмены.</param>
        /// <returns>Дата и время.</returns>
        public virtual Task<string> GetDateAsync(ConnectionSettings connectionSettings, DbConnection connection, CancellationToken cancellationToken = default)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Узнать доступные диски.
        /// </summary>
        /// <param name="connectionSettings">Настройки подключения.</param>
        /// <param name="connection">Соединение с СУБД.</param>
        /// <param name="cancellationToken">Токен отмены.</param>
        /// <returns>Структура из 2х массивов. Первый - список дисков, второй - комментарии к ним.</returns>
        public virtual Task<DbDirectories> GetAvaliableDrivesAsync(ConnectionSettings connectionSettings, DbConnection connection, CancellationToken cancellationToken = default)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Узнать подкаталоги указанного пути.
        /// </summary>
        /// <param name="connectionSettings">Настройки подключения.</param>
        /// <param name="connection">Соединение с СУБД.</param>
        /// <param name="path">Путь, внутри которого нужно посмотреть.</param>
        /// <param name="showFiles">Если TRUE, то вывод выполняется в два массива, в противном случае все в одном.</param>
        /// <param name="cancellationToken">Токен отмены.</param>
        /// <returns>Структура из трех массивов.</returns>
        public virtual Task<DbDirectories> GetDirListAsync(ConnectionSettings connectionSettings, DbConnection connection, string path, bool showFiles, CancellationToken cancellationToken = default)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Путь для резервного копирования по умолчанию.
        /// </summary>
        /// <param name="connectionSettings">Настройки подключения.</param>
        /// <param name="connection">Соединение с СУБД.</param>
        /// <param name="cancellationToken">Токен отмены.</param>
        /// <returns>Строка пути.</returns>
        public virtual Task<string> GetDefaultBackupPathAsync(ConnectionSettings connectionSettings, DbConnection connection, CancellationToken cancellationToken = default)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Прибить соединения с базой данных.
        /// </summary>
        /// <param name="connectionSettings">Настройки подключения.</param>
        /// <param name="connection">Соединение с СУБД.</param>
        /// <param name="dbName">БД для отключения.</param>
        /// <param name="all">Все соединения, иначе только свое.</param>
        /// <param name="cancellationToken">Токен отмены.</param>
        /// <returns>True - при успехе</returns>
        public virtual Task<bool> KillDbmsConnections(ConnectionSettings connectionSettings, DbConnection connection, string dbName, bool all, CancellationToken cancellationToken = default)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Проверка статуса восстановления.
        /// </summary>
        /// <param name="connectionSettings">Настройки подключения.</param>
        /// <param name="connection">Соединение с СУБД.</param>
        /// <param name="param">Параметры.</param>
        /// <param name="dbName">Имя БД.</param>
        /// <param name="cancellationToken">Токен отмены.</param>
        public virtual Task<string> GetRestoreStatusAsync(ConnectionSettings connectionSettings, DbConnection connection, long param, string dbName, CancellationToken cancellationToken = default)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Статус резервного копирования.
        /// </summary>
        /// <param name="connectionSettings">Настройки подключения.</param>
        /// <param name="connection">Соединение с СУБД.</param>
        /// <param name="param">Параметры.</param>
        /// <param name="backupName">Имя файла.</param>
        /// <param name="cancellationToken">Токен отмены.</param>
        /// <returns>True - при успехе.</returns>
        public virtual Task<string> GetBackupStatusAsync(ConnectionSettings connectionSettings, DbConnection connection, long param, string backupName, CancellationToken cancellationToken = default)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Параметр статуса резервного копирования.
        /// </summary>
        /// <param name="connectionSettings">Настройки подключения.</param>
        /// <param name="connection">Соединение с СУБД.</param>
        /// <param name="dbName">Имя БД.</param>
        /// <param name="cancellationToken">Токен отмены.</param>
        /// <returns>Идентификатор операции создания резервной копии БД.</returns>
        public virtual Task<long> GetBackupStatusParamAsync(ConnectionSettings connectionSettings, DbConnection connection, string dbName, CancellationToken cancellationToken = default)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Устанавливает pks-библиотеки из списка.
        /// </summary>
        /// <param name="updateTask">Задание обновления.</param>
        /// <param name="connection">Соединение с СУБД.</param>
        /// <param name="xpksPath">Путь к библиотекам.</param>
        /// <param name="installList">Список библиотек для установки.</param>
        /// <param name="cancellationToken">Токен отмены.</param>
        /// <returns>True - при успехе, иначе False.</returns>
        public virtual Task<bool> InstallXpksAsync(UpdateTask updateTask, DbConnection connection, string xpksPath, List<string> installList, CancellationToken cancellationToken = default)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Параметр статуса восстановления.
        /// </summary>
        /// <param name="connectionSettings">Настройки подключения.</param>
        /// <param name="connection">Соединение с СУБД.</param>
        /// <param name="backupName">Имя файла.</param>
        /// <param name="dbName">Имя БД.</param>
        /// <param name="cancellationToken">Токен отмены.</param>
        public virtual Task<long> GetRestoreStatusParamAsync(ConnectionSettings connectionSettings, DbConnection connection, string backupName, string dbName, CancellationToken cancellationToken = default)
        {
            throw new NotImplementedException();
        }

        public virtual Task<string> GetServerOsNameAsync(ConnectionSettings connectionSettings, DbConnection connection, CancellationToken cancellationToken = default)
        {
            throw new NotImplementedException();
        }

        public virtual Task<string> GetDbmsPlatformAsync(ConnectionSettings connectionSettings, DbConnection connection, CancellationToken cancellationToken = default)
        {
            throw new NotImplementedException();
        }

        public virtual Task<string> GetDefaultDataFilePath(ConnectionSettings connectionSettings, DbConnection connection, CancellationToken cancellationToken = default)
        {
            throw new NotImplementedException();
        }

        public virtual Task<string> GetDefaultLogFilePath(ConnectionSettings connectionSettings, DbConnection connection, CancellationToken cancellationToken = default)
        {
            throw new NotImplementedException();
        }

        public virtual Task<string> GetСomplexName(ConnectionSettings connectionSettings, DbConnection connection, CancellationToken cancellationToken = default)
        {
            throw new NotImplementedException();
        }

        public virtual Task<string> GetRootPath(ConnectionSettings connectionSettings, DbConnection connection, CancellationToken cancellationToken = default)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Строковый список всех файлов xpks.
        /// </summary>
        public virtual List<string> GetXpksList(string[] remoteInfo, string[] localInfo)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Какие из библиотек нуждаются в обновлении.
        /// </summary>
        /// <param name="fileName">Имя файла.</param>
        /// <param name="localInfo">Информация о версии из папки локально.</param>
        /// <param name="remoteInfo">Информация о версии из папки на сервере.</param>
        public virtual List<string> GetXpksUpdateInfo(string fileName, string[] localInfo, string[] remoteInfo)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Айдентификаторы библиотек на сервере.
        /// </summary>
        /// <exception cref="NotImplementedException"></exception>
        public virtual Task<List<string>> GetXpksRemoteInfoAsync(ConnectionSettings connectionSettings, DbConnection connection, CancellationToken cancellationToken)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Вернуть список оберток иностранных данных.
        /// </summary>
        /// <param name="connectionSettings">Настройки подключения.</param>
        /// <param name="connection">Соединение с СУБД.</param>
        /// <param name="cancellationToken">Токен отмены.</param>
        public virtual Task<List<string>> GetWrapListAsync(ConnectionSettings connectionSettings, DbConnection connection, CancellationToken cancellationToken)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Получить обертки, которые нужно установить.
        /// </summary>
        /// <param name="connectionSettings">Настройки подключения.</param>
        /// <param name="connection">Соединение с СУБД.</param>
        /// <param name="localWrapPath">Локальный путь к оберткам.</param>
        /// <param name="cancellationToken">Токен отмены.</param>
        public virtual Task<List<string>> GetWrapInstallListAsync(ConnectionSettings connectionSettings, DbConnection connection, string localWrapPath, CancellationToken cancellationToken)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Отключить оберки иностранных данных.
        /// </summary>
        /// <param name="connectionSettings">Настройки подключения.</param>
        /// <param name="connection">Соединение с СУБД.</param>
        /// <param name="cancellationToken">Токен отмены.</param>
        public virtual Task XpksSwitchOffAsync(ConnectionSettings connectionSettings, DbConnection connection, CancellationToken cancellationToken)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Включить оберки иностранных данных.
        /// </summary>
        /// <param name="connectionSettings">Настройки подключения.</param>
        /// <param name="connection">Соединение с СУБД.</param>
        /// <param name="cancellationToken">Токен отмены.</param>
        /// <returns>True - при успехе.</returns>
        public virtual Task<bool> XpksSwitchOnAsync(ConnectionSettings connectionSettings, DbConnection connection, CancellationToken cancellationToken)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Проверка на строгое резделение библиотек XpksStrictly {XpksStrictly = 1, XpksStrictly = 2}.
        /// </summary>
        /// <param name="remoteInfo">Строковый список библиотек на сервере.</param>
        public virtual bool IsXpksStrictly(List<string> remoteInfo)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Создает подключение.
        /// </summary>
        /// <param name="connectionSettings">Provide server connection parameters.</param>
        /// <param name="cancellationToken">Token to cancel the operation.</param>
        public virtual async Task<DbConnection> GetOpenConnectionAsync(ConnectionSettings connectionSettings, CancellationToken cancellationToken)
        {
            // The connection is opened by the access layer for this engine. The caller owns it and
            // must dispose it.
            return await this.DbAccessProvider.ResolveDbAccess(this.DataSourceType).GetOpenConnectionAsync(connectionSettings, cancellationToken).ConfigureAwait(false);
        }

        /// <summary>
        /// Регистрация xpks-библиотек.
        /// </summary>
        /// <param name="connectionSettings">Provide server connection parameters.</param>
        /// <param name="connection">Установленное соединение с СУБД.</param>
        /// <param name="changed">Были ли обновлены библиотеки.</param>
        /// <param name="dbName">Имя обновляемой БД.</param>
        /// <param name="dbmsType">Тип dbms из класса dbms.</param>
        /// <param name="cancellationToken">Token to cancel the operation.</param>
        /// <returns>True - регистрация прошло успешно, иначе False.</returns>
        public virtual async Task<bool> RegisterLibraryAsync(ConnectionSettings connectionSettings, DbConnection connection, bool changed, string dbName, string dbmsType, CancellationToken cancellationToken)
        {
            // Switches to the master database first. The registration script runs there, whatever
            // database the connection was on.
            await this.UseDatabaseAsync(connectionSettings, connection, cancellationToken).ConfigureAwait(false);
            // Example: dbmsType "MsSql" gives "packages/xpksmssql/dll1_reg.sql". The path is
            // relative, so it resolves against the process's current directory.
            var fileName = "packages/xpks" + dbmsType.ToLower() + "/dll1_reg.sql";
            // ignoreErrors is true, so every statement in the script is attempted. The result is
            // false if any statement failed.
            var st = await this.ExecuteScriptAsync(connectionSettings, connection, fileName, true, false, cancellationToken).ConfigureAwait(false);
            // On failure, LastError holds the message of the last statement that failed, not of
            // the first.
            if (st)
                this.LogWriteEvent?.Invoke("Регистрация расширенных функций библиотек xpks успешно завершена. Скрипт " + fileName, false);
            else
                this.LogWriteEvent?.Invoke(@"Ошибка при регистрации xpks библиотеки. " + this.LastError, false);
            return st;
        }

        /// <summary>
        /// Сброс регистрации xpks-библиотек.
        /// </summary>
        /// <param name="connectionSettings">Provide server connection parameters.</param>
        /// <param name="connection">Установленное соединение с СУБД.</param>
        /// <param name="dbmsType">Тип бд.</param>
        /// <param name="cancellationToken">Token to cancel the operation.</param>
        public virtual async Task<bool> UnregisterLibraryAsync(ConnectionSettings connectionSettings, DbConnection connection, string dbmsType, CancellationToken cancellationToken)
        {
            // Runs in the master database, like registration.
            await this.UseDatabaseAsync(connectionSettings, connection, cancellationToken).ConfigureAwait(false);
            // Same folder layout as registration, with the file dll1_unreg.sql.
            var fileName = "packages/xpks" + dbmsType.ToLower() + "/dll1_unreg.sql";
            var st = await this.ExecuteScriptAsync(connectionSettings, connection, fileName, true, false, cancellationToken).ConfigureAwait(false);
            // Only success is logged. On failure the caller must read LastError.
            if (st)
                this.LogWriteEvent?.Invoke("Расширенные функции библиотек xpks успешно удалены. База " + connectionSettings.DataBase + ". Скрипт " + fileName, false);
            return st;
        }

        /// <summary>
        /// Runs a script file statement by statement. Returns true only if every statement
        /// succeeded.
        /// </summary>
        public virtual async Task<bool> ExecuteScriptAsync(ConnectionSettings connectionSettings, DbConnection connection, string fileName, bool ignoreErrors = false, bool checkVersion = false, CancellationToken cancellationToken = default)
        {
            // Once set to false, this flag never goes back to true. With ignoreErrors, later
            // statements still run, but the result stays false.
            var s = true;
            // A missing file throws here. The exception is not caught, so it reaches the caller
            // instead of returning false.
            using (var fs = new FileStream(fileName, FileMode.Open))
            using (var sr = new StreamReader(fs, Encoding.GetEncoding(1251)))
            {
                // The whole file is read with code page 1251. On .NET 6 this requires a code-pages
                // encoding provider to be registered, or GetEncoding throws.
                var text = await sr.ReadToEndAsync().ConfigureAwait(false);
                // Splitting is engine-specific. endOfFile true tells the splitter that the text is
                // complete.
                var cmdList = await this.SplitScriptAsync(text, true, cancellationToken).ConfigureAwait(false);
                foreach (var cmdText in cmdList)
                {
                    using (var cmd = this.GetCommand(cmdText, connection))
                    {
                        try
                        {
                            // The statement text is executed through the access layer, which
                            // applies the engine's own handling of the connection.
                            await this.DbAccessProvider.ResolveDbAccess(this.DataSourceType).ExecuteNonQueryAsync(connectionSettings, connection, CommandType.Text, cmdText, cancellationToken).ConfigureAwait(false);
                        }
                        catch (OperationCanceledException) when (cancellationToken.IsCancellationRequested)
                        {
                            throw;
                        }
                        catch (Exception ex)
                        {
                            // Only the message is kept. Each later failure overwrites the previous
                            // one.
                            this.LastError = $@"Ошибка выполнения скрипта {ex.Message}";
                            s = false;
                        }

                        // Without ignoreErrors, the first failure stops the script. Statements
                        // already run are not rolled back here.
                        if (!s && !ignoreErrors)
                        {
                            break;
                        }
                    }
                }
            }

            return s;
        }

        /// <summary>Устанавливает используемую базу данных.</summary>
        /// <param name="connectionSettings">The connection settings.</param>
        /// <param name="connection">The open database connection.</param>
        /// <param name="dbName">New base name</param>
        /// <param name="cancellationToken">The cancellation token.</param>
        public virtual async Task UseDatabaseAsync(ConnectionSettings connectionSettings, DbConnection connection, CancellationToken cancellationToken = default, string dbName = "")
        {
            var attempts = 0;
            if (string.IsNullOrEmpty(dbName))
            {
                dbName = this.GetMasterDatabase();
            }

            while (true)
            {
                try
                {
                    // Only InvalidOperationException on a closed connection is retried. Every
                    // other exception reaches the caller at once.
                    await connection.ChangeDatabaseAsync(dbName, cancellationToken);
                    break;
                }
                catch (InvalidOperationException)
                {
                    if (connection.State == ConnectionState.Closed)
                    {
                        // The connection is reopened before the limit is checked. When the fifth
                        // try fails, the exception is rethrown with the connection already open
                        // again.
                        await connection.OpenAsync(cancellationToken).ConfigureAwait(false);
                        if (attempts > ConnectAttempts)
                        {
                            throw;
                        }
                        // One-second pause before the retry. Cancelling the token during the wait
                        // throws TaskCanceledException.
                        await Task.Delay(1000, cancellationToken).ConfigureAwait(false);
                    }
                    else
                    {
                        // An InvalidOperationException on an open connection is not a dropped
                        // connection, so it is not retried.
                        throw;
                    }
                }

                // Counts failed tries. Tries 0 to 3 retry, and the fifth (attempts == 4) rethrows.
                attempts++;
            }
        }

        /// <summary>Выполняет транзакцию SQL на соединении.</summary>
        /// <param name="cmd">The SQL statement.</param>
        /// <param name="cancellationToken">The cancellation token.</param>
        public virtual async Task ExecuteNonQueryAsync(DbCommand cmd, CancellationToken cancellationToken = default)
        {
            var attempts = 0;
            while (true)
            {
                try
                {
                    await cmd.ExecuteNonQueryAsync(cancellationToken).ConfigureAwait(false);
                    break;
                }
                catch (InvalidOperationException)
                {
                    if (cmd.Connection.State == ConnectionState.Closed)
                    {
                        // Reopening keeps the command's transaction and parameters as they were. A
                        // transaction begun on the dropped connection does not carry over.
                        await cmd.Connection.OpenAsync(cancellationToken).ConfigureAwait(false);
                        if (attempts > ConnectAttempts)
                        {
                            throw;
                        }
                        await Task.Delay(1000, cancellationToken).ConfigureAwait(false);
                    }
                    else
                    {
                        throw;
                    }
                }

                attempts++;
            }
        }

        /// <summary>Выполняет транзакцию SQL на соединении.</summary>
        /// <param name="connectionSettings">The connection settings.</param>
        /// <param name="connection">The open database connection.</param>
        /// <param name="commandType">The command type.</param>
        /// <param name="commandText">The SQL statement.</param>
        /// <param name="cancellationToken">The cancellation token.</param>
        /// <param name="parameters">The query parameters.</param>
        /// <returns>Rows affected.</returns>
        public virtual async Task<int> ExecuteNonQueryAsync(ConnectionSettings connectionSettings, DbConnection connection, CommandType commandType, string commandText, CancellationToken cancellationToken = default, params DbParameter[] parameters)
        {
            // Pure pass-through. Retries, if any, are up to the access layer.
            return await this.DbAccessProvider.ResolveDbAccess(this.DataSourceType).ExecuteNonQueryAsync(connectionSettings, connection, commandType, commandText, cancellationToken, parameters).ConfigureAwait(false);
        }

        /// <summary>Выполняет транзакцию SQL на соединении.</summary>
        /// <param name="cmd">The SQL statement.</param>
        /// <param name="cancellationToken">The cancellation token.</param>
        /// <returns>Row.</returns>
        public virtual async Task<object> ExecuteScalarAsync(DbCommand cmd, CancellationToken cancellationToken = default)
        {
            var attempts = 0;
            object reader;
            while (true)
            {
                try
                {
                    reader = await cmd.ExecuteScalarAsync(cancellationToken).ConfigureAwait(false);
                    break;
                }
                catch (InvalidOperationException)
                {
                    if (cmd.Connection.State == ConnectionState.Closed)
                    {
                        await cmd.Connection.OpenAsync(cancellationToken).ConfigureAwait(false);
                        if (attempts > ConnectAttempts)
                        {
                            throw;
                        }
                        await Task.Delay(1000, cancellationToken).ConfigureAwait(false);
                    }
                    else
                    {
                        throw;
                    }
                }

                attempts++;
            }

            return reader;
        }

        /// <summary>Выполняет запрос И  возвращает единственные данные результата запроса.</summary>
        /// <param name="connectionSettings">The connection settings.</param>
        /// <param name="connection">The open database connection.</param>
        /// <param name="transaction">The database transaction.</param>
        /// <param name="commandType">The command type.</param>
        /// <param name="commandText">The SQL statement.</param>
        /// <param name="cancellationToken">The cancellation token.</param>
        /// <param name="parameters">The query parameters.</param>
        /// <returns>First colon, first row results set.</returns>
        public virtual async Task<object> ExecuteScalarAsync(ConnectionSettings connectionSettings, DbConnection connection, DbTransaction transaction, CommandType commandType, string commandText, CancellationToken cancellationToken = default, params DbParameter[] parameters)
        {
            return await this.DbAccessProvider.ResolveDbAccess(this.DataSourceType).ExecuteScalarAsync(connectionSettings, connection, transaction, commandType, commandText, cancellationToken, parameters).ConfigureAwait(false);
        }

        /// <summary>Выполняет запрос.</summary>
        /// <param name="cmd">The SQL statement.</param>
        /// <param name="cancellationToken">The cancellation token.</param>
        /// <returns>Query results.</returns>
        public virtual async Task<DbDataReader> ExecuteReaderAsync(DbCommand cmd, CancellationToken cancellationToken = default)
        {
            var attempts = 0;
            DbDataReader reader;
            while (true)
            {
                try
                {
                    reader = await cmd.ExecuteReaderAsync(cancellationToken).ConfigureAwait(false);
                    break;
                }
                catch (InvalidOperationException)
                {
                    if (cmd.Connection.State == ConnectionState.Closed)
                    {
                        await cmd.Connection.OpenAsync(cancellationToken).ConfigureAwait(false);
                        if (attempts > ConnectAttempts)
                        {
                            throw;
                        }
                        await Task.Delay(1000, cancellationToken).ConfigureAwait(false);
                    }
                    else
                    {
                        throw;
                    }
                }

                attempts++;
            }

            return reader;
        }

        /// <summary>Выполняет запрос.</summary>
        /// <param name="connectionSettings">The connection settings.</param>
        /// <param name="connection">The open database connection.</param>
        /// <param name="commandType">The command type.</param>
        /// <param name="commandText">The SQL statement.</param>
        /// <param name="refCursorsCount">The ref cursors count.</param>
        /// <param name="cancellationToken">The cancellation token.</param>
        /// <param name="parameters">The query parameters.</param>
        /// <returns>Query results.</returns>
        public virtual async Task<DbDataReader> ExecuteReaderAsync(ConnectionSettings connectionSettings, DbConnection connection, CommandType commandType, string commandText, int refCursorsCount, CancellationToken cancellationToken = default, params DbParameter[] parameters)
        {
            // Always runs without a transaction and with CommandBehavior.Default. Use the DataSet
            // overloads when a transaction is needed.
            return await this.DbAccessProvider.ResolveDbAccess(this.DataSourceType).ExecuteDataReaderAsync(connectionSettings, connection, null, CommandBehavior.Default, commandType, commandText, refCursorsCount, cancellationToken, parameters).ConfigureAwait(false);
        }

        /// <summary>Выполняет запрос.</summary>
        /// <param name="connectionSettings">The connection settings.</param>
        /// <param name="connection">The open database connection.</param>
        /// <param name="commandType">The command type.</param>
        /// <param name="commandText">The SQL statement.</param>
        /// <param name="refCursorsCount">Number of refcursor-objects to be resolved.</param>
        /// <param name="cancellationToken">The cancellation token.</param>
        /// <param name="parameters">The query parameters.</param>
        /// <returns>Query results.</returns>
        public virtual async Task<DataSet> ExecuteDataSetAsync(ConnectionSettings connectionSettings, DbConnection connection, CommandType commandType, string commandText, int refCursorsCount, CancellationToken cancellationToken = default, params DbParameter[] parameters)
        {
            return await this.DbAccessProvider.ResolveDbAccess(this.DataSourceType).ExecuteDataSetAsync(connectionSettings, connection, commandType, commandText, refCursorsCount, cancellationToken, parameters).ConfigureAwait(false);
        }

        /// <summary>Выполняет запрос.</summary>
        /// <param name="connectionSettings">The connection settings.</param>
        /// <param name="connection">The open database connection.</param>
        /// <param name="transaction">The database transaction.</param>
        /// <param name="commandType">The command type.</param>
        /// <param name="commandText">The SQL statement.</param>
        /// <param name="refCursorsCount">The ref cursors count.</param>
        /// <param name="cancellationToken">The cancellation token.</param>
        /// <param name="parameters">The query parameters.</param>
        /// <returns>Query results dataset.</returns>
        public virtual async Task<DataSet> ExecuteDataSetAsync(ConnectionSettings connectionSettings, DbConnection connection, DbTransaction transaction, CommandType commandType, string commandText, int refCursorsCount, CancellationToken cancellationToken = default, params DbParameter[] parameters)
        {
            return await this.DbAccessProvider.ResolveDbAccess(this.DataSourceType).ExecuteDataSetAsync(connectionSettings, connection, transaction, commandType, commandText, refCursorsCount, cancellationToken, parameters).ConfigureAwait(false);
        }

        /// <summary>Выполняет запрос.</summary>
        /// <param name="connectionSettings">The connection settings.</param>
        /// <param name="connection">The open database connection.</param>
        /// <param name="commandType">The command type.</param>
        /// <param name="commandText">The SQL statement.</param>
        /// <param name="refCursorsCount">The ref cursors count.</param>
        /// <param name="cancellationToken">The cancellation token.</param>
        /// <param name="parameters">The query parameters.</param>
        /// <returns>Query results first table.</returns>
        public virtual async Task<DataTable> ExecuteTableAsync(ConnectionSettings connectionSettings, DbConnection connection, CommandType commandType, string commandText, int refCursorsCount, CancellationToken cancellationToken = default, params DbParameter[] parameters)
        {
            return await this.DbAccessProvider.ResolveDbAccess(this.DataSourceType).ExecuteDataTableAsync(connectionSettings, connection, commandType, commandText, refCursorsCount, cancellationToken, parameters).ConfigureAwait(false);
        }

        /// <summary>Загрузка выборки.</summary>
        /// <param name="connectionSettings">The connection settings.</param>
        /// <param name="connection">The open database connection.</param>
        /// <param name="query">The database query transaction.</param>
        /// <param name="transaction">The database transaction.</param>
        /// <param name="cancellationToken">The cancellation token.</param>
        /// <returns>Query results.</returns>
        public virtual async Task<DataSet> LoadDataSetAsync(ConnectionSettings connectionSettings, DbConnection connection, string query, DbTransaction transaction = null, CancellationToken cancellationToken = default)
        {
            // The command is built only to be disposed. The query itself runs through
            // ExecuteTableAsync, or through ExecuteDataSetAsync when a transaction is given.
            var cmd = this.GetCommand(query, connection, transaction);
            try
            {
                if (transaction != null)
                {
                    return await this.ExecuteDataSetAsync(connectionSettings, connection, transaction, CommandType.Text, query, 1, cancellationToken).ConfigureAwait(false);
                }
                // Resolves one ref cursor and returns the DataSet that owns the first table. A
                // null table throws NullReferenceException here.
                return (await this.ExecuteTableAsync(connectionSettings, connection, CommandType.Text, query, 1, cancellationToken).ConfigureAwait(false)).DataSet;
            }
            finally
            {
                cmd?.Dispose();
            }
        }

        /// <summary>
        /// Размер лога.
        /// </summary>
        /// <exception cref="NotImplementedException"></exception>
        public virtual Task<long> GetLogFileSizeAsync(ConnectionSettings connectionSettings, DbConnection connection, string db, CancellationToken cancellationToken)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Размер данных.
        /// </summary>
        /// <exception cref="NotImplementedException"></exception>
        public virtual Task<long> GetDataFileSizeAsync(ConnectionSettings connectionSettings, DbConnection connection, string db, CancellationToken cancellationToken)
        {
            throw new NotImplementedException();
        }

        public virtual Task<DriveItem> GetFsAsync(ConnectionSettings connectionSettings, DbConnection connection, string path, CancellationToken cancellationToken)
        {
            // Returns default(DriveItem) unless a subclass resolves the file system for the path.
            return Task.FromResult(default(DriveItem));
        }

        public virtual async Task<string> GetDataPathAsync(ConnectionSettings connectionSettings, DbConnection connection, CancellationToken cancellationToken = default)
        {
            // Cached after the first non-empty result. A null or empty root path is queried again
            // on the next call.
            if (string.IsNullOrEmpty(this.Cache.DataPath))
            {
                // Requires GetRootPath to be overridden; the base version throws.
                this.Cache.DataPath = await this.GetRootPath(connectionSettings, connection, cancellationToken).ConfigureAwait(false);
            }
            return this.Cache.DataPath;
        }

        public virtual Task<string> GetRootNameAsync(ConnectionSettings connectionSettings, DbConnection connection, string path, CancellationToken cancellationToken)
        {
            // Returns the first character in upper case. Example: "c:\data" gives "C". An empty
            // path throws IndexOutOfRangeException, and a null path throws NullReferenceException.
            return Task.FromResult(char.ToUpper(path[0]).ToString());
        }

        public virtual Task<bool> TestDatabaseNameAsync(ConnectionSettings connectionSettings, DbConnection connection, CancellationToken cancellationToken)
        {
            // The base accepts every name. Subclasses add engine checks.
            return Task.FromResult(true);
        }

        /// <summary>
        /// Two items count as the same drive only when their DriveName values are equal. The base
        /// ignores osName.
        /// </summary>
        public virtual bool CheckDrivePath(DriveItem item1, DriveItem item2, string osName = null)
        {
            return item1.DriveName == item2.DriveName;
        }

        public virtual Task<DatabaseFileInfo[]> GetDbSizeAsync(ConnectionSettings connectionSettings, DbConnection connection, string dbName, CancellationToken cancellationToken = default)
        {
            // The base reports a single DatabaseFileInfo with default values, so callers always
            // get one entry.
            return Task.FromResult(
                new[]
                {
                    new DatabaseFileInfo()
                });
        }

        public virtual Task<DataSet> GetUpdateHistoryAsync(ConnectionSettings connectionSettings, DbConnection connection, CancellationToken cancellationToken = default)
        {
            // An empty DataSet with no tables means no history. Callers must not assume Tables[0]
            // exists.
            return Task.FromResult(new DataSet());
        }

        public virtual Task<DataSet> ShowUpdInfoAsync(string mode, string guid, ConnectionSettings connectionSettings, DbConnection connection, CancellationToken cancellationToken)
        {
            return Task.FromResult(new DataSet());
        }
    }
}
