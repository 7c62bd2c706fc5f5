/*
 * Defines the one boolean attribute type: a Bit column read and computed as bool.
 */
using System;
using Allabex.DWH2.Dynamic.Core.Schema.Types.DataBase;

namespace Allabex.DWH2.Dynamic.Core.Schema.Types.Client
{
    /// <summary>
    /// The boolean attribute type.
    /// </summary>
    [Serializable]
    public sealed class BoolDataType : AttributeDataType
    {
        public static readonly BoolDataType Instance = new BoolDataType();

        /// <summary>
        /// Private, so Instance is the only BoolDataType.
        /// </summary>
        private BoolDataType() : base(DbTypes.Bit, typeof(bool), typeof(bool))
        {
        }
    }
}
