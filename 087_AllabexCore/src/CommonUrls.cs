namespace Allabex.Core
{
    /// <summary>
    /// Addresses of public services the application takes data from.
    /// </summary>
    public static class CommonUrls
    {
        /// <summary>
        /// The production calendar (holidays and shortened days by year) of the open data portal,
        /// as CSV; the host may point it elsewhere.
        /// </summary>
        public static string ImportNsiCalendarDays { get; set; } = "https://data.gov.ru/opendata/7708660670-proizvcalendar/data-20191112T1252-structure-20191112T1247.csv";
    }
}
