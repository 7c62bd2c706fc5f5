using System;
using System.IO;
using System.Reflection;
using System.Text;
using Allabex.Core.Logging;

namespace Allabex.SMU.Utils.Utils
{
    /// <summary>
    /// Чтение встроенных ресурсов.
    /// </summary>
    public static class ResourceUtils
    {
        /// <summary>
        /// Загрузить содержимое ресурса.
        /// </summary>
        /// <param name="resourceName">Имя ресурса. Пробелы будут автоматически заменять на символ подчёркивания.</param>
        /// <param name="encoding">Кодировка для преобразования содержимого ресурса в строку.</param>
        /// <returns>Содержимое ресурса.</returns>
        public static string LoadStringFromCallingAssembly(string resourceName, Encoding encoding)
        {
            // GetCallingAssembly returns the assembly of the method that called this one, so the
            // call must come straight from the assembly that holds the resource.
            return LoadString(Assembly.GetCallingAssembly(), resourceName, encoding);
        }

        /// <summary>
        /// Загрузить содержимое ресурса.
        /// </summary>
        /// <param name="assembly">Сборка, содержащая ресурс.</param>
        /// <param name="resourceName">Имя ресурса. Пробелы будут автоматически заменять на символ подчёркивания.</param>
        /// <param name="encoding">Кодировка для преобразования содержимого ресурса в строку.</param>
        /// <returns>Содержимое ресурса.</returns>
        public static string LoadString(this Assembly assembly, string resourceName, Encoding encoding)
        {
            return LoadObject<string>(assembly, resourceName, stream => LoadString(stream, encoding));
        }

        private static string LoadString(Stream stream, Encoding encoding)
        {
            using (var streamReader = new StreamReader(stream, encoding))
            {
                return streamReader.ReadToEnd();
            }
        }

        /// <summary>
        /// Загрузить объект указанного типа из потока, который получается из ресурса.
        /// </summary>
        /// <param name="assembly">Сборка, содержащая ресурс.</param>
        /// <param name="resourceName">Имя ресурса. Пробелы будут автоматически заменять на символ подчёркивания.</param>
        /// <param name="func">Дилегат, загружающий объект из потока.</param>
        /// <returns>Объект из ресурса.</returns>
        public static T LoadObject<T>(this Assembly assembly, string resourceName, Func<Stream, T> func) where T : class
        {
            // Errors are logged and null is returned; missing input or a missing resource never
            // throws here.
            if (assembly == null)
            {
                LoggingError("Не инициализирована сборка.");
                return null;
            }
            if (String.IsNullOrEmpty(resourceName))
            {
                LoggingError("Не инициализировано имя ресурса.");
                return null;
            }
            if (func == null)
            {
                LoggingError("Не инициализирован делегат построения объекта из потока ресурса.");
                return null;
            }

            // The name is built from the assembly name and the given path. A name that already has
            // the full prefix would get it a second time.
            resourceName = MakeFullResourceName(assembly, resourceName);
            using (var stream = assembly.GetManifestResourceStream(resourceName))
            {
                if (stream == null)
                {
                    LoggingError(String.Format("Ресурс [{0}] отсутствует или является невидимым для вызывающего объекта.", resourceName));
                    return null;
                }
                // The stream is disposed once this block ends, so func must finish reading it and
                // must not keep it.
                var res = func(stream);
                if (res == null)
                {
                    LoggingError(String.Format("Делегат загрузки объекта [{0}] вернул пустую ссылку на объект.", resourceName));
                }
                return res;
            }
        }

        private static void LoggingError(string message)
        {
            Loggers.Main.ErrorFormat("Ошибка загрузки объекта из ресурса. {0}", message);
        }

        /// <summary>
        /// Получить полное имя ресурса.
        /// <code>
        /// Если имя ресурса: SQL скрипты/Create.sql, 
        /// сборка: SMU.Server, то
        /// результат: SMU.Server.SQL_скрипты.Create.sql
        /// </code>
        /// </summary>
        /// <param name="assembly">Сборка, содержащая ресурс.</param>
        /// <param name="resourceName">Имя ресурса. Пробелы будут автоматически заменять на символ подчёркивания.</param>
        /// <returns>Полное имя ресурса.</returns>
        public static string MakeFullResourceName(Assembly assembly, string resourceName)
        {
            // Spaces become underscores and both kinds of slash become dots: "SQL
            // скрипты/Create.sql" in SMU.Server gives "SMU.Server.SQL_скрипты.Create.sql".
            resourceName = resourceName.Replace(" ", "_")
                .Replace("\\", ".")
                .Replace("/", ".");
            return assembly.GetName().Name + "." + resourceName;
        }
    }
}
