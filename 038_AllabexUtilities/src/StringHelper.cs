/*
 * Static string helpers, most of them extension methods, for emptiness and boolean parsing,
 * Windows-1251 and Base64 re-encoding, Cyrillic and allowed-character checks, SQL literal
 * building, quote-aware searching, clamped substrings, joining and word wrapping. Several helpers
 * build on one another. Lat2Rus goes through ReplaceChars, which relies on the clamping SubString.
 * The shorter IndexOf overloads funnel into the quote-counting one, and ParseBoolean(bool)
 * delegates to the nullable overload. The SQL builders route every value through ToSqlValueString
 * and ToDBAwareString. The character filters share the static AllowedRanges, AllowedMultirowRanges
 * and ReplaceAsciiDictionary tables, which this class only reads.
 */
namespace Allabex.Utilities;

using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;

public static class StringHelper
{
    /// <summary>
    /// True for null, DBNull, whitespace-only text, and the word null with or without surrounding
    /// double quotes after trimming. The comparison is case-sensitive, so NULL counts as non-empty.
    /// DBNull is also caught by the trimmed-empty test, because its ToString is empty.
    /// </summary>
    public static bool IsStringEmpty(object stringA)
    {
        if (stringA == null || stringA.ToString().Trim() == string.Empty || stringA == DBNull.Value || stringA.ToString().Trim() == "\"null\"" || stringA.ToString().Trim() == "null")
        { return true; }
        else
        { return false; }
    }

    /// <summary>
    /// Конвертирует строку в кодировку 1251.
    /// </summary>
    /// <param name="data">Исходная строка.</param>
    /// <returns>Сконвертированная строка.</returns>
    public static string ConvertTo1251String(this string data)
    {
        // Null and empty are handed back unchanged, so a null input gives null rather than an
        // exception.
        if (string.IsNullOrEmpty(data))
        {
            return data;
        }
        // This reinterprets rather than transcodes: the UTF-8 bytes of the text are read as
        // Windows-1251. ASCII stays the same, while each non-ASCII character turns into two or
        // more characters. ConvertFrom1251String performs the opposite reinterpretation.
        return Encoding.GetEncoding(1251).GetString(Encoding.UTF8.GetBytes(data));
    }

    /// <summary>
    /// Конвертирует строку из кодировки 1251.
    /// </summary>
    /// <param name="data">Исходная строка.</param>
    /// <returns>Сконвертированная строка.</returns>
    public static string ConvertFrom1251String(this string data)
    {
        if (string.IsNullOrEmpty(data))
        {
            return data;
        }
        // Encodes with Windows-1251 and then decodes those bytes as UTF-8.
        return Encoding.UTF8.GetString(Encoding.GetEncoding(1251).GetBytes(data));
    }

    public static string ConvertFrom1251(byte[] bytes)
    {
        // The decoder is first asked for the exact char count, so the buffer holds the whole
        // decoded result.
        Decoder decoder = Encoding.GetEncoding(1251).GetDecoder();
        int length = decoder.GetCharCount(bytes, 0, bytes.Length);
        char[] chars = new char[length];
        decoder.GetChars(bytes, 0, bytes.Length, chars, 0);
        string value = new string(chars);
        return value;
    }

    /// <summary>
    /// Конвертирует строку в строку, закодированную Base64.
    /// </summary>
    /// <param name="data">Исходная строка.</param>
    /// <returns>Сконвертированная строка.</returns>
    public static string ConvertToBase64String(this string data)
    {
        // Base64 of the UTF-8 bytes; for example, "hi" gives "aGk=".
        return ConvertToBase64String(data, Encoding.UTF8);
    }

    /// <summary>
    /// Конвертирует строку в строку, закодированную Base64.
    /// </summary>
    /// <param name="data">Исходная строка.</param>
    /// <returns>Сконвертированная строка.</returns>
    public static string ConvertToBase64String(this string data, Encoding encoding)
    {
        return Convert.ToBase64String(encoding.GetBytes(data));
    }

    /// <summary>
    /// Конвертирует строку закодированную Base64 в строку.
    /// </summary>
    /// <param name="data">Исходная строка.</param>
    /// <returns>Сконвертированная строка.</returns>
    public static string ConvertFromBase64String(this string data)
    {
        return ConvertFromBase64String(data, Encoding.UTF8);
    }

