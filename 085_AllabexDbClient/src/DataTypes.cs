namespace Allabex.DbClient
{
    /// <summary>
    /// Kind of a value written into SQL text.
    /// </summary>
    public enum DataTypes
    {
        Unknown,
        String,
        Integer,
        Decimal,
        Float,
        Boolean,
        DateTime,
        Guid,
        Binary
    }
}
