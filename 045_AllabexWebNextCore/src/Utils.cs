/*
 * Static helpers shared by the web layer. They cover loose string tests that treat null, DBNull
 * and placeholder texts such as "null", "na" and "undefined" as empty, and typed parsing of
 * comma-separated parameter names and values. They also give a CRC-16 version tag, row lookup in a
 * document's DataSet by alias key field, address-in-CIDR checks and reflection-based property
 * copying. IsStringEmpty is the common test: IsNumber, CorrectClientString, CellValue and
 * StringDictionaryBySv route their emptiness checks through it. The methods keep no state between
 * calls.
 */
using System;
using System.Data;
using System.Linq;
using System.Net;
using Allabex.Core.Collections;
using Allabex.Core.Data;
using Allabex.Core.DomainObjects;
using Allabex.Utilities;
using Allabex.WebNext.Core.Cache;

namespace Allabex.WebNext.Core;

public static class Utils
{
    /// <summary>
    /// True when the value's trimmed text equals "true" in any letter case or is "1", so a bool
    /// true (its text is "True"), the int 1 and the string " 1 " all count as on.
    /// </summary>
    public static bool IsOn(this object v)
    {
        return IsStringsEqual(v, "true") || IsStringsEqual(v, 1);
    }
    
    /// <summary>
    /// Compares the trimmed ToString() texts of any two objects, ignoring case with invariant
    /// culture; null on either side gives false, even when both are null.
    /// </summary>
    public static bool IsStringsEqual(object stringA, object stringB)
    {
        return stringA != null && stringB != null && string.Equals(stringA.ToString().Trim(), stringB.ToString().Trim(), StringComparison.InvariantCultureIgnoreCase);
    }

    public static bool IsStringEmpty(object stringA)
    {
        // Normalized text used by the test below: lower-cased and trimmed, or empty when the value
        // is null or whitespace; DBNull.Value also lands here because its text is empty.
        var stringAStr = string.IsNullOrWhiteSpace(stringA?.ToString()) ? string.Empty : stringA.ToString().ToLower().Trim();
        // Empty means null, whitespace, DBNull or one of the placeholders null, "null" with its
        // quotes, na and undefined in any case; for example " NA " gives true and "0" gives false.
        return !(!string.IsNullOrWhiteSpace(stringA?.ToString()) && stringA != DBNull.Value && stringAStr != "\"null\"" && stringAStr != "null" && (stringAStr != "na")) || stringAStr == "undefined";
    }

    public static string CorrectClientString(string str)
    {
        // Maps every placeholder accepted by IsStringEmpty, such as undefined sent by a client, to
        // an empty string, and passes other text through unchanged.
        return IsStringEmpty(str) ? string.Empty : str;
    }

    /// <summary>
    /// Является ли строка числом
    /// </summary>
    /// <param name="value">Объект</param>
    /// <returns>Истина/Ложь</returns>
    public static bool IsNumber(object value)
    {
        // Placeholders like null are rejected before parsing; TryParse uses the current culture,
        // so whether "1,5" counts as a number depends on its decimal separator.
        if (IsStringEmpty(value)) { return false; }
        try { return double.TryParse(value.ToString(), out _); }
        catch { return false; }
    }

    /// <summary>
    ///     Генератор уникального названия версии для скриптов, стилей
    /// </summary>
    /// <param name="value" > участвующие компоненты версии файла, например
    ///     name или адрес и размер файла</param>
    /// <returns > уникальное значение "v" + шестнадцатеричное значение контрольной суммы.</returns>
    public static string ToCRC16(string value)
    {
        if (Allabex.Utilities.Utils.IsDBNullOrEmpty(value))
            throw new ArgumentException("value обязателен");
        // Encoding.ASCII turns every non-ASCII character into '?', so texts that differ only in
        // such characters get the same tag.
        var raw = System.Text.Encoding.ASCII.GetBytes(value);
        // Bitwise CRC-16 with start value 0xFFFF and reflected polynomial 0xA001: each byte is
        // XORed into the low byte, then the value shifts right eight times, XORing the polynomial
        // whenever the bit shifted out was 1; there is no final XOR.
        ushort crc = 0xFFFF;
        foreach (byte b in raw)
        {
            crc ^= b;
            for (int i = 8; i != 0; i--)
            {
                if ((crc & 1) != 0)
                {
                    crc >>= 1;
                    crc ^= 0xA001;
                }
                else
                    crc >>= 1;
            }
        }
        // Lower-case hex without leading zeros, so a checksum of 0x0A5F yields "va5f" and tags
        // vary from 2 to 5 characters.
        return $"v{Convert.ToString(crc, 16)}";
    }

