using System;
using System.Runtime.Caching;

namespace Allabex.WinCrypto.Misc
{
    /// <summary>
    /// Статический кэш проверки валидности сертификатов
    /// в течение минуты вместо максимаотно длинного и ненужного обращения к 
    /// серверу
    /// </summary>
    static class CertCache
    {
        /// <summary>
        /// Экземпляр ObjectCache
        /// </summary>
        private static volatile ObjectCache m_cache;
        /// <summary>
        /// условия удаления значений из кэша
        /// </summary>
        private static readonly CacheItemPolicy m_policy;
        /// <summary>
        /// регион (пока не используется)
        /// </summary>
        private static string m_region;

        /// <summary>
        /// Статический конструктор
        /// </summary>
        static CertCache()
        {
            m_region = null;
            // A named MemoryCache instance kept separate from MemoryCache.Default.
            m_cache = new MemoryCache("CertCache");
            m_policy = new CacheItemPolicy()
            {
                SlidingExpiration = new TimeSpan(0, 1, 0)
            };
        }
        /// <summary>
        /// Добавить
        /// </summary>
        /// <param name="key">ключ</param>
        /// <param name="value">значение</param>
        public static void Add(CacheKey key, CacheValue value)
        {
            // MemoryCache.Add keeps an existing entry and does not replace it, so a changed status
            // is not stored until the old one expires.
            m_cache.Add(new CacheItem(key, value, m_region), new CacheItemPolicy()
            {
                AbsoluteExpiration = DateTimeOffset.Now.Add(m_policy.SlidingExpiration)
            });
        }
        /// <summary>
        /// проверить
        /// </summary>
        /// <param name="key">ключ</param>
        /// <returns>найденное значение или null</returns>
        public static CacheValue Check(CacheKey key)
        {
            // Looks up by the key's string form; returns null when the key is missing or expired.
            return m_cache.Get(key, m_region) as CacheValue;
        }
    }
}
