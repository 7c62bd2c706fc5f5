using System;

namespace Allabex.Core.Configuration
{
    /// <summary>
    /// A setting of the application's configuration has changed.
    /// </summary>
    public class ConfigurationChangedEventArgs : EventArgs
    {
        public ConfigurationChangedEventArgs(string parameterName)
        {
            ParameterName = parameterName;
        }

        public ConfigurationChangedEventArgs(string parameterName, object parameterValue)
            : this(parameterName)
        {
            ParameterValue = parameterValue;
        }

        /// <summary>
        /// Name of the changed setting (e.g. "Font").
        /// </summary>
        public string ParameterName { get; private set; }

        /// <summary>
        /// The new value of the setting, where the sender gives it.
        /// </summary>
        public object ParameterValue { get; private set; }
    }
}
