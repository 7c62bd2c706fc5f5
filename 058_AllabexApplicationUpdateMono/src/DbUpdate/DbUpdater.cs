using System;
using System.Text;
using System.Linq;
using System.Data;
using System.Data.SqlClient;
using System.Data.Common;
using System.Collections.Generic;
using System.Diagnostics;
using System.Text.RegularExpressions;
using Allabex.ApplicationUpdate.Mono.Logger;
using System.Security.Cryptography.X509Certificates;
using System.Net.Security;

namespace Allabex.ApplicationUpdate.Mono.DbUpdate
{
    /// <summary>
    /// Обновление базы данных.
    /// </summary>
    public class DbUpdater : IDisposable
    {
        #region Private members

        private DbConnectionStringBuilder _connString;
        private BaseLogger _logger;
        private bool _useTransaction;

        private void OnScriptExecuting(ScriptExecuteEventArgs args)
        {
            try
            {
                // Send blocks until the handlers have run on the Gtk main thread. With no handler
                // attached nothing is called. A handler's exception is logged and never reaches
                // the update loop.
                Allabex.Core.MonoControls.Threading.GtkSynchronizationContext.MainThreadSynchronizationContext.Send((a) => { if (ScriptExecuting != null) ScriptExecuting(this, args); }, null);
            }
            catch (Exception ex)
            {
                HandleEventError("ScriptExecuting", ex);
            }
        }

        private void OnScriptExecuted(ScriptExecuteEventArgs args)
        {
            try
            {
                Allabex.Core.MonoControls.Threading.GtkSynchronizationContext.MainThreadSynchronizationContext.Send((a) => { if (ScriptExecuted != null) ScriptExecuted(this, args); }, null);
            }
            catch (Exception ex)
            {
                HandleEventError("ScriptExecuted", ex);
            }
        }

        #endregion


        #region Constructors

        /// <summary>
        /// Инициализирует новый экземпляр класса <see cref="DbUpdater"/>.
        /// </summary>
        public DbUpdater()
        {
        }

        /// <summary>
        /// Инициализирует новый экземпляр класса <see cref="DbUpdater"/>.
        /// </summary>
        /// <param name="connParams">Параметры подключения к БД.</param>
        public DbUpdater(DbConnectionStringBuilder connParams)
        {
            this.ConnectionString = connParams;
            this.TryConnect();
        }

        /// <summary>
        /// Инициализирует новый экземпляр класса <see cref="DbUpdater"/>.
        /// </summary>
        /// <param name="connString">Строка подключения к БД.</param>
        public DbUpdater(string connString)
        {
            var cs = new DbConnectionStringBuilder();
            cs.ConnectionString = connString;
            this.ConnectionString = cs;

            this.TryConnect();
        }

        #endregion

        #region Events

        /// <summary>
        /// Возникает перед выполнением скрипта.
        /// </summary>
        public event EventHandler<ScriptExecuteEventArgs> ScriptExecuting;

        /// <summary>
        /// Возникает после выполнения скрипта.
        /// </summary>
        public event EventHandler<ScriptExecuteEventArgs> ScriptExecuted;

        #endregion

        #region IDisposable Members

        /// <summary>
        /// Выполняет определяемые приложением задачи, связанные с удалением, высвобождением или сбросом неуправляемых ресурсов.
        /// </summary>
        public void Dispose()
        {
            // Only detaches handlers. Connections are opened and closed per call, so there is
            // nothing else to release.
            ScriptExecuted = null;
            ScriptExecuting = null;
        }

        #endregion

        #region Properties

        /// <summary>
        /// Возвращает строку подключения к БД.
        /// </summary>
        public DbConnectionStringBuilder ConnectionString
        {
            get { return _connString; }
            set { _connString = value; }
        }

        /// <summary>
        /// Возвращает имя БД к которой выполняется подключение.
        /// </summary>
        public string Database
        {
            // Returns an empty string instead of null so messages always format.
            get { return DataExtensions.Database(this.ConnectionString) ?? String.Empty; }
        }

        /// <summary>
        /// Логгер.
        /// </summary>
        public BaseLogger Logger
        {
            get { return _logger; }
            set { _logger = value; }
        }