    /// <summary>
    /// Конвертирует строку закодированную Base64 в строку.
    /// </summary>
    /// <param name="data">Исходная строка.</param>
    /// <returns>Сконвертированная строка.</returns>
    public static string ConvertFromBase64String(this string data, Encoding encoding)
    {
        // Convert.FromBase64String throws FormatException for text that is not valid Base64. The
        // decoding encoding has to match the one the text was encoded with.
        var bytes = Convert.FromBase64String(data);
        var decoder = encoding.GetDecoder();
        int length = decoder.GetCharCount(bytes, 0, bytes.Length);
        char[] chars = new char[length];
        decoder.GetChars(bytes, 0, bytes.Length, chars, 0);
        return new string(chars);
    }

    /// <summary>
    /// Конвертирует строку в поток
    /// </summary>
    /// <param name="s">Строка.</param>
    /// <returns>Поток в памяти.</returns>
    public static Stream ConvertToStream(this string s, Encoding encoding = null)
    {
        MemoryStream stream = new MemoryStream();
        // The writer is not disposed, because disposing it would also close the MemoryStream being
        // returned. With the default UTF-8 encoding the writer emits a byte order mark before the
        // text, unlike ToStream.
        StreamWriter writer = new StreamWriter(stream, encoding ?? System.Text.Encoding.UTF8);
        writer.Write(s);
        writer.Flush();
        // Rewinds after the flush, so the caller reads from the first byte rather than from the
        // end.
        stream.Position = 0;
        return stream;
    }

    /// <summary>
    /// Заменяет пробелы на неразрывные.
    /// </summary>
    /// <param name="val">Исходная строка.</param>
    /// <returns>Сконвертированная строка.</returns>
    public static string Spaces2NonBreaking(this string val)
    {
        // Every space becomes the &nbsp; entity, so the result is only meaningful inside HTML.
        return val.Replace(" ", "&nbsp;");
    }

    /// <summary>
    /// Inserts the HTML soft-hyphen entity after every non-space character, which lets a browser
    /// break long words anywhere; for example, "ab c" becomes "a&amp;shy;b&amp;shy; c&amp;shy;".
    /// </summary>
    public static string Alternate(this string str)
    {
        StringBuilder sb = new StringBuilder();
        foreach (char ch in str)
        {
            sb.Append(ch);
            if (ch != ' ')
            { sb.Append("&shy;"); }
        }
        return sb.ToString();
    }

    /// <summary>
    /// Inclusive [low, high] code ranges. FindAndReplaceASCIISimbols tests Windows-1251 byte values
    /// against them, and CheckASCIISymbol tests raw char codes. Overlapping entries do no harm,
    /// since only membership in any one range matters.
    /// </summary>
    private static List<int[]> AllowedRanges
    = new List<int[]>
    {
        //printed chars
        new int[] { 0x20, 0x7b },
        new int[] { 0x7d, 0x7e },
        //cyrilic
        new int[] { 0xc0, 0xff },
        //exceptions
        new int[] { 0xA8, 0xA8 },
        new int[] { 0xB8, 0xB9 },
        new int[] { 0xC0, 0xFF }
    };

    /// <summary>
    /// Line feed and carriage return, which are accepted only when multiRow is requested.
    /// </summary>
    private static List<int[]> AllowedMultirowRanges
        = new List<int[]>
    {
        new int[] { 0x0a, 0x0a },
        new int[] { 0x0d, 0x0d },
    };

    /// <summary>
    /// Substitutes for specific disallowed byte values in FindAndReplaceASCIISimbols; any other
    /// disallowed value gets the caller's replaceChar.
    /// </summary>
    private static Dictionary<int, char> ReplaceAsciiDictionary =
        new Dictionary<int, char>
        {
            { 0xA0, ' ' },
            { 0x7c, ' ' },
            { 0x96, '-' },
            { 0x97, '-' },
            { 0xAB, '"' },
            { 0xBB, '"' }
        };

    public static string LiteralDetranslit(this string str)
    {
        // Each two-character entry replaces its first (Latin) letter with its second letter of the
        // same shape, so Latin "PO" turns into "РО". Letters without a pair stay as they are.
        string[] symbsTr = new string[] { "AА", "BВ", "CС", "DД", "EЕ", "HН", "KК", "MМ", "OО", "PР", "TТ", "XХ", "YУ", "aа", "bв", "cс", "dд", "eе", "hн", "kк", "mм", "oо", "pр", "tт", "xх", "yу" };
        string res = str;
        foreach (string tr in symbsTr)
        { res = res.Replace(tr[0], tr[1]); }
        return res;
    }

