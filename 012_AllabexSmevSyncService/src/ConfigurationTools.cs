using System;
using System.Configuration;
using System.Linq;
using System.Reflection;

namespace Allabex.Smev.Sync.Service
{
    /// <summary>
    ///     Статический класс работы конфигурацией
    /// </summary>
    public static class ConfigurationTools
    {
        #region Константы

        /// <summary>
        ///     Имя имени конфигурационного файла для сервиса
        /// </summary>
        private const string APP_CONFIG_FILE = "APP_CONFIG_FILE";

        #endregion

        #region Методы

        /// <summary>
        ///     Задать имя конфигурационного файла для сервиса
        /// </summary>
        /// <param name="appConfigFile">Имя имени конфигурационного файла</param>
        public static void SetAppConfigFile(string appConfigFile)
        {
            // The path must be stored before the reset, because the configuration system reads
            // APP_CONFIG_FILE from the domain data only when it initializes again on the next
            // ConfigurationManager access.
            AppDomain.CurrentDomain.SetData(APP_CONFIG_FILE, appConfigFile);
            ResetConfigMechanism();
        }

        /// <summary>
        ///     Сброс настроек конфигурации
        /// </summary>
        private static void ResetConfigMechanism()
        {
            // Clearing these private framework fields makes ConfigurationManager read the new
            // file. If a field or the ClientConfigPaths type is absent, GetField or First throws
            // and the switch does not happen.
            var type = typeof(ConfigurationManager);

            GetField(type, "s_initState").SetValue(null, 0);
            GetField(type, "s_configSystem").SetValue(null, null);
            GetField(type.Assembly.GetTypes().First(x => x.FullName == "System.Configuration.ClientConfigPaths"), "s_current")
                .SetValue(null, null);
        }

        /// <summary>
        ///     Найти поле статическо
        /// </summary>
        /// <param name="type">Тип класса</param>
        /// <param name="fieldName">Имя поля</param>
        /// <returns>Информация о поле</returns>
        private static FieldInfo GetField(Type type, string fieldName)
        {
            if (type == null)
            {
                throw new ArgumentNullException("type");
            }

            var fieldInfo = type.GetField(fieldName, BindingFlags.NonPublic | BindingFlags.Static);
            if (fieldInfo == null)
            {
                throw new Exception(string.Format("Поле \"{0}\" не найдено в типе \"{1}\"", fieldName, type));
            }

            return fieldInfo;
        }

        #endregion
    }
}
