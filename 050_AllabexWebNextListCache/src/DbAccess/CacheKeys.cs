namespace Allabex.WebNext.ListCache.DbAccess
{
    public static class CacheKeys
    {
        /// <summary>
        /// Признак подключения к базе данных
        /// </summary>
        public static string GetDbKey(string server, string database) => "list:db:" + server + database;
        /// <summary>
        /// Признак имени пользователя
        /// </summary>
        public static string GetUserKey(string user) => "list:user:" + user;
        /// <summary>
        /// Признак объектного имени
        /// </summary>
        public static string GetObjectKey(string code) => "list:obj:" + code;
        /// <summary>
        /// Признак ключа в хранении
        /// </summary>
        public static string GetKeyValue(string key, string subkey) => $"list:#{key}@{subkey}";
    }
}
