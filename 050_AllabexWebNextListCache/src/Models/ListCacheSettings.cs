/*
 * Holds list cache options: the SQL cache text, a schedule interval or daily times, and flags for
 * session data, pooled transactions and the daily scheduler. GetSqlCacheSettings builds a
 * SqlCacheSettings from SqlCache on its first call and reuses that object afterwards.
 */
using Allabex.DbClient;
using Allabex.DbClient.Caching;
using System.Collections.Generic;
using System.Threading;

namespace Allabex.WebNext.ListCache.Models
{
    public class ListCacheSettings
    {
        public const string NAME = "ListCache";

        private SqlCacheSettings m_cacheSettings;
        public SqlCacheSettings GetSqlCacheSettings(DbAccessProvider dbAccessProvider)
        {
            // Only the first stored instance is kept, so the provider passed on later calls and
            // any later SqlCache change are ignored.
            return LazyInitializer.EnsureInitialized(ref m_cacheSettings, () => new SqlCacheSettings(dbAccessProvider, SqlCache));
        }

        public string SqlCache { get; set; }
        public int Interval { get; set; } = 0;
        public List<string> DailyAtHourAndMinute { get; set; } = new List<string>();
        public bool DataInSession { get; set; }
        public bool PoolTransactions { get; set; }
        public bool UseDailyScheduler { get; set; }

        /// <summary>
        /// Конструктор по умолчанию
        /// </summary>
        public ListCacheSettings()
        {
        }
        /// <summary>
        /// Конструктор экземпляра класса
        /// </summary>
        public ListCacheSettings(string str)
        {
            SqlCache = str;
        }
    }
}
