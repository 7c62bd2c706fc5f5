/*
 * Defines the integer attribute type: an Int column read as int, computed as double.
 */
using System;
using Allabex.DWH2.Dynamic.Core.Schema.Types.DataBase;

namespace Allabex.DWH2.Dynamic.Core.Schema.Types.Client
{
    /// <summary>
    /// The integer attribute type.
    /// </summary>
    [Serializable]
    public sealed class IntDataType : AttributeDataType
    {
        public static readonly IntDataType Instance = new IntDataType();

        /// <summary>
        /// Private, so Instance is the only IntDataType.
        /// </summary>
        private IntDataType() : base(DbTypes.Int, typeof(int), typeof(double))
        {
        }
    }
}
