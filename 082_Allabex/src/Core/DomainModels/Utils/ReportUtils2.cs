using System;
using System.Collections.Generic;
using System.Globalization;
using Allabex.Core.DomainObjects.Report;

namespace Allabex.Reports.Core.DomainModels.Utils
{
    /// <summary>
    /// Settings of a report for printing it in other databases.
    /// </summary>
    public static class ReportUtils2
    {
        /// <summary>
        /// The settings of the user's variant to print with in a database of the financial year
        /// <paramref name="finYear"/>: the system dates (kind "system" in <paramref name="nastrTypes"/>)
        /// are moved to that year, the day and month kept (29 February becomes the 28th); the other
        /// settings are taken as they are. Without a year all settings are taken as they are.
        /// </summary>
        public static Dictionary<string, string> GetNastrs(int? finYear, ReportObjectUser reportObjectUser, Dictionary<string, string> nastrTypes)
        {
            var result = new Dictionary<string, string>(reportObjectUser.Parameters);
            if (finYear == null)
                return result;

            foreach (var code in reportObjectUser.Parameters.Keys)
            {
                if (nastrTypes == null || !nastrTypes.TryGetValue(code, out var kind) || kind != "system")
                    continue;
                if (!DateTime.TryParseExact(result[code], "yyyy-MM-dd", CultureInfo.InvariantCulture, DateTimeStyles.None, out var date))
                    continue;
                var day = Math.Min(date.Day, DateTime.DaysInMonth(finYear.Value, date.Month));
                result[code] = new DateTime(finYear.Value, date.Month, day).ToString("yyyy-MM-dd", CultureInfo.InvariantCulture);
            }
            return result;
        }
    }
}
