namespace Allabex.WinCrypto.Misc
{
    /// <summary>
    /// Cached result of a certificate check.
    /// </summary>
    class CacheValue
    {
        /// <summary>
        /// Статус действител/не действителен, проверен обращением к внешнему ресурсу
        /// </summary>
        public CheckStatus Status;
    }
}
