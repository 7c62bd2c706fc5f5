using System;
using Allabex.DWH2.Dynamic.Core.Schema.Types.DataBase;

namespace Allabex.DWH2.Dynamic.Core.Schema.Types.Client
{
    /// <summary>
    /// The date attribute type.
    /// </summary>
    [Serializable]
    public sealed class DateDataType : AttributeDataType
    {
        public static readonly DateDataType Instance = new DateDataType();

        private DateDataType() : base(DbTypes.DateTime, typeof(DateTime), typeof(DateTime))
        {
        }
    }
}
