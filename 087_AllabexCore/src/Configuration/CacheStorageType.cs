using System.ComponentModel;

namespace Allabex.Core.Configuration
{
    /// <summary>
    /// Where the client keeps its cache of server data.
    /// </summary>
    public enum CacheStorageType
    {
        [Description("Не использовать")]
        None = 0,

        [Description("В памяти")]
        InMemory = 1,

        [Description("Локальный сервер")]
        Server = 2,

        [Description("Веб-сервис кэша")]
        WebService = 3,

        [Description("Служба кэша сервера приложений")]
        Awcfhcs = 4
    }
}
