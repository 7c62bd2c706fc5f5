using System;

namespace Allabex.WCF.UploadService.Common
{
    [Serializable]
    public class FileLink
    {
        /// <summary>
        /// This mutable static is used only by Parse to join prefix segments.
        /// </summary>
        public static char Separator = '\\';
        public static readonly string DateFormat = "yyyyMMdd";

        public FileLink()
        {
        }

        public FileLink(string prefix, string userName, DateTime date, string fileName)
        {
            if (string.IsNullOrEmpty(userName)) throw new ArgumentException("Не задано имя пользователя.", nameof(userName));
            if (string.IsNullOrEmpty(fileName)) throw new ArgumentException("Имя файла пустое.", nameof(fileName));
            Prefix = prefix;
            UserName = userName;
            Date = date;
            FileName = fileName;
        }

        public string Prefix { get; set; }
        public string UserName { get; set; }
        public DateTime Date { get; set; }
        public string FileName { get; set; }

        public static bool TryParse(string fileLink, out FileLink fl)
        {
            fl = null;
            try
            {
                fl = Parse(fileLink);
                return true;
            }
            catch
            { return false; }
        }

        public static FileLink Parse(string fileLink)
        {
            // Leading and trailing slashes are removed first so they don't produce an empty first
            // or last segment.
            fileLink = fileLink.Trim('\\', '/');
            if (string.IsNullOrEmpty(fileLink)) throw new ArgumentException("Ссылка на файл пуста.", nameof(fileLink));

            try
            {
                var parts = fileLink.Split('\\', '/');

                var res = new FileLink();
                if (parts.Length >= 4)
                {
                    res.FileName = parts[parts.Length - 1];
                    res.Date = ParseDate(parts[parts.Length - 2]);
                    res.UserName = parts[parts.Length - 3];
                    // Every segment left of the user becomes part of the prefix. For five segments
                    // a, b, u, d and f, the loop covers indexes 0 and 1 and builds "a\b\", and the
                    // trailing separator is then trimmed to give "a\b".
                    for (int i = 0; i <= parts.Length - 4; i++)
                        res.Prefix += parts[i] + Separator;
                    if (!string.IsNullOrEmpty(res.Prefix))
                        res.Prefix = res.Prefix.Trim('\\', '/');
                }
                else if (parts.Length == 3)
                {
                    res.FileName = parts[2];
                    res.Date = ParseDate(parts[1]);
                    res.UserName = parts[0];
                }
                else if (parts.Length == 2)
                {
                    res.FileName = parts[1];
                    res.Date = ParseDate(parts[0]);
                }
                else if (parts.Length == 1)
                {
                    res.FileName = parts[0];
                }
                return res;
            }
            catch (Exception ex)
            {
                throw new Exception($"Некорректный формат ссылки \"{fileLink}\".", ex);
            }
        }

        public static DateTime ParseDate(string date)
        {
            try
            {
                // Reads fixed positions: four year digits, then two for the month and two for the
                // day. Characters after the eighth are ignored, and a shorter string or an
                // impossible day fails in Substring or in the DateTime constructor.
                var year = int.Parse(date.Substring(0, 4));
                var month = int.Parse(date.Substring(4, 2));
                var day = int.Parse(date.Substring(6, 2));
                return new DateTime(year, month, day);
            }
            catch (Exception ex)
            {
                throw new Exception("Некорректный формат даты.", ex);
            }
        }

        public override string ToString()
        {
            // A Date equal to DateTime.MinValue is written as an empty segment, and Trim removes
            // the leading backslash left when Prefix is null or empty.
            return $"{Prefix}\\{UserName}\\{(Date == DateTime.MinValue ? "" : Date.ToString(DateFormat))}\\{FileName}".Trim('\\');
        }
    }
}