    private static byte DecodeUTF8ToASCII(char c)
    {
        // Only the first byte of the char's Windows-1251 encoding is returned, and both Encoding
        // objects are fetched again on every call.
        Encoding ascii = Encoding.GetEncoding("Windows-1251");
        Encoding utf8 = Encoding.GetEncoding("UTF-8");
        return Encoding.Convert(utf8, ascii, utf8.GetBytes(new char[] { c }))[0];
    }

    public static string FindAndReplaceUnicodeSimbols(this string text, char replaceChar)
    {
        var encoding = Encoding.GetEncoding(1251);

        // Round-trips each char through Windows-1251. A char that comes back different cannot be
        // represented there, and every occurrence of it is replaced with replaceChar; for example,
        // a CJK ideograph is replaced while ASCII and Cyrillic letters stay. A repeated char only
        // repeats a no-op Replace.
        var foundSimbols = text
            .Select(simbol => new { simbol, ch1251 = encoding.GetString(encoding.GetBytes(new[] { simbol }))[0] })
            .Where(a => a.simbol != a.ch1251)
            .Select(a => a.simbol)
            .Aggregate(text, (current, simbol) => current.Replace(simbol, replaceChar));

        return foundSimbols;
    }

    public static string Lat2Rus(this string text)
    {
        // Each char of LatSymbols is replaced by the char at the same index in RusSymbols, one
        // pair at a time through ReplaceChars. The two strings therefore pair up by position.
        return ReplaceChars(text, LatSymbols, RusSymbols);
    }

    public static string RusSymbols
    {
        get
        {
            return "\x0451\x0401\x2116\x0439\x0419\x0446\x0426\x0443\x0423\x043A\x041A\x0435\x0415\x043D\x041D\x0433\x0413\x0448\x0428\x0449\x0429\x0437\x0417\x0445\x0425\x044A\x042A\x0444\x0424\x044B\x042B\x0432\x0412\x0430\x0410\x043F\x041F\x0440\x0420\x043E\x041E\x043B\x041B\x0434\x0414\x0436\x0416\x044D\x042D\x044F\x042F\x0447\x0427\x0441\x0421\x043C\x041C\x0438\x0418\x0442\x0422\x044C\x042C\x0431\x0411\x044E\x042E";
        }
    }

    public static string LatSymbols
    {
        get
        {
            return "`~#qQwWeErRtTyYuUiIoOpP[{]}aAsSdDfFgGhHjJkKlL;:'\"zZxXcCvVbBnNmM,<.>";
        }
    }

    /// <summary>
    /// Заменяет все символы кроме ' ' ... '~' и кириллицы на '?'
    /// </summary>
    public static string FindAndReplaceASCIISimbols(this string text, out bool asciiSymbolsFound, bool multiRow = false, char replaceChar = '?')
    {
        string s = text;
        asciiSymbolsFound = false;
        // Loops over the original text while s collects the replacements. Each disallowed char is
        // replaced everywhere in s at its first sighting, so later sightings change nothing new
        // but set the flag again.
        foreach (var c in (IEnumerable<char>)text.Clone())
        {
            int unicode = DecodeUTF8ToASCII(c);
            // (low - code) * (code - high) >= 0 holds exactly when low <= code <= high. For range
            // 0x20..0x7b and code 0x41 the factors are -33 and -58, a positive product, so the
            // code is allowed. For code 0x7c they are -92 and 1, a negative product, so it is not.
            bool allowed = AllowedRanges.Any(allowedRange => (allowedRange[0] - unicode) * (unicode - allowedRange[1]) >= 0);
            if (multiRow && AllowedMultirowRanges.Any(allowedRange => (allowedRange[0] - unicode) * (unicode - allowedRange[1]) >= 0))
            {
                allowed = true;
            }
            if (!allowed)
            {
                // For example, '|' encodes to 0x7c, which falls between the first two ranges, so
                // it is replaced by the space mapped in ReplaceAsciiDictionary. A line feed
                // without multiRow gets replaceChar.
                s = s.Replace(c, ReplaceAsciiDictionary.ContainsKey(unicode) ? ReplaceAsciiDictionary[unicode] : replaceChar);
                asciiSymbolsFound = true;
            }
        }
        return s;
    }
    public static bool CheckASCIISymbol(this char c)
    {
        // Uses the UTF-16 code of the char directly, without Windows-1251 conversion. It therefore
        // agrees with FindAndReplaceASCIISimbols only where a char's code equals its byte in that
        // code page, as it does for ASCII.
        int unicode = (int)c;
        return AllowedRanges.Count(allowedRange => (allowedRange[0] - unicode) * (unicode - allowedRange[1]) >= 0) != 0;
    }