        /// <summary>
        /// Возвращает или задает значение показывающее необходимо ли выполнять обновление БД в транзакции.
        /// </summary>
        public bool UseTransaction
        {
            get { return _useTransaction; }
            set { _useTransaction = value; }
        }

        #endregion

        #region Methods

        /// <summary>
        /// Проверяет подключение к БД.
        /// </summary>
        public void TryConnect()
        {
        }

        /// <summary>
        /// Выполняет администрующую хранимую процедуру.
        /// Возвращает признак наличия процедуры в БД.
        /// </summary>
        /// <param name="adminSpName">Имя хранимой процедуры.</param>
        /// <param name="userName">Имя пользователя.</param>
        /// <param name="isAdmin">Признак  "Пользователь является админом БД".</param>
        /// <param name="dbVersion">Версия БД.</param>
        public bool ExecuteAdminSP(string adminSpName, string userName, out bool isAdmin, out string dbVersion)
        {
            try
            {
                using (DbConnection conn = this.OpenConnection())
                {
                    return this.ExecuteAdminSpInternal(conn, null, adminSpName, userName, out isAdmin, out dbVersion);
                }
            }
            catch (Exception ex)
            {
                // The inner exception carries the original cause, including connection errors from
                // OpenConnection.
                throw new Exception(String.Format("Ошибка при выполнении хранимой процедуры \"{0}\".", adminSpName), ex);
            }
        }

        /// <summary>
        /// Выполнениет администрующую хранимую процедуру.
        /// Возвращает признак наличия процедуры в БД.
        /// </summary>
        /// <param name="conn">Соединение.</param>
        /// <param name="trans">Транзакция.</param>
        /// <param name="adminSpName">Имя хранимой процедуры.</param>
        /// <param name="userName">Имя пользователя.</param>
        /// <param name="isAdmin">Признак  "Пользователь является админом БД".</param>
        /// <param name="dbVersion">Версия БД.</param>
        private bool ExecuteAdminSpInternal(DbConnection conn, DbTransaction trans, string adminSpName, string userName, out bool isAdmin, out string dbVersion)
        {
            isAdmin = false;
            dbVersion = null;
            Boolean isSpExists = false;

            // Only a two-part name such as "dbo.proc" is reduced to its last part. Names with any
            // other number of parts keep every part and only lose the outer brackets.
            var arrSpName = adminSpName.Split(new string[] { "." }, StringSplitOptions.RemoveEmptyEntries);
            if (arrSpName.Length == 2)
                adminSpName = arrSpName[1];

            adminSpName = adminSpName.Trim(new char[] { '[', ']' });

            // Проверка наличия процедуры в БД.
            String query = "SELECT object_id FROM sys.objects WHERE type='P' AND name=@name";
            using (DbCommand cmd = this.CreateCommand(query, conn, trans))
            {
                SqlParameter nameParam = new SqlParameter("@name", SqlDbType.NVarChar);
                nameParam.Value = adminSpName;
                cmd.Parameters.Add(nameParam);

                var count = cmd.ExecuteScalar();
                // ExecuteScalar returns null when no row matches, which means the procedure is
                // absent.
                isSpExists = count != null;
            }

            // Если процедура есть в БД, определем роль текущего пользователя.
            if (isSpExists)
            {
                using (DbCommand cmd = this.CreateCommand(adminSpName, conn, trans))
                {
                    cmd.CommandType = CommandType.StoredProcedure;

                    // Определяем тип пользователя.
                    SqlParameter p;
                    p = new SqlParameter("@cOperation", SqlDbType.NVarChar);
                    p.Value = "IS_ADMIN";
                    cmd.Parameters.Add(p);

                    p = new SqlParameter("@cParam", SqlDbType.NVarChar);
                    p.Value = userName;
                    cmd.Parameters.Add(p);

                    try
                    {
                        // The procedure must return an int. A NULL or any other type fails the
                        // cast and is wrapped below. Only the value 1 means administrator.
                        int v = (int)cmd.ExecuteScalar();
                        isAdmin = (v == 1);
                    }
                    catch (Exception ex)
                    {
                        throw new Exception("Ошибка при определении прав пользователя.", ex);
                    }

                    // Clearing the parameters keeps @cParam out of the DB_VERSION call.
                    cmd.Parameters.Clear();

                    // Определяем версию БД.
                    p = new SqlParameter("@cOperation", SqlDbType.NVarChar);
                    p.Value = "DB_VERSION";
                    cmd.Parameters.Add(p);

                    try
                    {
                        var dbVersionLocal = cmd.ExecuteScalar();
                        // A NULL result fails this cast, while a null reference stays null. The
                        // version may reach the comparer as null.
                        dbVersion = (String)dbVersionLocal;
                    }
                    catch (Exception ex)
                    {
                        throw new Exception("Ошибка при определении версии БД.", ex);
                    }
                }
            }

            return isSpExists;
        }

