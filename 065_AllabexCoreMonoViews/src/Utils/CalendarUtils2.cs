/*
 * Calendar helpers: picking the neighbouring year for January or December, parsing digit-only
 * dates, and rewriting a date or date-time text on each key press. ProcessCalendarKeyPress works
 * in overwrite mode. It fills the text out against a mask of today's date in the current culture,
 * puts the typed character at the cursor, then clamps each field and moves the cursor through the
 * ref parameter.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using Allabex.Core.DomainObjects;
using Allabex.Core.MonoControls.MonoWinSchedule;
using Year = Allabex.Core.DomainObjects.Year;

using Color = System.Drawing.Color;
using System.Collections.Generic;

namespace Allabex.Core.MonoViews.Utils
{
	public static class CalendarUtils2
	{
		public static void PaintYear(CalendarOutcome outcome, Year year1, MonoCalendarLook ultraCalendarLook, Int32 month, Color defaultColor)
		{
			Year year2 = null;
			Int32 mode = 0;
			// For January the previous year is looked up with mode 1, and for December the next
			// year with mode 2; other months pass mode 0 and a null second year.
			if (month == 1) {
				year2 = outcome.GetYear(year1.Number - 1);
				mode = 1;
			}
			else if (month == 12) {
				year2 = outcome.GetYear(year1.Number + 1);
				mode = 2;
			}
			PaintDays(ultraCalendarLook, year1, year2, mode, defaultColor);
		}

		private static void PaintDays(MonoCalendarLook ultraCalendarLook, Year year1, Year year2, Int32 mode, Color defaultColor)
		{
			for (int i = 1; i <= 12; i++) {
				// Month 12 comes from year2 in mode 1 and month 1 in mode 2; every other month
				// uses year1.
				Year currentYear = mode == 1 && i == 12 || mode == 2 && i == 1 ? year2 : year1;
				for (int j = 1; j <= 31; j++) {
				}
			}
		}

		/// <summary>
		/// Возможные форматы без разделителей
		/// ddmmyy
		/// ddmmyyyy
		/// </summary>
		public static bool TryParse(string text, out DateTime value)
		{
			value = DateTime.MinValue;
			// For example, "010220" becomes "01", "02" and "20" joined by the culture's date
			// separator and parsed with "dd/MM/yy", where '/' stands for that separator. Other
			// lengths return false and leave value at MinValue.
			if (text.Length == 6 || text.Length == 8) {
				Int32 codeLength = text.Length == 6 ? 2 : 4;
				String textWithSeparator = String.Format("{1}{0}{2}{0}{3}", CultureInfo.CurrentCulture.DateTimeFormat.DateSeparator,
					text.Substring(0, 2), text.Substring(2, 2), text.Substring(4, codeLength));
				return DateTime.TryParseExact(textWithSeparator, codeLength == 2 ? "dd/MM/yy" : "dd/MM/yyyy", CultureInfo.CurrentCulture, DateTimeStyles.None, out value);
			}
			return false;
		}

		#region Методы маски Text для календаря

		public static string ProcessCalendarKeyPress(string text, char newLetter, bool dateWithTime, ref int cursorPosition)
		{
			List<string> resultDateSplit = new List<string>();
			string separatorRegEx = string.Empty;
            string mask = string.Empty;
			string format = string.Empty;
			List<string> maskSeparators = new List<string>() { CultureInfo.CurrentCulture.DateTimeFormat.DateSeparator, " ", CultureInfo.CurrentCulture.DateTimeFormat.TimeSeparator };

			if (dateWithTime)
			{
				string dateFormat = CultureInfo.CurrentCulture.DateTimeFormat.ShortDatePattern;
				string timeFormat = CultureInfo.CurrentCulture.DateTimeFormat.LongTimePattern;
				// A one-letter hour pattern is widened to two letters so the hour field has a
				// fixed width of two digits.
				if (!timeFormat.Contains("HH") && !timeFormat.Contains("hh"))
				{
					timeFormat = timeFormat.Replace("H", "HH");
					timeFormat = timeFormat.Replace("h", "hh");
				}
				format = dateFormat + " " + timeFormat;
				mask = System.DateTime.Now.ToString(format);
				string upperFormat = format.ToUpper();
				System.Text.StringBuilder formatStr = new System.Text.StringBuilder();
				// Uppercases the pattern except 'm', so minutes stay 'm' and remain distinct from
				// months 'M'; for example, "dd.MM.yyyy HH:mm:ss" becomes "DD.MM.YYYY HH:mm:SS".
				for (int i = 0; i < format.Length; i++)
				{
					if (format[i] == 'm')
						formatStr.Append('m');
					else
						formatStr.Append(upperFormat[i]);
				}
                format = formatStr.ToString();
				// The separators sit in a capturing group, so Regex.Split keeps them as their own
				// elements, and field pieces alternate with separator pieces in every split array.
				separatorRegEx = string.Format("([ ]|[{0}]|[{1}])", CultureInfo.CurrentCulture.DateTimeFormat.DateSeparator, CultureInfo.CurrentCulture.DateTimeFormat.TimeSeparator);
			}
			else
			{
				mask = System.DateTime.Now.ToShortDateString();
				format = CultureInfo.CurrentCulture.DateTimeFormat.ShortDatePattern.ToUpper();
				separatorRegEx = string.Format("([{0}])", CultureInfo.CurrentCulture.DateTimeFormat.DateSeparator);
			}
            
            if (cursorPosition >= mask.Length)
            {
                return text;
            }

			Regex regEx = new Regex(separatorRegEx, RegexOptions.IgnoreCase);

			string[] maskSplit = regEx.Split(mask);
			string[] formatSplit = regEx.Split(format);

			List<string> resultMaskSplit = new List<string>(regEx.Split(mask));

			// Empty text starts from the mask, so the first key press overwrites a character of
			// today's date.
			if (string.IsNullOrEmpty(text))
				text = mask;

			string[] textSplit = regEx.Split(text);
			Int32 index = 0;
			Boolean newDateLess = false;
			
			if (dateWithTime)
			{
				int currentcursorPosition = 0;
				foreach (string split in textSplit)
				{
					string newSplit = split;

					Boolean isHour = formatSplit[index].Contains("H");

					if (string.IsNullOrEmpty(newSplit))
						newSplit = "00";
					else if (split.Length < maskSplit[index].Length && !isHour)
						newSplit = split + maskSplit[index].Substring(split.Length);

					// The cursor here sits right after the first hour digit. If that digit cannot
					// begin a valid hour with the typed key (above '2', or '2' followed by 4–9),
					// it is shifted behind a zero, and the cursor and newDateLess record the step.
					if ((isHour) && currentcursorPosition + 1 == cursorPosition)
					{
						if (newSplit[0] == '2' && newLetter >= '4' && newLetter <= '9' || newSplit[0] > '2')
						{
							newSplit = "0" + newSplit[0];
							cursorPosition = cursorPosition + 1;
							newDateLess = true;
						}
						else
						{
							if (newSplit.Length == 1)
								newSplit += "0";
						}
					}

					index += 1;
					resultDateSplit.Add(newSplit);
					currentcursorPosition += newSplit.Length;
					
				}
			}
			else
			{
				foreach (string split in textSplit)
				{
                    string newSplit = split;

                    // Date-only pieces are forced to the mask width: empty becomes "00", a shorter
                    // piece is completed from the mask, and a longer one is replaced by the mask
                    // piece.
                    if (string.IsNullOrEmpty(newSplit))
                        newSplit = "00";
                    else if (split.Length < maskSplit[index].Length)
                        newSplit = split + maskSplit[index].Substring(split.Length);
                    else if (split.Length > maskSplit[index].Length)
                        newSplit = maskSplit[index];

					index += 1;
					resultDateSplit.Add(newSplit);
				}
			}

			// Missing trailing pieces are copied from the mask; for example, mask "15.03.2024"
			// with text "1" gives "15.03.2024".
			if ((resultDateSplit.Count < resultMaskSplit.Count))
			{
				int idx = 0;
				foreach (string split in resultMaskSplit)
				{
					if ((idx > resultDateSplit.Count - 1))
						resultDateSplit.Add(split);
					idx += 1;
				}
			}
			
			System.Text.StringBuilder sb = new System.Text.StringBuilder();

			foreach (string splitResult in resultDateSplit)
			    sb.Append(splitResult);
            
            // When the cursor lands on a separator, typing the date separator itself changes
            // nothing. Any other key skips past it by the date separator's length before
            // overwriting.
            if (maskSeparators.Contains(sb[cursorPosition].ToString()))
			{
				if(string.Compare(newLetter.ToString(),CultureInfo.CurrentCulture.DateTimeFormat.DateSeparator,true) == 0)
				{
					return text;
				}
				else
				{
					cursorPosition = cursorPosition + CultureInfo.CurrentCulture.DateTimeFormat.DateSeparator.Length;
				}
				
			}

			string Result = sb.ToString().Remove(cursorPosition, 1).Insert(cursorPosition, newLetter.ToString());

			textSplit = regEx.Split(Result);
			resultDateSplit.Clear();
			resultDateSplit.AddRange(textSplit);
			
			index = 0;

			int monthIndex = 0;
			string month = string.Empty;
			int monthInt = 0;
			int dayIndex = 0;
			string day = string.Empty;
			int dayInt = 0;
			int yearIndex = 0;
			string year = string.Empty;
			int yearInt = 0;

			int hourIndex = 0;
			string hour = string.Empty;
			int hourInt = 0;
			int minuteIndex = 0;
			string minute = string.Empty;
			int minuteInt = 0;
			int secondIndex = 0;
			string second = string.Empty;
			int secondInt = 0;


			foreach (string split in textSplit)
			{
				if (formatSplit.Length <= index)
					return text;

				if (formatSplit[index].Contains("M"))
				{
					monthIndex = index;
					month = split;
					int.TryParse(month, out monthInt);
				}
				if (formatSplit[index].Contains("D"))
				{
					dayIndex = index;
					day = split;

                    int.TryParse(day, out dayInt);
				}
				if (formatSplit[index].Contains("Y"))
				{
					yearIndex = index;
					year = split;
					int yPosition = format.IndexOf('Y');
					if (cursorPosition == yPosition)
					{
						// On the first year digit, '0' gives "200" (padded to "2000") and moves
						// the cursor two places on. '1' forces the second digit to '9' ("1024"
						// becomes "1924"), and '2' forces it to '0' ("2524" becomes "2024").
						if (split.StartsWith("0"))
						{
							year = "200";
							cursorPosition = cursorPosition + 2;
						}
						else if (split.StartsWith("1"))
						{
							year = split.Remove(1, 1);
							year = year.Insert(1, "9");
						}
						else if (split.StartsWith("2"))
						{
							year = split.Remove(1, 1);
							year = year.Insert(1, "0");
						}
					}

					else if (cursorPosition == yPosition + 1)
					{
						// On the second digit, anything not starting with "19" or "20" is read as
						// a year in the 2000s: "2524" becomes "2025", and the cursor moves two
						// places on.
						if (!split.StartsWith("19") && !split.StartsWith("20"))
						{
							year = split.Substring(0, 2);
							year = "20" + year;
							cursorPosition = cursorPosition + 2;
						}
					}
					else if (cursorPosition == yPosition + 3)
					{
						if (split == "1919")
							year = "2019";
					}

					if (year.Length < 4)
						year += new string('0', (4 - year.Length));
					int.TryParse(year, out yearInt);
				}
				if (formatSplit[index].Contains("H"))
				{
					hourIndex = index;
					hour = split;
					int.TryParse(split, out hourInt);
				}
				if (formatSplit[index].Contains("m"))
				{
					minuteIndex = index;
					minute = split;
					int.TryParse(split, out minuteInt);
				}
				if (formatSplit[index].Contains("S"))
				{
					secondIndex = index;
					second = split;
					int.TryParse(split, out secondInt);
				}
				index += 1;
			}

			// A month of 0 becomes "01" and 13–19 become 10. A month of 20 or more keeps only its
			// tens digit behind a zero ("25" becomes "02"), with the cursor moved one place on.
			if (monthInt < 1)
			{
				monthInt = 1;
				month = "01";
			}
			else if (monthInt > 12)
			{
				if (monthInt < 20)
				{
					monthInt =10;
					month = monthInt.ToString();
				}
				else
				{
					monthInt = monthInt / 10;
					month = "0" + monthInt;
					cursorPosition = cursorPosition + 1;
				}
                
			}
			// A day of 0 becomes "01". A day past the month's length is cut to its tens when it is
			// 32–39 ("35" becomes 30). At 40 or more it becomes "0" plus the tens digit ("45"
			// becomes "04"), and the cursor moves one place on.
			if (dayInt < 1)
			{
				day = "01";
			}
			else if (dayInt > DateTime.DaysInMonth(yearInt, monthInt))
			{
				if (dayInt < 40)
				{
					if (dayInt > 31)
					{
						dayInt = dayInt / 10;
						dayInt = dayInt * 10;
						day = dayInt.ToString();
					}
				}
				else
				{
					dayInt = dayInt / 10;
					day = "0" + dayInt;
					cursorPosition = cursorPosition + 1;
				}

				// A day of 31 or less that still does not fit pushes the month forward until it
				// does; for example, day 30 with month 02 gives month "03". December has 31 days,
				// so the month never passes 12 here.
				if (dayInt <= 31)
				{
					while (dayInt > DateTime.DaysInMonth(yearInt, monthInt))
						monthInt++;

					month = monthInt.ToString();

					if (monthInt < 10)
						month = "0" + month;
				}
			}

			// Hours above 23 keep only their tens digit ("27" gives "2"); from 30 upward the
			// cursor also moves one place on.
			if (hourInt <0)
				hour = "0";
			else if (hourInt > 23)
			{
				if (hourInt < 30)
				{
					hourInt = hourInt / 10;
					hour = hourInt.ToString();
				}
				else
				{
					hourInt = hourInt / 10;
					hour = hourInt.ToString();
					cursorPosition = cursorPosition + 1;
				}
				
			}
			if (newDateLess)
				cursorPosition = cursorPosition - 1;

			// Minutes and seconds above 59 keep their tens digit behind a zero ("75" gives "07")
			// and advance the cursor.
			if (minuteInt < 0)
				minute = "00";
			else if (minuteInt > 59)
			{
				minuteInt = minuteInt / 10;
				minute = "0" + minuteInt;
				cursorPosition = cursorPosition + 1;
			}

			if (secondInt < 0)
				second = "00";
			else if (secondInt > 59)
			{
				secondInt = secondInt / 10;
				second = "0" + secondInt;
				cursorPosition = cursorPosition + 1;
			}

            // The corrected fields are written back over the split pieces. For a date-only value
            // the time indices go unused, and a field missing from the format falls back to index
            // 0.
            resultDateSplit[dayIndex] = day;
            resultDateSplit[monthIndex] = month;
            resultDateSplit[yearIndex] = year;

			if (dateWithTime)
			{
				resultDateSplit[hourIndex] = hour;
				resultDateSplit[minuteIndex] = minute;
				resultDateSplit[secondIndex] = second;
			}

			sb = new System.Text.StringBuilder();
			foreach (string splitResult in resultDateSplit)
				sb.Append(splitResult);
            
			return sb.ToString();
		}
		#endregion
	}
}
