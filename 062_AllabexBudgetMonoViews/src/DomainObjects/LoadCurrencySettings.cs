using System;
using Allabex.Core.Collections;

namespace Allabex.Budget.DomainObjects
{
    /// <summary>
    /// Settings of the server task that loads currency rates: the currencies (link - name), whether
    /// holidays are skipped, and the proxy the rates are fetched through.
    /// </summary>
    [Serializable]
    public class LoadCurrencySettings
    {
        public LoadCurrencySettings()
        {
            Currency = new SerializableDictionary<int, string>();
        }

        public SerializableDictionary<int, string> Currency { get; set; }

        public bool IgnoreHolidays { get; set; }

        public bool UseProxy { get; set; }

        public string ProxyServer { get; set; }

        public int ProxyServerPort { get; set; }

        public string ProxyLogin { get; set; }

        public string DecryptedProxyPassword { get; set; }

        /// <summary>Timeout of a request through the proxy, in seconds.</summary>
        public int ProxyTimeout { get; set; }
    }
}
