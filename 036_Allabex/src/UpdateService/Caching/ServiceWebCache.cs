using System;
using System.Runtime.Caching;

namespace Allabex.UpdateService.Caching
{
    /// <summary>
    /// Реализует интерфейс <see cref="IServiceCache"/> для сохранения данных в <see cref="MemoryCache"/>
    /// кэше памяти по умолчанию.
    /// </summary>
    public class ServiceWebCache : IServiceCache
    {
        /// <summary>
        /// Создает экземпляр  <see cref="ServiceWebCache"/> с использованием указанного кэша (<see cref="MemoryCache"/>).
        /// </summary>
        /// <param name="cache">Кэш (<see cref="MemoryCache"/>) для использования в новом экземпляре.</param>
        public ServiceWebCache(MemoryCache cache) {
            if (cache == null) throw new ArgumentNullException(nameof(cache));
            Cache = cache;
        }

        /// <summary>
        /// Возвращает кэш, используемый сервисом.
        /// </summary>
        public MemoryCache Cache { get; private set; }

        /// <summary>
        /// Добавляет объект в кэш и не устанавливает ни подвижное, ни абсолютное время окончания срока, по
        /// истечении которого кэшированный объект будет удалён.
        /// </summary>
        /// <param name="key">Уникальный идентификатор кэшированных данных.</param>
        /// <param name="value">Объект, вставляемые в кэш.</param>
        public void Insert(string key, object value) {
            // MemoryCache.Set replaces an existing entry with the same key. MaxValue means no absolute
            // expiration.
            Cache.Set(key, value, DateTimeOffset.MaxValue);
        }

        /// <summary>
        /// Добавляет объект в кэш с определённым абсолютным временем окончания срока, по истечении которого 
        /// кэшированный объект будет удалён.
        /// </summary>
        /// <param name="key">Уникальный идентификатор кэшированных данных.</param>
        /// <param name="value">Объект, вставляемые в кэш.</param>
        /// <param name="absoluteExpiration">Момент становится недействительным и удаляется.</param>
        public void Insert(string key, object value, DateTime absoluteExpiration) {
            // The DateTime converts implicitly to DateTimeOffset; an Unspecified Kind is treated
            // as local time.
            Cache.Set(key, value, absoluteExpiration);
        }

        /// <summary>
        /// Добавляет объект в кэш с определённым подвижным временем окончания срока действия, по истечении которого 
        /// кэшированный объект будет удалён.
        /// </summary>
        /// <param name="key">Уникальный идентификатор кэшированных данных.</param>
        /// <param name="value">Объект, вставляемые в кэш.</param>
        /// <param name="slidingExpiration">Интервал между временем, когда к кэшированному объекту в последний раз 
        /// обращался код, и временем, когда объект становится недействительным и удаляется из кэша.
        /// Если значение параметра slidingExpiration равно TimeSpan.Zero, то срок годности элемента не станет подвижным,
        /// и ему будет присвоено абсолютное значение параметра Cache.NoSlidingExpiration.</param>
        public void Insert(string key, object value, TimeSpan slidingExpiration) {
            // MemoryCache throws ArgumentOutOfRangeException for a negative sliding interval or
            // one over a year. TimeSpan.Zero means no sliding expiration.
            Cache.Set(key, value, new CacheItemPolicy { SlidingExpiration = slidingExpiration });
        }

        /// <summary>
        /// Добавляет объект в кэш с определённым подвижным и абсолютным временем окончания срока действия, по истечении которого 
        /// кэшированный объект будет удалён.
        /// </summary>
        /// <param name="key">Уникальный идентификатор кэшированных данных.</param>
        /// <param name="value">Объект, вставляемые в кэш.</param>
        /// <param name="absoluteExpiration">Момент становится недействительным и удаляется.</param>
        /// <param name="slidingExpiration">Интервал между временем, когда к кэшированному объекту в последний раз 
        /// обращался код, и временем, когда объект становится недействительным и удаляется из кэша.
        /// Если значение параметра slidingExpiration равно TimeSpan.Zero, то срок годности элемента не станет подвижным,
        /// и ему будет присвоено абсолютное значение параметра Cache.NoSlidingExpiration.</param>
        public void Insert(string key, object value, DateTime absoluteExpiration, TimeSpan slidingExpiration) {
            // MemoryCache rejects a policy with both a finite absolute time and a non-zero sliding
            // interval (ArgumentException), so one of the two must be left at its no-expiration
            // value.
            Cache.Set(key, value, new CacheItemPolicy { AbsoluteExpiration = absoluteExpiration, SlidingExpiration = slidingExpiration });
        }

        /// <summary>
        /// Получает элемент, указанный из кэша. и возвращает пустую ссылку (Nothing в Visual Basic), если указанный элемент не найден.
        /// </summary>
        /// <param name="key">Идентификатор элемента кэшированных данных, полученного из кэша</param>
        public object Get(string key) {
            // Returns null for an absent or expired key; a null key throws ArgumentNullException.
            return Cache.Get(key);
        }
    }
}