    public static string CellValue(DataRow row, string columnName)
    {
        // A missing column and a placeholder value both give an empty string instead of throwing.
        if (row.Table.Columns.Contains(columnName) && !IsStringEmpty(row[columnName]))
        {
            var val = row[columnName].ToString().Trim();
            // For DateTime columns only the first ten characters of the culture-formatted text are
            // kept, which is the date part for formats such as dd.MM.yyyy HH:mm:ss.
            if (row.Table.Columns[columnName].DataType == typeof(DateTime))
                val = val.Substring(0, 10);
            return val.Trim();
        }
        return string.Empty;
    }

    public static DataRow FindRow(DocumentEditOutcome outcome, DocumentSettingsOutcome settings, string link)
    {
        // Returns null without searching when the link is empty, the outcome has no tables or the
        // settings carry no aliases.
        if (!(!string.IsNullOrEmpty(link) && outcome.Data != null && outcome.Data.Tables.Count != 0 && settings?.ObjectAliases != null))
        {
            return null;
        }
        // Tables are searched in DataSet order, and the first matching row of the first table that
        // has one wins.
        foreach (DataTable item in outcome.Data.Tables)
        {
            var alias = settings.ObjectAliases.GetAliasByName(item.TableName);
            if (alias == null || string.IsNullOrEmpty(alias.KeyField))
            {
                continue; // ссылочный параметр с объектного сервера определяется только по идентификатору документа
            }
            // Builds a DataTable.Select expression KeyField=link, so key field ID and link 42 give
            // the filter ID=42.
            DataRow[] filter = item.Select(alias.KeyField + "=" + link);
            if (filter.Length != 0)
            {
                return filter[0];
            }
        }
        return null;
    }

    public static int GetULink31()
    {
        var random = new FastRandom();
        var myNumber = random.Next(0, 2137483647);
        random.Reinitialise(myNumber);
        return myNumber;
    }
    
    private static string[] SplitSV(string value)
    {
        // Null becomes empty, which splits into one empty element. Every "undefined," is dropped
        // first. Escaped commas are then parked as #COM#, bare commas become '~' separators and
        // the parked ones turn back into literal commas: a\,b,c gives "a,b" and "c".
        value = value ?? "";
        value = value.Replace("undefined,", "");
        string value1 = value.Replace("\\,", "#COM#");
        value1 = value1.Replace(",", "~");
        value1 = value1.Replace("#COM#", ",");
        return value1.Split('~');
    }

    public static SerializableStringDictionary StringDictionaryBySv(string paramNamesSv, string paramValuesSv)
    {
        var result = new SerializableStringDictionary { };
        if (IsStringEmpty(paramNamesSv))
            return result;
        // Names lose all spaces and split on plain commas, while values go through SplitSV and may
        // contain escaped commas; value j belongs to name j, and a missing value becomes empty.
        var paramNames = paramNamesSv.Replace(" ", "").Split(',');
        var paramValues = SplitSV(paramValuesSv);
        var formats = new[] { "dd.MM.yyyy", "yyyyMMdd", "dd.MM.yyyy h:mm:ss", "dd.MM.yyyy HH:mm:ss", "MM.yyyy", "dd.MM.yyyy HH:mm", "yyyy-MM-ddTHH:mm:ss", "yyyy-MM-dd" };
        for (var j = 0; j < paramNamesSv.Split(',').Length; j++)
        {
            var paramName = paramNames[j];
            // Double quotes become single quotes so both quoting styles are stripped the same way
            // further down.
            var paramValue = paramValues.Length < j + 1 ? string.Empty : paramValues[j].Replace('"', '\'').Trim();
            // Empty names are skipped, and for a repeated name the first occurrence keeps its
            // value.
            if (IsStringEmpty(paramName)) continue;
            if (result.Keys.Contains(paramName)) continue;
            // Conversion order is int, then a date in one of the listed formats with ru-RU
            // culture, then the literal null, then text; names "a,b,c" with values "5,'x',null"
            // give a=5 as int, b="x" and c=null.
            if (int.TryParse(paramValue, out int iVal))
            {
                result.Add(paramName, iVal);
            }
            else
            {
                if (DateTime.TryParseExact(paramValue, formats, new System.Globalization.CultureInfo("ru-RU"), System.Globalization.DateTimeStyles.None, out DateTime dtVal))
                    result.Add(paramName, dtVal);
                else if (Utils.IsStringsEqual(paramValue, "null"))
                    result.Add(paramName, null);
                else
                {
                    // Placeholders such as na become empty text, and one pair of enclosing single
                    // quotes is removed, so 'ab' yields ab while a lone ' is kept.
                    paramValue = IsStringEmpty(paramValue) ? string.Empty
                        : (paramValue.Length > 1 && paramValue.StartsWith("'") && paramValue.EndsWith("'")) ? paramValue.Substring(1, paramValue.Length - 2) : paramValue;
                    result.Add(paramName, paramValue);
                }
            }
        }
        return result;
    }