    /// <summary>
    /// Проверяет является  ли символ целово части - буквой или цифрой
    /// </summary>
    public static bool IsCyrillicOrDigit(this char ch)
    {
        // Space is in the list too, so "Иван 2" passes char by char.
        string allowedChars = "абвгдеёжзийклмнопрстуфхцчшщьыъэюяАБВГДЕЁЖЗИЙКЛМНОПРСТУФХЦЧШЩЬЫЪЭЮЯ0123456789 ";
        int res = allowedChars.IndexOf(ch);
        return res >= 0;
    }

    public static bool IsCyrillic(this char ch)
    {
        string allowedChars = "абвгдеёжзийклмнопрстуфхцчшщьыъэюяАБВГДЕЁЖЗИЙКЛМНОПРСТУФХЦЧШЩЬЫЪЭЮЯ";
        int res = allowedChars.IndexOf(ch);
        return res >= 0;
    }
    public static bool IsCyrillic(string text)
    {
        // Every char goes through IsCyrillicOrDigit, so digits and spaces also pass. An empty
        // string returns true, because All over no items is true.
        return text.All(ch => IsCyrillicOrDigit(ch));
    }

    public static bool? CheckCyrillicClass(this char ch)
    {
        // Listed vowels give false, listed consonants give true, and everything else gives null,
        // including the soft and hard signs and non-Cyrillic chars.
        string buffer = "аеёийоуыэюяАЕЁИОУЫЭЮЯ";
        int res = buffer.IndexOf(ch);
        if (res >= 0)
        {
            return false;
        }
        buffer = "бвгджзклмнпрстфхцчшщБВГДЖЗКЛМНПРСТФХЦЧШЩ";
        res = buffer.IndexOf(ch);
        if (res >= 0)
        {
            return true;
        }
        return null;
    }

    #region LeftWords

    public static string LeftWords(this string source, int count, bool addEllipsis)
    {
        if (string.IsNullOrEmpty(source))
            return string.Empty;

        string text;
        // Only text longer than count is cut. Indexing source[count] inside the loop is in range
        // because count < Length here.
        if (source.Length > count)
        {
            // search left bound
            while (count > 0 && !char.IsSeparator(source[count]))
                --count;

            // count now points at a separator (char.IsSeparator, such as a space) or is 0, so the
            // cut ends before a word. For "hello world" with count 7, the loop steps back from 'r'
            // to the space at 5 and yields "hello". With no separator the text part is empty.
            text = source.Substring(0, count);

            // The ellipsis is added only when the text was cut, even if the cut left nothing but
            // the ellipsis.
            if (addEllipsis)
                text += "...";
        }
        else
        {
            text = source;
        }

        return text;
    }

    #endregion

    public static string BuildQuery(NameValueCollection param)
    {
        StringBuilder query = new StringBuilder();
        // Pairs are written as key=value joined by &, with no URL encoding; a=1 and b=2 give
        // "a=1&b=2". For a key holding several values, NameValueCollection returns them
        // comma-joined.
        foreach (string key in param)
        {
            if (query.Length > 0)
                query.Append('&');
            query.AppendFormat("{0}={1}", key, param[key]);
        }
        return query.ToString();
    }

    #region SQL

