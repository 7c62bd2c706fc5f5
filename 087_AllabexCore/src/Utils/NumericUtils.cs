using System;

namespace Allabex.Core.Utils
{
    /// <summary>
    /// Checks on numeric types.
    /// </summary>
    public static class NumericUtils
    {
        /// <summary>
        /// True for the integer and floating-point types and decimal (nullable ones too).
        /// </summary>
        public static bool IsNumeric(this Type type)
        {
            if (type == null)
                return false;
            type = Nullable.GetUnderlyingType(type) ?? type;
            switch (Type.GetTypeCode(type))
            {
                case TypeCode.Byte:
                case TypeCode.SByte:
                case TypeCode.Int16:
                case TypeCode.UInt16:
                case TypeCode.Int32:
                case TypeCode.UInt32:
                case TypeCode.Int64:
                case TypeCode.UInt64:
                case TypeCode.Single:
                case TypeCode.Double:
                case TypeCode.Decimal:
                    return true;
                default:
                    return false;
            }
        }
    }
}