    /// <summary>
    /// Each pattern includes the "font-size: " prefix and the semicolon, so keywords cannot match
    /// inside one another (small is not found in x-small) and the replacement order does not
    /// matter; spacing other than exactly one space is left untouched.
    /// </summary>
    public static string FontSizeAdjust(string html)
    {
        // tinyMCE
        return html.Replace("font-size: xx-small;", "font-size: 10px;")
                .Replace("font-size: x-small;", "font-size: 12px;")
                .Replace("font-size: small;", "font-size: 16px;")
                .Replace("font-size: medium;", "font-size: 18px;")
                .Replace("font-size: large;", "font-size: 24px;")
                .Replace("font-size: x-large;", "font-size: 32px;")
                .Replace("font-size: xx-large;", "font-size: 48px;")
                ;
    }

    public static DataSource DataCa(DataSource currentDatasource, string clientId, string key, ISessionStorage sessionStorage)
    {
        // With no key the storage is not consulted. Otherwise an entry stored for this client
        // under key replaces the current source only when it is a DataSource; anything else, or
        // nothing, falls back to currentDatasource.
        if (string.IsNullOrEmpty(key))
            return currentDatasource;
        var ds = sessionStorage.Get(clientId, key) as DataSource;
        return ds ?? currentDatasource;
    }

    // ps: По-хорошему надо использовать System.Net.IPNetwork, но он появился в .NET 8, а мы пока на .net 6
    public static bool IsInRange(string ipAddress, string cidRmask)
    {
        var cidrParts = cidRmask.Split('/');
        var cidrIp = cidrParts[0];
        int cidrPrefix;
        // A missing or non-numeric prefix becomes 256; C# masks int shift counts to five bits, so
        // 32 - 256 = -224 shifts by 0, the mask is all ones and the addresses must match exactly.
        if (cidrParts.Length > 1 ? int.TryParse(cidrParts[1], out cidrPrefix) : false)
        {
            cidrPrefix = int.Parse(cidrParts[1]);
        }
        else
        {
            cidrPrefix = 256;
        }
        int cidrIpAddressInt = BitConverter.ToInt32(IPAddress.Parse(cidrIp).GetAddressBytes(), 0);
        int ipAddressInt = BitConverter.ToInt32(IPAddress.Parse(ipAddress).GetAddressBytes(), 0);
        // Prefix 0 is special-cased because a shift by 32 would also be masked to 0 and give all
        // ones instead of an empty mask. HostToNetworkOrder puts the mask in the same byte order
        // BitConverter read the address bytes in, so /24 keeps the first three bytes of both
        // addresses.
        int mask = cidrPrefix == 0 ? 0 : IPAddress.HostToNetworkOrder(-1 << (32 - cidrPrefix));
        return (cidrIpAddressInt & mask) == (ipAddressInt & mask);
    }

    /// <summary>
    /// Заменить символы для xml
    /// </summary>
    /// <param name="text">Набор букв</param>
    /// <returns>Заменить символы для xml</returns>
    public static string ReplaceCharsForXml(string text)
    {
        // & is replaced first so the ampersands of the entities added afterwards are not escaped
        // again; null or empty text is returned as is.
        if (!string.IsNullOrEmpty(text)) text = text.Replace("&", "&amp;").Replace("'", "&apos;").Replace("<", "&lt;").Replace(">", "&gt;").Replace("\"", "&quot;");
        return text;
    }

    public static void CopyValues<T>(T target, T source, bool replace = true)
    {
        // Properties come from the compile-time type T, so when T is a base type the properties
        // only a derived class declares are not copied.
        Type t = typeof(T);
        var properties = t.GetProperties().Where(prop => prop.CanRead && prop.CanWrite);
        foreach (var prop in properties)
        {
            var value = prop.GetValue(source, null);
            var targetValue = prop.GetValue(target, null);
			// A null source value never overwrites. With replace false only target properties that
			// are null are filled, and since boxed value types are never null, value-type
			// properties are copied only when replace is true.
			if (value != null && (
				replace ||
				targetValue == null))
				prop.SetValue(target, value, null);
        }
    }
}
