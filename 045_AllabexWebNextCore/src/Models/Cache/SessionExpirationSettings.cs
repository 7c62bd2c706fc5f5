/*
 * Holds session expiration settings, either given directly or parsed lazily from a comma-separated
 * "key=value" string on first read of ExpirationSettings. Keys are matched case-insensitively,
 * unknown keys are ignored, and missing keys fall back to Absolute mode and a 60-second timeout.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Threading;
using Allabex.DbClient.Caching;

namespace Allabex.WebNext.Core.Models.Cache
{
    /// <summary>
    /// Хранит настройки режима просрочки сессий.
    /// </summary>
    public class SessionExpirationSettings
    {
        private const string EXPIRATION_MODE_KEY = "ExpirationMode";
        private const string EXPIRATION_TIMEOUT_KEY = "ExpirationTimeout";
        
        private Allabex.DbClient.Caching.ExpirationSettings? m_expirationSettings;
        
        private readonly string m_expirationSettingsConfig;

        /// <summary>
        /// Получает настройки режима просрочки сессий.
        /// </summary>
        public Allabex.DbClient.Caching.ExpirationSettings ExpirationSettings => LazyInitializer.EnsureInitialized(ref m_expirationSettings, () =>
        {
            // Splits on commas, drops empty entries and trims each side of "=", so "
            // ExpirationMode = Absolute , ExpirationTimeout = 300 " yields two pairs. An entry
            // without "=" makes pair[1] throw, and a key repeated in any letter case makes
            // ToDictionary throw.
            Dictionary<string, string> pairs = m_expirationSettingsConfig
                .Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries)
                .Select(ParseOption)
                .ToDictionary(
                    pair => pair[0], 
                    pair => pair[1], 
                    StringComparer.OrdinalIgnoreCase);

            ExpirationMode expirationMode = ExpirationMode.Absolute;
            if (pairs.TryGetValue(EXPIRATION_MODE_KEY, out string? expirationModestring))
            {
                // Parsing ignores case, and a name that is not an ExpirationMode member throws.
                expirationMode = (ExpirationMode) Enum.Parse(typeof(ExpirationMode), expirationModestring, true);
            }

            TimeSpan expirationTimeout = TimeSpan.FromSeconds(1*60);
            if (pairs.TryGetValue(EXPIRATION_TIMEOUT_KEY, out string? expirationTimeoutString))
            {
                // NumberStyles.None accepts digits only, with no sign, so "300" gives five minutes
                // and "-5" throws.
                expirationTimeout = TimeSpan.FromSeconds(int.Parse(expirationTimeoutString, NumberStyles.None, CultureInfo.InvariantCulture));
            }

            return new Allabex.DbClient.Caching.ExpirationSettings(expirationMode, expirationTimeout);
        });

        private string[] ParseOption(string option)
        {
            string[] pair = option.Split('=');
            return pair.Select(p => p.Trim()).ToArray();
        }
        
        public SessionExpirationSettings(string expirationSettingsConfig)
        {
            m_expirationSettingsConfig = expirationSettingsConfig;
        }

        /// <summary>
        /// The settings are stored directly, so the lazy factory never runs and no config string is
        /// kept.
        /// </summary>
        public SessionExpirationSettings(Allabex.DbClient.Caching.ExpirationSettings expirationSettings)
        {
            m_expirationSettings = expirationSettings;
        }
    }
}
