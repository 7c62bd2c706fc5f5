/*
 * Points the current AppDomain at another configuration file, then clears ConfigurationManager's
 * cached static state by reflection so that configuration is initialised again on its next use.
 */
using System;
using System.Configuration;
using System.Linq;
using System.Reflection;

namespace Allabex.SMEV.Service
{
    /// <summary>
    /// Инструменты работы с конфигурацией.
    /// </summary>
    public static class ConfigurationTools
    {
        private const string APP_CONFIG_FILE = "APP_CONFIG_FILE";

        /// <summary>
        /// Установка адреса конфигурационного файла.
        /// </summary>
        /// <param name="appConfigFile">Адрес конфигурационного файла.</param>
        public static void SetAppConfigFile(string appConfigFile)
        {
            AppDomain.CurrentDomain.SetData(APP_CONFIG_FILE, appConfigFile);
            ResetConfigMechanism();
        }

        private static void ResetConfigMechanism()
        {
            var configType = typeof(ConfigurationManager);
            // Reset order: the init state goes back to 0, then the cached configuration system is
            // dropped, then the cached client configuration paths.
            GetField(configType, "s_initState").SetValue(null, 0);
            GetField(configType, "s_configSystem").SetValue(null, null);

            // First throws if no type with this full name exists in the System.Configuration
            // assembly.
            var type = configType.Assembly.GetTypes().First(x => x.FullName == "System.Configuration.ClientConfigPaths");
            GetField(type, "s_current").SetValue(null, null);
        }

        private static FieldInfo GetField(Type type, string fieldName)
        {
            if (null == type) throw new ArgumentNullException("type");
            // A missing field raises an exception naming the field and type, so a failed reset
            // does not pass silently.
            var fi = type.GetField(fieldName, BindingFlags.NonPublic | BindingFlags.Static);
            if (null == fi)
            {
                throw new Exception($@"Поле ""{fieldName}"" не найдено в типе ""{type}""");
            }
            return fi;
        }
    }
}