    public static string ToDBAwareString(this string source)
    {
        // Wraps the text in single quotes and doubles any embedded ones, so O'Neil becomes
        // 'O''Neil'. Null and empty both give ''.
        if (!string.IsNullOrEmpty(source))
            return "'" + source.Replace("'", "''") + "'";

        return "''";
    }
    public static string ToSqlValueString(this object o)
    {
        // When Utils.IsNullOrDBNull reports true, the result is the bare SQL keyword null, without
        // quotes.
        if (Utils.IsNullOrDBNull(o))
            return "null";

        Type type = o.GetType();
        if (type.IsPrimitive)
        {
            if (type == typeof(char))
            {
                char ch = (char)o;
                return ch.ToString().ToDBAwareString();
            }
            else if (type == typeof(bool))
            {
                bool b = (bool)o;
                return b ? "'1'" : "'0'";
            }

            // char and bool are quoted above, with '1' or '0' for booleans. Other primitives such
            // as int or double are written unquoted through ToString, which follows the current
            // culture's number format.
            return o.ToString();
        }
        else if (type == typeof(DateTime))
            return "'" + ((DateTime)o).ToString("u").TrimEnd('Z') + "'";

        // Non-primitive values fall back to ToString and are quoted, so strings and decimals both
        // end up as quoted literals. DateTime, handled just above, uses the "u" pattern with its
        // trailing Z trimmed, giving 'yyyy-MM-dd HH:mm:ss'.
        var text = o.ToString();
        return text.ToDBAwareString();
    }

    public static StringBuilder AppendSqlFormat(this StringBuilder sb, string format, params object[] args)
    {
        // Every argument becomes a SQL literal before formatting, so the placeholders in the
        // format carry no quotes. "id = {0} AND name = {1}" with 5 and "a" gives "id = 5 AND name
        // = 'a'".
        sb.AppendFormat(format, args.Select(o => o.ToSqlValueString()).ToArray());
        return sb;
    }

    public static StringBuilder AppendSqlInsert(this StringBuilder sb, string tableName, params object[] args)
    {
        // Writes a positional VALUES list with no column names, so args must follow the table's
        // column order. Table T with 1 and "x" gives "INSERT INTO T VALUES (1, 'x')" followed by a
        // line break.
        sb.AppendFormat("INSERT INTO {0} VALUES (", tableName);
        string delimer = string.Empty;
        foreach (var o in args)
        {
            sb.Append(delimer);
            sb.Append(o.ToSqlValueString());
            delimer = ", ";
        }

        sb.AppendLine(")");

        return sb;
    }


    #endregion

    #region Boolean

    public static bool IsFalseString(this string source)
    {
        // Matches "false" in any case, or "0". No trimming happens here, so " false" does not
        // match; ParseBoolean trims first.
        return String.Compare(source, Boolean.FalseString, System.StringComparison.OrdinalIgnoreCase) == 0 ||
            String.Compare(source, "0", System.StringComparison.OrdinalIgnoreCase) == 0;
    }

    public static bool IsTrueString(this string source)
    {
        return String.Compare(source, Boolean.TrueString, System.StringComparison.OrdinalIgnoreCase) == 0 ||
            String.Compare(source, "1", System.StringComparison.OrdinalIgnoreCase) == 0;
    }

    public static bool ParseBoolean(this string source, bool defaultValue)
    {
        bool? val = ParseBoolean(source, (bool?)defaultValue);
        // defaultValue is non-null here, so the nullable overload always returns a value.
        return (val.HasValue && val.Value);
    }

    public static bool? ParseBoolean(this string source, bool? defaultValue)
    {
        if (String.IsNullOrEmpty(source))
            return defaultValue;

        // Steps run in a fixed order: empty input returns the default, then the text is trimmed
        // and checked against the true/false words, then integers, then no/off and yes/on.
        var text = source.Trim();


        if (text.IsTrueString())
            return true;

        if (text.IsFalseString())
            return false;

        bool ok;
        int number;

        // NumberStyles.Integer accepts a sign and surrounding whitespace, so "+1" and "01" count
        // as 1 and "-0" as 0. Any other number, such as 2, falls back to defaultValue rather than
        // counting as true.
        ok = Int32.TryParse(text, NumberStyles.Integer, NumberFormatInfo.CurrentInfo, out number);
        if (ok)
        {
            switch (number)
            {
                case 0:
                    return false;
                case 1:
                    return true;
                default:
                    return defaultValue;
            }
        }

        ok = String.Compare(text, "no", StringComparison.OrdinalIgnoreCase) == 0 ||
            String.Compare(text, "off", StringComparison.OrdinalIgnoreCase) == 0;
        if (ok)
            return false;

        ok = String.Compare(text, "yes", StringComparison.OrdinalIgnoreCase) == 0 ||
            String.Compare(text, "on", StringComparison.OrdinalIgnoreCase) == 0;
        if (ok)
            return true;

        return defaultValue;
    }

    #endregion