        /// <summary>
        /// Получает список скриптов, которые уже выполнялись.
        /// </summary>
        public List<SqlScript> GetExecutedScripts()
        {
            try
            {
                List<SqlScript> scripts = new List<SqlScript>();
                using (DbConnection conn = this.OpenConnection())
                using (DbCommand cmd = this.CreateCommand(@"SELECT FULL_NAME, NAME, DATE, TEXT, ENCODING, DESCRIPTION, MIN_DB_VERSION, MAX_DB_VERSION, AUTHOR, EXECUTED FROM [dbo].[appupdate_DBSCRIPTS]", conn))
                using (DbDataReader reader = cmd.ExecuteReader())
                {
                    while (reader.Read())
                    {
                        SqlScript script = new SqlScript()
                        {
                            FullName = reader.GetString(0),
                            Name = !reader.IsDBNull(1) ? reader.GetString(1) : null,
                            Date = !reader.IsDBNull(2) ? reader.GetDateTime(2) : DateTime.MinValue,
                            Text = !reader.IsDBNull(3) ? reader.GetString(3) : null,
                            Encoding = !reader.IsDBNull(4) ? Encoding.GetEncoding(reader.GetString(4)) : SqlScript.DefaultEncoding,
                            Description = !reader.IsDBNull(5) ? reader.GetString(5) : null,
                            MinDbVersion = !reader.IsDBNull(6) ? reader.GetString(6) : null,
                            MaxDbVersion = !reader.IsDBNull(7) ? reader.GetString(7) : null,
                            Author = !reader.IsDBNull(8) ? reader.GetString(8) : null,
                            Executed = !reader.IsDBNull(9) ? reader.GetDateTime(9) : DateTime.MinValue
                        };

                        scripts.Add(script);
                    }
                }

                return scripts;
            }
            catch (Exception ex)
            {
                throw new Exception("Ошибка при получении списка выполненных скриптов.", ex);
            }
        }

        /// <summary>
        /// Выполняет список скриптов.
        /// </summary>
        /// <param name="scripts">Скрипты.</param>
        public void ExecuteScripts(List<SqlScript> scripts)
        {
            // With null arguments, the admin procedure check and the version check are skipped.
            this.ExecuteScripts(scripts, null, null, null);
        }

        /// <summary>
        /// Выполняет список скриптов.
        /// </summary>
        /// <param name="scripts">Скрипты.</param>
        /// <param name="adminSpName">Имя хранимой панели для определения прав пользователя.</param>
        /// <param name="userName">Имя пользователя для определения его прав.</param>
        /// <param name="versionComparer">Компаратор версий БД. Если null, то проверка версии БД не выполняется. В противном случае индексация скриптов.</param>
        public void ExecuteScripts(List<SqlScript> scripts, string adminSpName, string userName, IComparer<String> versionComparer)
        {
            var execScripts = GetExecutedScripts();
            // Removes already recorded scripts from the caller's own list, so the caller sees the
            // filtered list afterwards. Names match case-insensitively. Every script must have a
            // non-null FullName, or the lambda throws a NullReferenceException.
            scripts.RemoveAll(s1 => execScripts.Any(s2 => s1.FullName.Equals(s2.FullName, StringComparison.InvariantCultureIgnoreCase)));

            using (DbConnection conn = this.OpenConnection())
            {
                if (this.UseTransaction)
                {
                    using (DbTransaction trans = conn.BeginTransaction())
                    {
                        ExecuteScriptsInternal(conn, trans, scripts, adminSpName, userName, versionComparer);
                        // This is reached only if every script succeeded. Any exception skips the
                        // commit, and disposal rolls back the whole run.
                        trans.Commit();
                    }
                }
                else
                {
                    ExecuteScriptsInternal(conn, null, scripts, adminSpName, userName, versionComparer);
                }
            }
        }

