namespace Allabex.WinCrypto.Misc
{
    /// <summary>
    /// Сгенерированный для cache ID (Serial-Issuer)
    /// </summary>
    class CacheKey
    {
        /// <summary>
        /// Серийный номер
        /// </summary>
        protected string Serial;
        /// <summary>
        /// Сертификат выдан
        /// </summary>
        protected string Issuer;

        /// <summary>
        /// Key made from serial and issuer; both take part in its string form.
        /// </summary>
        public CacheKey(string serial, string issuer)
        {
            Serial = serial;
            Issuer = issuer;
        }
        /// <summary>
        /// Сериализовать ключ
        /// </summary>
        /// <returns>сериализованный ключ</returns>
        public override string ToString()
        {
            // Becomes "serial-issuer", for example "01AB-CN=Root". A hyphen inside either part
            // could make two different pairs collide.
            return string.Format("{0}-{1}", Serial, Issuer);
        }
        /// <summary>
        /// Неявное преобразование в строку
        /// </summary>
        /// <param name="key">ключ</param>
        /// <returns>сериализованный ключ</returns>
        public static implicit operator string(CacheKey key)
        {
            return key.ToString();
        }
    }
}
