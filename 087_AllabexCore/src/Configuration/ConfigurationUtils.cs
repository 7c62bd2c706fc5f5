using System;
using System.Globalization;

namespace Allabex.Core.Configuration
{
    /// <summary>
    /// Reads and writes the named values of a settings section with their types: values are kept
    /// as invariant strings, and a missing or empty value reads as the default.
    /// </summary>
    public static class ConfigurationUtils
    {
        public static T Get<T>(SettingsSection settings, string key, T defaultValue)
        {
            var value = settings.Get(key, null);
            if (value == null)
                return defaultValue;
            if (typeof(T) == typeof(string))
                return (T)(object)value;
            if (value.Length == 0)
                return defaultValue;

            var type = Nullable.GetUnderlyingType(typeof(T)) ?? typeof(T);
            return (T)(type.IsEnum ? Enum.Parse(type, value) : Convert.ChangeType(value, type, CultureInfo.InvariantCulture));
        }

        public static void Set<T>(SettingsSection settings, string key, T value)
        {
            settings.Set(key, value == null ? null : Convert.ToString(value, CultureInfo.InvariantCulture));
        }
    }
}
