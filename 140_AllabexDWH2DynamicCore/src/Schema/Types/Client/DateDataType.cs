using System;
using Allabex.DWH2.Dynamic.Core.Schema.Types.DataBase;

namespace Allabex.DWH2.Dynamic.Core.Schema.Types.Client
{
    /// <summary>
    /// The date attribute type: its column holds the date as a yyyymmdd number, as 066's SQL reads it.
    /// </summary>
    [Serializable]
    public sealed class DateDataType : AttributeDataType
    {
        public static readonly DateDataType Instance = new DateDataType();

        private DateDataType() : base(DbTypes.Date, typeof(DateTime), typeof(DateTime))
        {
        }
    }
}
