namespace Allabex.Utilities;

using System;
using System.ComponentModel;
using System.Text.RegularExpressions;

/// <summary>
/// Summary description for StrPosUtils
/// </summary>
public static class StrPosUtils
{
    /// <summary>
    /// Поиск вхождения символьной строки
    /// Если подстрока не найдена - возвращает 0
    /// также на входе может быть null
    /// </summary>
    /// <param name="args">
    /// Аргументы:
    ///  1) Строка, которая ищется
    ///  2) Строка, в которой выполняется поиск
    /// </param>
    /// <returns>
    /// Позиция найденной подстроки
    /// </returns>
    public static object StrPos(object[] args, bool ignoreCase)
    {
        // сначала проверка на null
        if (args == null)
            return 0;

        if (args.Length < 2)
            return 0;

        if (args[0] == DBNull.Value || args[0] == null)
            return 0;

        if (args[1] == DBNull.Value || args[1] == null)
            return 0;

        string str1 = Utils.ConvertToString(args[0]);
        string str2 = Utils.ConvertToString(args[1]);
        return StrPos(str1, str2, ignoreCase);
    }

    /// <summary>
    /// Поиск вхождения символьной строки
    /// Если подстрока не найдена - возвращает 0
    /// </summary>
    /// <param name="str1">Строка, которая ищется</param>
    /// <param name="str2">Строка, в которой выполняется поиск</param>
    [Localizable(false)]
    public static int StrPos(string str1, string str2, bool ignoreCase)
    {
        //0 - совпадений не найдено, иначе - номер символа в строке, где найдено совпадение
        bool rx = false;
        // [*] and [?] stand for a literal * and ?; they are parked on placeholder characters so
        // the wildcard rewrite below leaves them alone.
        str1 = str1.Replace("[*]", "☼"); //Предварительная обработка строки строка
        str1 = str1.Replace("[?]", "►");
        if (str1.IndexOf("*", StringComparison.InvariantCultureIgnoreCase) >= 0)
        {
            // Other regex metacharacters in the pattern are not escaped, so when a wildcard is
            // present they act as regex syntax.
            str1 = str1.Replace("*", @"(\w|\W)*");
            rx = true;
        }
        if (str1.IndexOf("?", StringComparison.InvariantCultureIgnoreCase) >= 0)
        {
            str1 = str1.Replace("?", @"(\w|\W)");
            rx = true;
        }
        str1 = str1.Replace("☼", rx ? @"\*" : "*");
        str1 = str1.Replace("►", rx ? @"\?" : "?");

        if (rx)
        {
            Regex re = ignoreCase ? new Regex(str1, RegexOptions.IgnoreCase) : new Regex(str1);
            Match mt = re.Match(str2);
            if (mt.Success)
            {
                return mt.Index + 1;
            }
            else
            { return 0; }
        }
        else
        { return str2.IndexOf(str1, ignoreCase ? StringComparison.OrdinalIgnoreCase : StringComparison.Ordinal) + 1; }
    }
}