        /// <summary>
        /// Выполняет список скриптов.
        /// </summary>
        /// <param name="conn">Соединение.</param>
        /// <param name="trans">Транзакция.</param>
        /// <param name="scripts">Скрипты.</param>
        /// <param name="adminSpName">Имя хранимой панели для определения прав пользователя.</param>
        /// <param name="userName">Имя пользователя для определения его прав.</param>
        /// <param name="versionComparer">Компаратор версий БД. Если null, то проверка версии БД не выполняется. В противном случае индексация скриптов.</param>
        private void ExecuteScriptsInternal(DbConnection conn, DbTransaction trans, IEnumerable<SqlScript> scripts, string adminSpName, string userName, IComparer<String> versionComparer)
        {
            foreach (SqlScript script in scripts)
            {
                Boolean isAdmin = false;
                String dbVersion = null;
                // When a name is given, the procedure is queried again before every script, on
                // the same connection and transaction. Each version check therefore sees the
                // effects of scripts already run in this batch. If the procedure is missing, the
                // whole run throws. Under an outer transaction that was never committed, disposing
                // it rolls back the earlier scripts. Without one, they stay applied.
                if (adminSpName == null || this.ExecuteAdminSpInternal(conn, trans, adminSpName, userName, out isAdmin, out dbVersion))
                {
                    // Пропускаем скрипт, если его версия не соответствует версии БД.
                    String minVer = script.MinDbVersion;
                    String maxVer = script.MaxDbVersion;
                    if (this.CheckScriptVersion(minVer, maxVer, dbVersion, versionComparer))
                    {
                        this.WriteToLog(String.Format("Выполнение скрипта: \"{0}\"", script));
                        this.OnScriptExecuting(new ScriptExecuteEventArgs(script));

                        // Batches split only on a line that holds just "go" in any case,
                        // optionally followed by \r. A line like "GO 5" or " go" is not a
                        // separator. Example: "A\r\nGO\r\nB" splits into "A" and "B" after
                        // trimming, and empty pieces are dropped.
                        Regex regex = new Regex(@"^go\r?$", RegexOptions.IgnoreCase | RegexOptions.Multiline);
                        String text = script.Text ?? String.Empty;
                        String[] queryes = regex.Split(text).Select(s => s.Trim(new char[] { '\r', '\n', ' ' })).Where(s => s.Length > 0).ToArray();

                        bool tr = false;
                        // A local transaction is opened only when no outer one exists and the
                        // script has more than one batch. A single-batch script runs without one.
                        if (trans == null && queryes.Length > 1)
                        {
                            trans = conn.BeginTransaction();
                            tr = true;
                        }
                        try
                        {
                            foreach (String query in queryes)
                            {
                                using (DbCommand cmd = this.CreateCommand(query, conn, trans))
                                    cmd.ExecuteNonQuery();
                            }

                            // The time is set on the caller's object before the record is saved,
                            // so ScriptExecuted handlers see it.
                            script.Executed = DateTime.Now;

                            if (tr)
                            {
                                trans.Commit();
                                // Clearing trans after the local commit makes SaveExecutedScript
                                // and later scripts run outside a transaction. The next
                                // multi-batch script then opens its own.
                                trans = null;
                            }
                        }
                        catch (Exception ex)
                        {
                            // Only the locally opened transaction is rolled back here. An outer
                            // one is left to the caller's using block, which rolls back on dispose
                            // because it was never committed.
                            if (tr && trans != null)
                                trans.Rollback();
                            throw new Exception(string.Format("Ошибка выполнения скрипта: \"{0}\".", script), ex);
                        }

                        // The record is inserted after the per-script commit, so it is not part of
                        // that script's local transaction.
                        this.SaveExecutedScript(conn, trans, script);

                        this.OnScriptExecuted(new ScriptExecuteEventArgs(script));
                    }
                    else
                    {
                        this.WriteToLog(String.Format("Скрипт \"{0}\" пропущен.", script));
                        this.WriteToLog(String.Format("Версия скрипта [{0}_{1}] не соответствует версии БД {2}.", minVer, maxVer, dbVersion));
                    }
                }
                else
                {
                    String error = String.Format("Хранимая процедура \"{0}\" в БД \"{1}\" не найдена.", adminSpName, this.Database);
                    throw new Exception(error);
                }
            }
        }

