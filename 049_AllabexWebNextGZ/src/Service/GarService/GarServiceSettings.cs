namespace Allabex.WebNext.GZ.Service.GarService
{
    /// <summary>
    /// Bound from the GarServiceSettings configuration section.
    /// </summary>
    public class GarServiceSettings
    {
        public const string NAME = "GarServiceSettings";

        public string Url { get; set; }

        public string Token { get; set; }

        /// <summary>
        /// Время жизни соединения в сек. 
        /// </summary>
        public int PooledConnectionLifetime { get; set; } = 60;
        
        /// <summary>
        /// Время жизни неактивного соединения в сек. 
        /// </summary>
        public int PooledConnectionIdleTimeout { get; set; } = 30;

        /// <summary>
        /// Максимальное кол-во соединений на сервер
        /// </summary>
        public int MaxConnectionsPerServer { get; set; } = 200;

        /// <summary>
        /// Таймаут в сек.
        /// </summary>
        public int Timeout { get; set; } = 60;
    }
}