    public static string EscapeQuotes(this string script, bool singleQuoteChar)
    {
        string quote = singleQuoteChar ? "'" : "\"";
        // Only the chosen quote character gets a backslash; backslashes already in the script are
        // not doubled.
        return script.Replace(quote, "\\" + quote);
    }

    /// <summary>
    /// Elements are compared with string ==, which is ordinal and case-sensitive. Two null arrays
    /// are equal, but one null and one non-null are not.
    /// </summary>
    public static bool EqualsArray(this string[] first, string[] second)
    {
        if (first == null && second == null)
            return true;

        if (first == null || second == null)
            return false;

        if (first.Length != second.Length)
            return false;

        for (int i = 0; i < first.Length; i++)
        {
            if (first[i] != second[i])
                return false;
        }

        return true;
    }

    /// <summary>
    /// Tests whether second is a prefix of first. A null or empty second is a prefix of any
    /// non-null first, and a null first matches only a null second.
    /// </summary>
    public static bool StartsWithArray(this string[] first, string[] second)
    {
        if (first == null && second == null)
            return true;

        if (first == null)
            return false;

        if (second == null || second.Length == 0)
            return true;

        if (first.Length < second.Length)
            return false;

        for (int i = 0; i < second.Length; i++)
        {
            if (first[i] != second[i])
                return false;
        }

        return true;
    }

    public static string[] Concat(this string[] first, string[] second)
    {
        // Null arrays count as empty, so the result is never null.
        var list = new List<string>();
        if (first != null)
            list.AddRange(first);
        if (second != null)
            list.AddRange(second);
        return list.ToArray();
    }

    public static ulong ComputeHash(this string[] data)
    {
        // For each element this computes (current * 33) ^ hash, because + binds tighter than ^.
        // string.GetHashCode is randomized per process on .NET Core, so results are comparable
        // only within one run. A null element throws.
        return data.Aggregate(0UL, (current, s) => (current << 5) + current ^ (ulong)s.GetHashCode());
    }

    /// <summary>
    /// Позволяет вставлять breakpoint
    /// При условном добавлении отладки с помощью DEBUG, код не компилируется, что в свою очередь влечет трудности при отладке
    /// </summary>
    public static StringBuilder AppendLineDebug(this StringBuilder sb, string line)
    {
        // Appends the text without a line terminator, unlike AppendLine.
        sb.Append(line);
        return sb;
    }

    public static string SubString(this string str, int start)
    {
        if (string.IsNullOrEmpty(str))
            return string.Empty;

        if (start < 0)
        {// отступ слева
            // A negative start counts back from the end, so "abcdef" with -2 starts at 4 and
            // returns "ef". str.Length is passed as the length and clipped by the three-argument
            // overload.
            start = str.Length + start;
        }
        return SubString(str, start, str.Length);
    }

    /// <summary>
    /// The text with its first character upper-cased (null and empty stay as they are).
    /// </summary>
    public static string FirstCharToUpper(this string str)
    {
        return string.IsNullOrEmpty(str) ? str : char.ToUpper(str[0]) + str.Substring(1);
    }

    public static string SubString(this string str, int start, int len)
    {
        if (string.IsNullOrEmpty(str))
            return string.Empty;

        // A start past the end gives empty. A start equal to the length falls through and also
        // yields empty once the length is clipped.
        if (start > str.Length)
            return string.Empty;

        if (start < 0)
        {// отступ слева
            start = str.Length + start;
        }
        // A negative offset larger than the text clamps to 0.
        if (start < 0)
            start = 0;

        // A negative len means everything except that many trailing chars, so "abcdef" with start
        // 0 and len -1 gets length 5, "abcde".
        if (len < 0)
            len = str.Length - start + len;
        if (len <= 0)
            return string.Empty;

        // Clips to the end of the text, so start 4 with len 10 on "abcdef" returns "ef".
        if (start + len > str.Length)
        {
            len = str.Length - start;
        }

        return str.Substring(start, len);
    }

    public static int SafeIndexOf(this string str, string of, int start)
    {
        // Returns -1 instead of throwing for a start outside 0..Length.
        if (start < 0 || start > str.Length)
            return -1;
        return str.IndexOf(of, start, StringComparison.Ordinal);
    }

    public static int IndexOf(string str, string of, int start)
    {
        // Defaults: find a match outside double quotes, ignore case, and do not treat a backslash
        // as an escape.
        return IndexOf(str, of, start, true, false, false);
    }

