using Allabex.SMEV.Utils;
using System.Collections.Generic;
using System.Linq;

namespace Allabex.SMEV.Service2.SmevWorkers
{
    /// <summary>
    /// Контекст для <see cref="Worker"/>
    /// Содержит данные, срез которых может потребоваться воркеру
    /// </summary>
    public class WorkerContext
    {
        /// <summary>
        /// Директория логов.
        /// </summary>
        public string LogStorePath { get; }

        /// <summary>
        /// Добавлять ли пустые логи.
        /// </summary>
        public bool LogEmptyLog { get; set; }

        /// <summary>
        /// Тип сохранения сессионных логов.
        /// </summary>
        public SessionLoggerSaveType LogSaveType { get; set; }

        /// <summary>
        /// Задержка между циклами.
        /// </summary>
        public System.TimeSpan? CycleDelay { get; set; }

        /// <summary>
        /// Создать контекст
        /// </summary>
        public WorkerContext(string logStorePath)
        {
            LogStorePath = logStorePath;
        }

        /// <summary>
        /// Обязательные для формирования идентификатора воркера ключи
        /// </summary>
        public virtual Dictionary<string, object> GetIdKeys()
        {
            // LogEmptyLog and LogSaveType are not part of the id, so contexts differing only in
            // those give the same id.
            var keys = new Dictionary<string, object>
            {
                { nameof(LogStorePath), LogStorePath },
                { nameof(CycleDelay), CycleDelay }
            };
            return keys;
        }

        /// <summary>
        /// Строка-идентификатор воркера из ключей <see cref="GetIdKeys"/> в виде пар "ключ: значение"
        /// </summary>
        public virtual string GetId()
        {
            var keys = GetIdKeys();

            // Null values print as "NULL". For example, keys LogStorePath = logs and CycleDelay =
            // null give "LogStorePath: logs, CycleDelay: NULL".
            var pairs = keys.Select(pair => $"{pair.Key}: {pair.Value ?? "NULL"}");

            var id = string.Join(", ", pairs);
            return id;
        }
    }
}
