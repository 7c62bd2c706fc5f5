using System;
using System.IO;
using System.Reflection;

namespace Allabex.Core.Plugins
{
    /// <summary>
    /// Finds and runs plug-ins by name: "Full.Type.Name@Assembly.dll", the assembly being a file
    /// in the application's folder.
    /// </summary>
    public static class PluginHandler
    {
        /// <summary>
        /// The message shown for an item that does not work in the standard mode of the application.
        /// </summary>
        public static string GetNotSupportStandardModeMessage()
        {
            return "Функция недоступна в стандартном режиме работы";
        }

        /// <summary>
        /// Makes the plug-in named <paramref name="pluginName"/>.
        /// </summary>
        public static Plugin Create(string pluginName)
        {
            if (string.IsNullOrEmpty(pluginName))
                throw new ArgumentNullException("pluginName", "Не задано имя плагина");
            var parts = pluginName.Split('@');
            if (parts.Length != 2)
                throw new ArgumentException(string.Format("Неверное имя плагина '{0}': ожидается 'тип@сборка'", pluginName), "pluginName");

            var assembly = Assembly.LoadFrom(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, parts[1]));
            var type = assembly.GetType(parts[0], true);
            var plugin = Activator.CreateInstance(type, true) as Plugin;
            if (plugin == null)
                throw new InvalidOperationException(string.Format("Тип '{0}' не является плагином", parts[0]));
            return plugin;
        }

        /// <summary>
        /// Runs the plug-in named <paramref name="pluginName"/> with the arguments
        /// <paramref name="valueGetter"/> gives and hands its result to <paramref name="callBack"/>.
        /// </summary>
        public static object Execute(string pluginName, ArgumentValueGetter valueGetter, PluginCallBack callBack)
        {
            var result = Create(pluginName).Execute(valueGetter);
            if (callBack != null)
                callBack(result);
            return result;
        }
    }
}
