/*
 * Converts dates between four string layouts and formats DateTime values into them, so callers can
 * move between compact and dotted day-month-year and year-month-day forms. Each string method
 * takes the layout of its input as a DF value. It returns the input unchanged when the input
 * already has the target layout. Otherwise it checks the length and, for dotted input, the dot
 * positions, then rearranges the pieces. Unsupported layouts and input that fails these checks
 * give an empty string instead of an exception.
 */
using System;

namespace Allabex.WebNext.Core
{
    public class CustomDateTime
    {
        #region enum DF

        /// <summary>
        /// Judged from the parsing: YMD is yyyyMMdd, DMY is ddMMyyyy, DMYP is dd.MM.yyyy and YMDP
        /// is yyyy.MM.dd.
        /// </summary>
        public enum DF : int
        {
            YMD  ,
            DMY  ,
            DMYP ,
            YMDP
        }

        #endregion

        #region ConvertTo

        public static string ConvertToDMY(string date, DF df)
        {
            // Input already in the target layout is passed through with no length or content
            // check.
            if (df == DF.DMY)
                return date;
            else if (df == DF.YMD)
            {
                // Only the length is checked, not that the characters are digits; e.g. "12345678"
                // becomes "78561234".
                if (date.Length != 8)
                    return "";

                var Years  = date.Substring(0,   4);
                var Month  = date.Substring(4,   2);
                var Day    = date.Substring(6,   2);

                return string.Format("{0}{1}{2}", Day, Month, Years);
            }
            else if (df == DF.YMDP)
            {
                // A length of 10 with the first dot at 4 and the last at 7 means exactly two dots,
                // so Split gives three parts; e.g. "1234.56.78" gives "78561234".
                if (date.Length != 10 || date.IndexOf('.') != 4 || date.LastIndexOf('.') != 7)
                    return "";
                
                var ss = date.Split('.');

                return string.Format("{0}{1}{2}", ss[2], ss[1], ss[0]);
            }

            // A DMYP source reaches this return, so it also yields "".
            return "";
        }

        public static string ConvertToDMYP(string date, DF df)
        {
            if (df == DF.DMYP)
                return date;
            else if (df == DF.YMD)
            {
                if (date.Length != 8)
                    return "";

                var Years  = date.Substring(0,   4);
                var Month  = date.Substring(4,   2);
                var Day    = date.Substring(6,   2);

                return string.Format("{0}.{1}.{2}", Day, Month, Years);
            }
            else if (df == DF.YMDP)
            {
                if (date.Length != 10 || date.IndexOf('.') != 4 || date.LastIndexOf('.') != 7)
                    return "";

                var ss = date.Split('.');

                return string.Format("{0}.{1}.{2}", ss[2], ss[1], ss[0]);
            }

            // A DMY source is not handled here and yields "".
            return "";
        }

        public static string ConvertToDMY(DateTime dt)
        {
            // Zero-pads day and month, e.g. 5 March 2024 gives "05032024".
            return $"{dt.Day:D2}{dt.Month:D2}{dt.Year:D4}";
        }

        public static string ConvertToDMYP(DateTime dt)
        {
            // Day and month are zero-padded: 5 March 2024 gives "05.03.2024", which
            // ConvertToYMD's strict DMYP path accepts.
            return $"{dt.Day:D2}.{dt.Month:D2}.{dt.Year:D4}";
        }
        
        public static string ConvertToYMD(DateTime dt)
        {
            // Month and day are padded to two digits, but the year is written without padding.
            return $"{dt.Year}{((dt.Month > 9) ? dt.Month.ToString(): "0" + dt.Month)}{((dt.Day > 9) ? dt.Day.ToString() : "0" + dt.Day)}";
        }

        public static string ConvertToYMD(string date, DF df)
        {
            if (df == DF.YMD)
                return date;
            else if (df == DF.DMY)
            {
                if (date.Length != 8)
                    return "";

                var Day   = date.Substring(0, 2);
                var Month = date.Substring(2, 2);
                var Years = date.Substring(4, 4);

                return $"{Years}{Month}{Day}";
            }
            else if (df == DF.DMYP)
            {
                // Input without dots at 2 and 5 falls back to DateTimeOffset.TryParse with the
                // current culture and is formatted as yyyyMMdd; if parsing fails, the result is
                // "".
                if (date.Length != 10 || date.IndexOf('.') != 2 || date.LastIndexOf('.') != 5)
                {
                    if (DateTimeOffset.TryParse(date, out var dt))
                        return dt.ToString("yyyyMMdd");
                    
                    return "";
                }


                var Day   = date.Substring(0, 2);
                var Month = date.Substring(3, 2);
                var Years = date.Substring(6, 4);

                return $"{Years}{Month}{Day}";
            }

            // A YMDP source is not converted by this method and yields "".
            return "";
        }

        #endregion
    }
}
