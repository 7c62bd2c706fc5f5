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
        /// <summary>
        /// Runs the task of the call <paramref name="e"/>: each parameter of the task gets the value
        /// written in the call, else the one <paramref name="provider"/> gives for its name (none:
        /// the parameter's default).
        /// </summary>
        public static object ExecuteTask(ITaskArgumentsProvider provider, BasePluginEventArgs e)
        {
            return ExecuteTask(e, name => provider == null ? null : provider.GetArgumentValue(name));
        }

        /// <summary>
        /// Runs the task of the call <paramref name="e"/>: each parameter of the task gets the value
        /// written in the call, else the one of its name in <paramref name="arguments"/>.
        /// </summary>
        public static object ExecuteTask(System.Collections.Generic.IDictionary<string, object> arguments, BasePluginEventArgs e)
        {
            return ExecuteTask(e, name =>
            {
                object value;
                return arguments != null && arguments.TryGetValue(name, out value) ? value : null;
            });
        }

        private static object ExecuteTask(BasePluginEventArgs e, Func<string, object> argumentValue)
        {
            var task = Tasks.TaskProvider.Tasks[e.TaskName];
            var parameters = task.Method.GetParameters();
            var values = new object[parameters.Length];
            for (int i = 0; i < parameters.Length; i++)
            {
                object value;
                if (!e.Parameters.TryGetValue(parameters[i].Name, out value))
                    value = argumentValue(parameters[i].Name);
                if (value != null && !parameters[i].ParameterType.IsInstanceOfType(value) && value is IConvertible)
                    value = Convert.ChangeType(value, Nullable.GetUnderlyingType(parameters[i].ParameterType) ?? parameters[i].ParameterType, System.Globalization.CultureInfo.InvariantCulture);
                if (value == null && parameters[i].ParameterType.IsValueType)
                    value = Activator.CreateInstance(parameters[i].ParameterType);
                values[i] = value;
            }
            return task.Execute(values);
        }

        public static object Execute(string pluginName, ArgumentValueGetter valueGetter, PluginCallBack callBack)
        {
            var result = Create(pluginName).Execute(valueGetter);
            if (callBack != null)
                callBack(result);
            return result;
        }
    }
}
