/*
 * Serves as the base for the service's periodic workers. Process runs a subclass's InternalProcess
 * and gathers that run's timestamped log lines in a per-instance buffer. It then writes the buffer
 * to the shared service log in one call, so each run's lines stay together. SendMessage sends a
 * Message through the platform adapter model in SMEV3 mode and parses the reply as XML.
 * GetDataSource builds a DataSource for the service's configured database connection.
 */
using System;
using System.Diagnostics;
using System.Security.Cryptography.X509Certificates;
using System.Text;
using System.Xml;
using Allabex.Core;
using Allabex.Core.Data;
using Allabex.Core.DomainModels.Abstract;
using Allabex.Core.Exceptions;
using Allabex.Core.Identifiers;
using Allabex.SMU.DomainModels.Models;
using Allabex.SMU.DomainObjects.Data.Smev.Platform;
using Allabex.SMU.Utils;
using Allabex.SMU.Utils.Utils;

namespace Allabex.Smev.Sync.Service
{
    /// <summary>
    /// Базовый поток для сервиса SMEV
    /// </summary>
    public abstract class SmevThreadBase
    {
        /// <summary>
        /// Сведения о версии СМЭВ
        /// </summary>
        protected const string SMEV_VERSION = "3.1.2";

        /// <summary>
        /// Задает наименование потока
        /// </summary>
        public string Name { get; }

        /// <summary>
        /// Уникальный ключ потока
        /// </summary>
        public virtual string Key => GetType().Name;

        /// <summary>
        /// Класс для логгирования
        /// </summary>
        protected readonly StringBuilder LogSb = new StringBuilder();
        /// <summary>
        /// Name appears only in the start, error and end lines that Process logs.
        /// </summary>
        protected SmevThreadBase(string name)
        {
            Name = name;
        }

        /// <summary>
        /// Метод, запускающий обработку задачи
        /// </summary>
        public void Process()
        {
            // Clears the previous run's text, so each log entry covers exactly one run.
            InitNewlogging();

            Log("Выполнение задачи \"" + Name + "\" ...");

            try
            {
                // Any exception from the subclass is caught and logged, so it never leaves
                // Process.
                InternalProcess();
            }
            catch (Exception exception)
            {
                LogError(exception, "Ошибка в задаче \"" + Name + "\"");
            }
            finally
            {
                // Runs even when the task fails, so every run gets its end marker and is flushed.
                Log("Задача \"" + Name + "\" выполнена.");

                // The whole run's text goes to SmevSync.LogInfo in one call and is dropped if the
                // logger is not yet initialized.
                WriteLog();
            }
        }

        /// <summary>
        /// Внутренняя логика потока
        /// </summary>
        protected abstract void InternalProcess();

        /// <summary>
        /// Отправляет запрос и возвращает ответ
        /// </summary>
        /// <param name="message">Запрос</param>
        protected Message SendMessage(Message message)
        {
            var sendRequestArguments = new CommandArguments(ApplicationContext.Current.ConnectionSettings)
            {
                Arguments = new object[]
                {
                    0, //Режим работы
                    "SMEV3", //url сервиса
                    message, //Xml с запросом
                }
            };

            // A fresh DataSource and adapter model are resolved on each call from the current
            // application context.
            var mosDataSource = new DataSource(ApplicationContext.Current.ConnectionSettings);
            var adapterModel = SimpleModelProvider.ResolveModel<AdapterAdapterModel>(mosDataSource);

            var result = adapterModel.SendRequest(sendRequestArguments);

            // The raw reply is logged before parsing, so replies that fail to parse still appear
            // in the log.
            Log("Ответ сервиса СМЭВ:" + Environment.NewLine + result.Result + Environment.NewLine);

            var responseDoc = new XmlDocument();

            // responseDoc is filled by IsXml and used only when it succeeds; otherwise null is
            // returned, and callers must check for it.
            if (!XmlUtils.IsXml(responseDoc, result.Result))
            {
                Log("Не удалось преобразовать ответ в Xml формат");
                return null;
            }

            // The reply is wrapped with the fixed SMEV_VERSION value.
            var response = new Message(responseDoc, SMEV_VERSION);

            return response;
        }

        #region log

        /// <summary>
        /// Записи в лог-файл
        /// </summary>
        protected virtual void Log(string text)
        {
            // The timestamp has a four-digit year, month and day, an hour without a leading zero,
            // seven fractional digits of seconds and the local UTC offset.
            LogSb.AppendLine($"{DateTime.Now:yyyy-MM-dd H:mm:ss.fffffff zzz} {text}");
        }

        protected virtual void LogError(Exception exception, string message)
        {
            // The formatted exception details follow the message on new lines under a single
            // timestamp.
            var exceptionDetails = exception.FormatExceptionDetails();

            string text = message + Environment.NewLine + exceptionDetails;
            LogSb.AppendLine($"{DateTime.Now:yyyy-MM-dd H:mm:ss.fffffff zzz} {text}");
        }

        protected virtual void InitNewlogging()
        {
            LogSb.Clear();
            // The leading blank line separates this run's block from whatever precedes it in the
            // service log.
            LogSb.AppendLine();
        }

        private void WriteLog()
        {
            SmevSync.LogInfo(LogSb.ToString());
        }

        #endregion

        #region dataSource

        protected DataSource GetDataSource()
        {
            // Always targets the connection named by SmevSync.DbConnectionStringName.
            return SmevThreadBase.GetDataSource(SmevSync.DbConnectionStringName);
        }

        /// <summary>
        /// Помощник для составления сведений об источнике данных.
        /// </summary>
        /// <param name="dbConnectionStringName"></param>
        /// <returns>объект источника данных</returns>
        private static DataSource GetDataSource(string dbConnectionStringName)
        {
            // Id comes from the hash of the lowercased name, so names that differ only in case get
            // the same Id; the source is marked as not main, with ComplexId 0.
            return new DataSource
            {
                Id = dbConnectionStringName.ToLower().GetHashCode(),
                ComplexId = 0,
                IsMain = false,
                Name = dbConnectionStringName,
                Connection = GetConnectionSettings(dbConnectionStringName)
            };
        }

        /// <summary>
        /// Помощник для получения строки подключения к источнику данных.
        /// </summary>
        /// <param name="dbConnectionStringName"></param>
        /// <returns>объект настроек подключения к источнику данных</returns>
        private static ConnectionSettings GetConnectionSettings(string dbConnectionStringName)
        {
            // Uses the same lookup as SmevSync.Init, so workers connect with the settings that
            // passed startup.
            return SmevSyncDb.GetConnectionSettings(dbConnectionStringName);
        }

        #endregion
    }
}