    public static int IndexOf(this string str, string of, int start, bool subStringOut, bool caseSensitive, bool slashQuote)
    {
        return IndexOf(str, of, start, subStringOut, caseSensitive, slashQuote, "\"");
    }

    public static int IndexOf(this string str, string of, int start, bool subStringOut, bool caseSensitive, bool slashQuote, string quoteStr)
    {
        // Accepts an occurrence of of only if the number of quote strings before it has the
        // required parity. subStringOut true requires an even count (outside quotes), false
        // requires an odd count (inside).
        if (string.IsNullOrEmpty(str) || start > str.Length)
            return -1;

        // An empty search string returns 0, whatever start is.
        if (string.IsNullOrEmpty(of))
            return 0;

        if (start < 0)
            start = 0;

        int param = subStringOut
            ? 0
            : 1;

        int indOf = caseSensitive
            ? str.IndexOf(of, start)
            : str.ToLower(System.Globalization.CultureInfo.CurrentCulture).IndexOf(of.ToLower(System.Globalization.CultureInfo.CurrentCulture), start);

        // Quotes are counted from the beginning of str, not from start, so a start inside a quoted
        // part still accounts for the quotes before it.
        int indQuot = str.IndexOf(quoteStr);
        int quotsNum = 0;

        while (indOf >= 0)
        {
            // quotsNum and indQuot carry over between candidates, so each quote is counted once as
            // the candidates move right.
            while ((indQuot >= 0) && (indQuot < indOf))
            {// ищем в строке кавычки и считаем их в случае если эта кавычка трактуется как кавычка
                // With slashQuote, a quote directly preceded by a backslash is not counted.
                if (!slashQuote || indQuot == 0 || (SubString(str, indQuot - 1, 1) != "\\"))
                    quotsNum += 1;
                indQuot = str.IndexOf(quoteStr, indQuot + 1);
            }
            // For example, in `a "b" b`, searching "b" outside quotes, the b at 3 has one quote
            // before it (odd) and is skipped. The b at 6 has two (even), so 6 is returned.
            if (quotsNum % 2 == param)
                return indOf;

            // The next candidate starts after the whole current match, so overlapping occurrences
            // are never tried.
            indOf = caseSensitive
                ? str.IndexOf(of, indOf + of.Length)
                : str.ToLower(System.Globalization.CultureInfo.CurrentCulture).IndexOf(of.ToLower(System.Globalization.CultureInfo.CurrentCulture), indOf + of.Length);
        }

        return -1;
    }

    public static string ReplaceChars(this string str, string s1, string s2)
    {
        // The while acts as an if: a null str returns empty.
        while (str == null)
            return string.Empty;
        // Pairs chars of s1 and s2 by position and replaces them in sequence, so later pairs act
        // on already replaced text. With s1 "ab" and s2 "bc", "a" becomes "b" and then "c". If s2
        // is shorter, the surplus chars of s1 are replaced with an empty string, that is, removed.
        while (s1.Length > 0)
        {
            string c1 = SubString(s1, 0, 1);
            string c2 = SubString(s2, 0, 1);
            str = str.Replace(c1, c2);
            s1 = SubString(s1, 1);
            s2 = SubString(s2, 1);
        }

        return str;
    }

    public static string RepeatChar(this char ch, int len)
    {
        return Utils.ConvertToString(ch).RepeatStr(len);
    }

    public static string RepeatStr(this string str, int len)
    {
        // An empty string or a non-positive count gives ""; "ab" with 3 gives "ababab".
        if (string.IsNullOrEmpty(str) || len <= 0)
            return "";
        var res = new StringBuilder();
        for (int i = 0; i < len; i++)
            res.Append(str);
        return res.ToString();
    }

    public static string ToHtmlText(this string text, string charset = "UTF-8")
    {
        // The text goes into the body as is, with no HTML encoding. The charset only fills the
        // meta tag and does not change how the string is encoded.
        return string.Format("<html><head><meta HTTP-EQUIV=CONTENT-TYPE CONTENT='TEXT/HTML; CHARSET={1}'/></head>\n" +
            "<body>\n" +
            "<p><font size='2' face='Verdana'>{0}</font></p>\n" +
            "</body>\n" +
            "</html>", text, charset);
    }

    public static string ToHtmlText1251(this string text)
    {
        return text.ToHtmlText("WINDOWS-1251");
    }

