namespace Allabex.DWH2.Dynamic.Core.Schema.Types.DataBase
{
    /// <summary>
    /// Database column types of attributes.
    /// </summary>
    public enum DbTypes
    {
        Int,
        BigInt,
        Bit,
        Decimal,
        Date,
        DateTime,
        SmallDateTime,
        NVarChar
    }
}
