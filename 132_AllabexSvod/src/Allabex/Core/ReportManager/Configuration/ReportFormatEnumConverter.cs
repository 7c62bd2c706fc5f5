using System;
using Allabex.Core.ReportManager.Enumerators;

namespace Allabex.Core.ReportManager.Configuration
{
    /// <summary>
    /// Reads the report format the settings name.
    /// </summary>
    public static class ReportFormatEnumConverter
    {
        /// <summary>
        /// The format named by <paramref name="format"/> (case-insensitive); an empty name leaves the
        /// format to the report (NotSet).
        /// </summary>
        public static ReportFormatEnum GetReportFormat(string format)
        {
            return string.IsNullOrEmpty(format) ? ReportFormatEnum.NotSet : (ReportFormatEnum)Enum.Parse(typeof(ReportFormatEnum), format, true);
        }
    }
}
