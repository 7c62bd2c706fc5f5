using System;

namespace Allabex.UploadService.Configuration
{
    /// <summary>
    /// A call that the current settings do not allow, e.g. a crypto call with the crypto module off.
    /// </summary>
    [Serializable]
    public class ConfigException : Exception
    {
        public ConfigException(string message) : base(message)
        {
        }
    }
}
