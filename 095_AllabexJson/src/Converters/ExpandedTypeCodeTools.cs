using System;

namespace Allabex.Json.Converters
{
    /// <summary>
    /// The <see cref="ExpandedTypeCode"/> of a CLR type.
    /// </summary>
    public static class ExpandedTypeCodeTools
    {
        /// <summary>
        /// Guid, byte[] and TimeSpan get their own codes; every other type the code of its
        /// <see cref="TypeCode"/> (nullable types that of their underlying type).
        /// </summary>
        public static ExpandedTypeCode GetTypeCode(Type type)
        {
            type = Nullable.GetUnderlyingType(type) ?? type;
            if (type == typeof(Guid))
                return ExpandedTypeCode.Guid;
            if (type == typeof(byte[]))
                return ExpandedTypeCode.ByteArray;
            if (type == typeof(TimeSpan))
                return ExpandedTypeCode.TimeSpan;
            return (ExpandedTypeCode)Type.GetTypeCode(type);
        }
    }
}
