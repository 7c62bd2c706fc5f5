/*
 * Converts dates between compact day-month-year and year-month-day strings, with or without dots,
 * and formats DateTime values into those shapes. The string overloads check only the length and
 * the dot positions, then reorder fixed-width pieces. Input they don't accept, or a source format
 * with no case, yields an empty string rather than an exception.
 */
using System;

namespace Allabex.Reports
{
	public class CustomDateTime
	{
		/// <summary>
		/// Returns date unchanged when it is already DMY; otherwise it reorders the pieces, so YMD
		/// "20240305" and YMDP "2024.03.05" both give "05032024". The digits themselves are not
		/// validated.
		/// </summary>
		public static string ConvertToDMY(string date, CustomDateTime.DateFormat df)
		{
			switch (df)
			{
				case CustomDateTime.DateFormat.DMY:
					return date;
				case CustomDateTime.DateFormat.YMD:
					if (date.Length != 8) return "";
					string y = date.Substring(0, 4);
					string m = date.Substring(4, 2);
					string d = date.Substring(6, 2);
					return String.Format("{0}{1}{2}", d, m, y);
				case CustomDateTime.DateFormat.YMDP:
					if (date.Length != 10 || date.IndexOf('.') != 4 || date.LastIndexOf('.') != 7)
						return "";
					// For input like "2024.03.05", part[0] is the year, part[1] the month and
					// part[2] the day.
					string[] part = date.Split('.');
					return String.Format("{0}{1}{2}", part[2], part[1], part[0]);
				default:
					return "";
			}
		}
		/// <summary>
		/// Works like ConvertToDMY but joins the pieces with dots, so YMD "20240305" becomes
		/// "05.03.2024". DMY input has no case here and returns an empty string.
		/// </summary>
		public static string ConvertToDMYP(string date, CustomDateTime.DateFormat df)
		{
			switch (df)
			{
				case CustomDateTime.DateFormat.DMYP:
					return date;
				case CustomDateTime.DateFormat.YMD:
					if (date.Length != 8) return "";
					string y = date.Substring(0, 4);
					string m = date.Substring(4, 2);
					string d = date.Substring(6, 2);
					return String.Format("{0}.{1}.{2}", d, m, y);
				case CustomDateTime.DateFormat.YMDP:
					if (date.Length != 10 || date.IndexOf('.') != 4 || date.LastIndexOf('.') != 7)
						return "";
					string[] part = date.Split('.');
					return String.Format("{0}.{1}.{2}", part[2], part[1], part[0]);
				default:
					return "";
			}
		}
		public static string ConvertToDMY(DateTime dt)
		{
			// D2 and D4 padding keeps the result at eight characters for four-digit years, which
			// the DMY case of ConvertToYMD requires.
			return String.Format("{0:D2}{1:D2}{2:D4}", dt.Day, dt.Month, dt.Year);
		}
		public static string ConvertToDMYP(DateTime dt)
		{
			// Day and month are zero-padded, so 5 March 2024 gives "05.03.2024", the
			// ten-character dotted form the string overloads accept.
			return String.Format("{0:D2}.{1:D2}.{2:D4}", dt.Day, dt.Month, dt.Year);
		}
		public static string ConvertToYMD(DateTime dt)
		{
			// Month and day are padded by hand, so 5 March 2024 gives "20240305".
			return String.Format("{0}{1}{2}", dt.Year, dt.Month > 9 ? dt.Month.ToString() : "0"+dt.Month, dt.Day > 9 ? dt.Day.ToString() : "0" + dt.Day);
		}
		/// <summary>
		/// Only YMD, DMY and DMYP input is handled; YMDP returns an empty string.
		/// </summary>
		public static string ConvertToYMD(string date, CustomDateTime.DateFormat df)
		{
			switch (df)
			{
				case CustomDateTime.DateFormat.YMD:
					return date;
				case CustomDateTime.DateFormat.DMY:
					if (date.Length != 8) return "";
					string d = date.Substring(0, 2);
					string m = date.Substring(2, 2);
					string y = date.Substring(4, 4);
					return String.Format("{0}{1}{2}", y, m, d);
				
				case CustomDateTime.DateFormat.DMYP:
					if (date.Length != 10 || date.IndexOf('.') != 2 || date.LastIndexOf('.') != 5)
						return "";
					string d1 = date.Substring(0, 2);
					string m1 = date.Substring(3, 2);
					string y1 = date.Substring(6, 4);
					return String.Format("{0}{1}{2}", y1, m1, d1);
				
				default:
					return "";
			}
		}
		public enum DateFormat
		{
			YMD = 0,
			DMY = 1,
			DMYP = 2,
			YMDP = 3
		}
	}
}
