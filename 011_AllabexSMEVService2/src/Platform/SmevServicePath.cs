namespace Allabex.SMEV.Service2.Platform
{
    /// <summary>
    /// Пути сервиса: каталог запуска, каталог данных (там лежит appsettings.json) и его временный
    /// каталог. Каталог данных берется из RuntimeHelper, то есть из командной строки или по ОС.
    /// </summary>
    public class SmevServicePath
    {
        public const string ConfigurationFileName = "appsettings.json";

        /// <summary>
        /// Каталог, из которого запущен сервис.
        /// </summary>
        public static string StartupPath => AppDomain.CurrentDomain.BaseDirectory;

        public string ApplicationDataPath => RuntimeHelper.ApplicationDataPath;

        public string ApplicationTempPath => RuntimeHelper.ApplicationTempPath;

        /// <summary>
        /// Файл конфигурации в каталоге данных.
        /// </summary>
        public string ConfigurationFile => Path.Combine(ApplicationDataPath, ConfigurationFileName);

        /// <summary>
        /// Создает каталог данных и, если в нем нет файла конфигурации, копирует туда файл из
        /// каталога запуска.
        /// </summary>
        public void ConfigureConfigurationFile()
        {
            Directory.CreateDirectory(ApplicationDataPath);

            if (File.Exists(ConfigurationFile))
                return;

            var startupFile = Path.Combine(StartupPath, ConfigurationFileName);
            if (File.Exists(startupFile))
                File.Copy(startupFile, ConfigurationFile);
        }
    }
}