    public static Stream ToStream(this string str)
    {
        if (string.IsNullOrEmpty(str))
            return new MemoryStream();

        // Produces UTF-8 bytes with no byte order mark, unlike ConvertToStream.
        var bytes = Encoding.UTF8.GetBytes(str);
        return new MemoryStream(bytes, 0, bytes.Length);
    }

    public static string ToString<T>(this IEnumerable<T> source, char separator)
    {
        return source.ToString(separator.ToString());
    }

    public static string ToString<T>(this IEnumerable<T> source, string separator)
    {
        if (source == null)
        {
            throw new ArgumentException("Аргумент не может быть null");
        }
        if (string.IsNullOrEmpty(separator))
        {
            throw new ArgumentException("Разделитель не указан");
        }
        // Items equal to default(T) are dropped, which for value types drops zeros too: [1, 0, 2]
        // with ',' gives "1,2". A null source or empty separator throws ArgumentException.
        var data = source.Where(n => !object.Equals(n, default(T))).Select(n => n.ToString()).ToArray();
        return string.Join(separator, data);
    }

    public static string ToString(this IEnumerable source, char separator)
    {
        return source.ToString(separator.ToString(CultureInfo.InvariantCulture));
    }

    public static string ToString(this IEnumerable source, string separator)
    {
        if (source == null)
        {
            throw new ArgumentException("Аргумент не может быть null");
        }
        if (string.IsNullOrEmpty(separator))
        {
            throw new ArgumentException("Разделитель не указан");
        }
        // Only null items are dropped here. Generic sequences pick the overload above instead.
        var data = source.Cast<object>().Where(n => n != null).Select(n => n.ToString()).ToArray();
        return string.Join(separator, data);
    }

    /// <summary>
    /// Проверяет, является ли строка null, пустой или состоящей только из пробельных символов
    /// </summary>
    public static bool IsNullOrWhiteSpace(this string str)
    {
        if (string.IsNullOrEmpty(str))
        {
            return true;
        }
        // Trim strips the same white-space chars that string.IsNullOrWhiteSpace checks, so the two
        // agree.
        string copyStr = str.Trim();
        return string.IsNullOrEmpty(copyStr);
    }

    public static string NullIfWhiteSpace(this string str)
    {
        if (str.IsNullOrWhiteSpace())
        {
            return null;
        }
        return str;
    }

    public static string WordWrap(this string text, Predicate<string> stringFits)
    {
        return text.WordWrap(stringFits, new[] { ' ' });
    }

    public static string WordWrap(this string text, Predicate<string> stringFits, char[] wordDelim)
    {
        // Text that already fits is returned untouched, keeping its original delimiters and line
        // breaks.
        if (stringFits(text))
            return text;

        var words = text.Split(wordDelim, StringSplitOptions.RemoveEmptyEntries);
        var lines = new StringBuilder(text.Length + words.Length);
        // Packs words greedily and rejoins them with single spaces, whatever the delimiter was.
        // When adding a word breaks the fit, the current line is flushed with a newline and the
        // word starts the next line. With a 10-char limit, "aaa bbb ccc dd" becomes "aaa bbb" and
        // "ccc dd". The last line has no trailing newline, and a word that does not fit alone
        // stays unbroken.
        lines.Append(words.Aggregate((workString, word) =>
        {
            var word2 = workString + " " + word;
            if (stringFits(word2))
                return word2;

            lines.AppendLine(workString);
            return word;
        }));

        return lines.ToString();
    }


    public static int PosCount(string substr, string str)
    {
        int k = 0;
        // Split yields occurrences + 1 parts, so this counts non-overlapping occurrences; "aa" in
        // "aaa" gives 1.
        String[] Reestr = str.Split(new[] { substr }, StringSplitOptions.None);
        k = Reestr.Length - 1;
        return k;
    }

    /// <summary>
    /// Обрезает последовательность заканчивающуюся на цифру или цифры
    /// </summary>
    public static string GetPostfix(this string value)
    {
        // Scans from the end while each single char parses as a digit, then returns the trailing
        // run of digits. "item42" gives "42", "abc" gives "" and an all-digit value comes back
        // whole.
        for (int i = value.Length - 1;i >= 0; i--)
        {
            char ch = value[i];
            int intValue;
            if (!Int32.TryParse(ch.ToString(), NumberStyles.Integer, NumberFormatInfo.CurrentInfo, out intValue))
            {
                return value.Substring(i + 1);
            }
        }
        return value;
    }
}
