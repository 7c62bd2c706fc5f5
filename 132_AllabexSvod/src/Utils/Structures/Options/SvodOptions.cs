using System.Globalization;

namespace Allabex.Svod.Utils.Structures.Options
{
    /// <summary>
    /// Values of the application's options by their codes, as loaded from the data base (a code
    /// with no value holds null).
    /// </summary>
    public class SvodOptions : Dictionary<string, string>
    {
        public SvodOptions()
            : base(StringComparer.OrdinalIgnoreCase)
        {
        }

        /// <summary>The value of the option; null when it has none.</summary>
        public string GetString(string code)
        {
            return GetString(code, null);
        }

        /// <summary>The value of the option, or <paramref name="defaultValue"/> when it has none.</summary>
        public string GetString(string code, string defaultValue)
        {
            string value;
            return TryGetValue(code, out value) && value != null ? value : defaultValue;
        }

        /// <summary>
        /// The value of the option converted to <typeparamref name="T"/> ("1"/"0" also stand for
        /// true/false), or <paramref name="defaultValue"/> when it has none.
        /// </summary>
        public T GetValue<T>(string code, T defaultValue)
        {
            var value = GetString(code, null);
            if (string.IsNullOrEmpty(value))
                return defaultValue;
            var type = Nullable.GetUnderlyingType(typeof(T)) ?? typeof(T);
            if (type == typeof(bool) && (value == "1" || value == "0"))
                return (T)(object)(value == "1");
            return (T)Convert.ChangeType(value, type, CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// The password held in the option: as stored when <paramref name="key"/> is null; a password
        /// stored encrypted under a key is not read (the cipher is shown nowhere).
        /// </summary>
        public string GetPassword(string code, string key)
        {
            var value = GetString(code, null);
            if (key == null || string.IsNullOrEmpty(value))
                return value;
            throw new NotSupportedException("Шифр пароля параметра " + code + " не известен.");
        }
    }
}