        /// <summary>
        /// Проверяет, что версия базы данных соответствует версии скрипта.
        /// </summary>
        /// <param name="minVer">Минимальная версия БД.</param>
        /// <param name="maxVer">Максимальная версия БД.</param>
        /// <param name="dbVersion">Версия БД.</param>
        /// <param name="versionComparer">Компаратор версий БД. Если null, то проверка версии БД не выполняется.</param>
        private bool CheckScriptVersion(String minVer, String maxVer, String dbVersion, IComparer<String> versionComparer)
        {
            // A null comparer disables the version check, so every script runs as long as the
            // procedure exists.
            if (versionComparer == null)
                return true;

            if (String.IsNullOrEmpty(minVer) && String.IsNullOrEmpty(maxVer))
            {
                // Если в скрипте не указано ни минимальная, ни максимальная версия, то считается,
                // что этот скрипт необходимо выполнить для всех версий БД.
                return true;
            }
            else
            {
                if (!String.IsNullOrEmpty(minVer) && !String.IsNullOrEmpty(maxVer))
                {
                    // Both bounds are inclusive. Example: with min "1.2" and max "1.5", a database
                    // at "1.5" runs the script and one at "1.6" skips it, provided the comparer
                    // orders them that way.
                    if (versionComparer.Compare(dbVersion, minVer) >= 0 &&
                        versionComparer.Compare(dbVersion, maxVer) <= 0)
                        return true;
                }
                else if (!String.IsNullOrEmpty(minVer) && String.IsNullOrEmpty(maxVer))
                {
                    if (versionComparer.Compare(dbVersion, minVer) >= 0)
                        return true;
                }
                else if (String.IsNullOrEmpty(minVer) && !String.IsNullOrEmpty(maxVer))
                {
                    if (versionComparer.Compare(dbVersion, maxVer) <= 0)
                        return true;
                }
                // This is reached when the single given bound, or the two-sided range, excludes
                // dbVersion.
                return false;
            }
        }

        /// <summary>
        /// Сохраняет информацию о выполненном скрипте.
        /// </summary>
        /// <param name="conn">Соединение.</param>
        /// <param name="trans">Транзакция.</param>
        /// <param name="script">Скрипт.</param>
        private void SaveExecutedScript(DbConnection conn, DbTransaction trans, SqlScript script)
        {
            try
            {
                String query = String.Format(@"INSERT INTO [dbo].[appupdate_DBSCRIPTS] (FULL_NAME, NAME, DATE, TEXT, ENCODING, DESCRIPTION, MIN_DB_VERSION, MAX_DB_VERSION, AUTHOR, EXECUTED, ADMIN) VALUES (@fullName, @name, @date, @text, @encoding, @description, @minDbVersion, @maxDbVersion, @author, @executed, @admin)");
                using (DbCommand cmd = this.CreateCommand(query, conn, trans))
                {
                    SqlParameter p;

                    p = new SqlParameter("@fullName", SqlDbType.NVarChar);
                    p.Value = script.FullName;
                    cmd.Parameters.Add(p);

                    p = new SqlParameter("@name", SqlDbType.NVarChar);
                    // Empty strings are stored as NULL, so a later read returns null rather than
                    // an empty string.
                    p.Value = String.IsNullOrEmpty(script.Name) ? (object)DBNull.Value : script.Name;
                    cmd.Parameters.Add(p);

                    p = new SqlParameter("@date", SqlDbType.DateTime);
                    p.Value = script.Date != DateTime.MinValue ? (object)script.Date : DBNull.Value;
                    cmd.Parameters.Add(p);

                    p = new SqlParameter("@text", SqlDbType.NText);
                    p.Value = String.IsNullOrEmpty(script.Text) ? (object)DBNull.Value : script.Text;
                    cmd.Parameters.Add(p);

                    p = new SqlParameter("@encoding", SqlDbType.NVarChar);
                    p.Value = script.Encoding != null ? (object)script.Encoding.WebName : DBNull.Value;
                    cmd.Parameters.Add(p);

                    p = new SqlParameter("@description", SqlDbType.NVarChar);
                    p.Value = String.IsNullOrEmpty(script.Description) ? (object)DBNull.Value : script.Description;
                    cmd.Parameters.Add(p);

                    p = new SqlParameter("@minDbVersion", SqlDbType.NVarChar);
                    p.Value = String.IsNullOrEmpty(script.MinDbVersion) ? (object)DBNull.Value : script.MinDbVersion;
                    cmd.Parameters.Add(p);

                    p = new SqlParameter("@maxDbVersion", SqlDbType.NVarChar);
                    p.Value = String.IsNullOrEmpty(script.MaxDbVersion) ? (object)DBNull.Value : script.MaxDbVersion;
                    cmd.Parameters.Add(p);

                    p = new SqlParameter("@author", SqlDbType.NVarChar);
                    p.Value = String.IsNullOrEmpty(script.Author) ? (object)DBNull.Value : script.Author;
                    cmd.Parameters.Add(p);

                    p = new SqlParameter("@executed", SqlDbType.DateTime);
                    p.Value = script.Executed != DateTime.MinValue ? (object)script.Executed : DBNull.Value;
                    cmd.Parameters.Add(p);

                    p = new SqlParameter("@admin", SqlDbType.NVarChar);
                    // Records who ran the script in the form domain.machine@user.
                    p.Value = String.Format("{0}.{1}@{2}", Environment.UserDomainName, Environment.MachineName, Environment.UserName);
                    cmd.Parameters.Add(p);

                    cmd.ExecuteNonQuery();
                }
            }
            catch (Exception ex)
            {
                throw new Exception("Ошибка при сохранении информации о выполненном скрипте.", ex);
            }
        }

