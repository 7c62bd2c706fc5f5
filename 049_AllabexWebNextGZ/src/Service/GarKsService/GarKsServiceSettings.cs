namespace Allabex.WebNext.GZ.Service.GarKsService
{
    /// <summary>
    /// Bound from the GarKsServiceSettings section. Its presence is what enables the client
    /// registration.
    /// </summary>
    public class GarKsServiceSettings
    {
        public const string NAME = "GarKsServiceSettings";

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
