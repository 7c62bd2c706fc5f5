/*
 * Defines the one string attribute type: an NVarChar column read and computed as string.
 */
using System;
using Allabex.DWH2.Dynamic.Core.Schema.Types.DataBase;

namespace Allabex.DWH2.Dynamic.Core.Schema.Types.Client
{
    /// <summary>
    /// The string attribute type.
    /// </summary>
    [Serializable]
    public sealed class StringDataType : AttributeDataType
    {
        public static readonly StringDataType Instance = new StringDataType();

        /// <summary>
        /// Private, so Instance is the only StringDataType.
        /// </summary>
        private StringDataType() : base(DbTypes.NVarChar, typeof(string), typeof(string))
        {
        }
    }
}