        /// <summary>
        /// Открывает соединение с БД.
        /// </summary>
        private DbConnection OpenConnection()
        {
            try
            {
                // Removes a key that SqlConnection does not accept. This changes the shared
                // builder for all later calls.
                this.ConnectionString.Remove("Data Source Type");
                DbConnection conn = new SqlConnection(this.ConnectionString.ConnectionString);
                conn.Open();
                return conn;
            }
            catch (Exception ex)
            {
                string msg = string.Format("Не удалось подключиться к БД: \"{0}\".", this.Database);
                throw new Allabex.WCF.Common.ConnectionException(msg, ex);
            }
        }

        /// <summary>
        /// Создает команду.
        /// </summary>
        /// <param name="cmdText">Текст запроса.</param>
        private DbCommand CreateCommand(String cmdText, DbConnection conn)
        {
            var cmd = new SqlCommand(cmdText, (SqlConnection)conn);
            return SetCommandTimeout(cmd);
        }

        /// <summary>
        /// Создает команду.
        /// </summary>
        /// <param name="cmdText">Текст запроса.</param>
        private DbCommand CreateCommand(String cmdText, DbConnection conn, DbTransaction trans)
        {
            SqlCommand cmd;
            if (trans != null)
                cmd = new SqlCommand(cmdText, (SqlConnection)conn, (SqlTransaction)trans);
            else
                cmd = new SqlCommand(cmdText, (SqlConnection)conn);
            return SetCommandTimeout(cmd);
        }

        /// <summary>
        /// Устанавливает в команде таймаут.
        /// </summary>
        private SqlCommand SetCommandTimeout(SqlCommand cmd)
        {
            // 900 seconds applies to every command, including each GO batch.
            cmd.CommandTimeout = 900; // 15 минут.
            return cmd;
        }

        /// <summary>
        /// Создает адаптер для работы с БД.
        /// </summary>
        /// <param name="selectCmd">Команда выбора.</param>
        private DbDataAdapter GetDataAdapter(DbCommand selectCmd)
        {
            return new SqlDataAdapter((SqlCommand)selectCmd);
        }

        private void HandleEventError(String eventName, Exception err)
        {
            // The full exception text, with stack, goes to both the debug output and the logger.
            string msg = String.Format("Ошибка при обработке события '{0}'.", eventName) + Environment.NewLine + err.ToString();
            Debug.WriteLine(msg);
            this.WriteToLog(msg);
        }

        private void WriteToLog(string message)
        {
            // Logging failures are swallowed so they never interrupt an update.
            try
            {
                if (this.Logger != null)
                    this.Logger.WriteEntry(message);
            }
            catch
            {
            }
        }

        #endregion
    }
}
