namespace Allabex.SMU.DomainObjects.Data.Smev.Platform
{
    /// <summary> Тип обмена по брокеру </summary>
    public enum ExchangeType
    {
        /// <summary>
        /// Zero is UNKNOWN, so a default value counts as an unknown exchange.
        /// </summary>
        UNKNOWN = 0,
        PGU_OIV = 1,
        OIV1_OIV2 = 2,
        OIV_OIV = 3,
        IPSH = 4,
        IPSH_FK = 5,
        OIV_FK = 6
    }
}
