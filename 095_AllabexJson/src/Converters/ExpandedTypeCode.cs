namespace Allabex.Json.Converters
{
    /// <summary>
    /// Type of a column's values as the JSON converters write it: the codes of
    /// <see cref="System.TypeCode"/> with the same numbers, and the types TypeCode lacks.
    /// </summary>
    public enum ExpandedTypeCode
    {
        Empty = 0,
        Object = 1,
        DBNull = 2,
        Boolean = 3,
        Char = 4,
        SByte = 5,
        Byte = 6,
        Int16 = 7,
        UInt16 = 8,
        Int32 = 9,
        UInt32 = 10,
        Int64 = 11,
        UInt64 = 12,
        Single = 13,
        Double = 14,
        Decimal = 15,
        DateTime = 16,
        String = 18,
        Guid = 100,
        ByteArray = 101,
        TimeSpan = 102
    }
}
