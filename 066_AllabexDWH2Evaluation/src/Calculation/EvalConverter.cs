/*
 * Decides whether values and types used in expressions can be converted to one another, and
 * performs those conversions. CompareTypes checks compatibility from types alone against a fixed
 * table of allowed pairs. CastParameter converts an actual value in place, recursing into Nullable
 * and List element types. Character-scanning predicates classify raw strings as integers, dates or
 * decimal numbers. Further helpers give default values per CLR or database type, a SQL date-to-int
 * fragment, user-facing type names, and a mapping of integral types to double.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Allabex.DWH2.Dynamic.Core.Schema.Types.Client;
using Allabex.DWH2.Dynamic.Core.Schema.Types.DataBase;

namespace Allabex.DWH2.Evaluation.Calculation
{
    internal static class EvalConverter
    {
        /// <summary>
        /// Allowed source-to-target pairs, consulted by CompareTypes only after both types are
        /// unwrapped from List and Nullable. Identical types and an object target are accepted
        /// before the table is read, so it holds only differing pairs. Direction matters: int to
        /// double is listed, but double to int is a separate entry.
        /// </summary>
        private static readonly List<KeyValuePair<Type, Type>> ConvertTable = new List<KeyValuePair<Type, Type>> {
            new KeyValuePair<Type, Type>(typeof(int), typeof(double)),
            new KeyValuePair<Type, Type>(typeof(decimal), typeof(double)),
            new KeyValuePair<Type, Type>(typeof(decimal), typeof(int)),
            new KeyValuePair<Type, Type>(typeof(double), typeof(int)),
            new KeyValuePair<Type, Type>(typeof(double), typeof(decimal)),
            new KeyValuePair<Type, Type>(typeof(double), typeof(object)),
            new KeyValuePair<Type, Type>(typeof(string), typeof(object)),
            new KeyValuePair<Type, Type>(typeof(bool), typeof(object)),
            new KeyValuePair<Type, Type>(typeof(bool), typeof(bool?)),
            new KeyValuePair<Type, Type>(typeof(bool), typeof(int)),	
        };

        /// <summary>
        /// Converts value in place to type and returns whether that worked. When it returns false,
        /// value keeps its original object.
        /// </summary>
        internal static bool CastParameter(ref object value, Type type)
        {
            // An exact runtime type match or an object target needs no conversion. A null value
            // aimed at any other type goes on to the checks below.
            if ((value != null && value.GetType() == type) || type == typeof(object))
                return true;

            if (type.IsGenericType)
            {
                if (type.GetGenericTypeDefinition() == typeof(Nullable<>))
                {
                    // Null is accepted for any Nullable; otherwise the value is cast to the
                    // underlying type, so a double for int? becomes an int. If the inner cast
                    // fails, control continues to the remaining checks.
                    if (value == null || CastParameter(ref value, type.GetGenericArguments().Single()))
                       return true; 
                }

                // Each element of any IList is cast to T and copied into a new List<T>. The first
                // element that cannot be cast ends the method with false.
                if (type.GetGenericTypeDefinition() == typeof(List<>))
                {
                    var list = value as IList;
                    if (list == null) return false;

                    var genericType = type.GetGenericArguments().Single();
                    var newList = (IList)Activator.CreateInstance(type);
                    for (int i = 0; i < list.Count; i++)
                    {
                        var val = list[i];
                        if (CastParameter(ref val, genericType))
                            newList.Add(val);
                        else return false;
                    }
                    // The caller's value is replaced only after every element has converted.
                    value = newList;
                    return true;
                }
            }


            // Null or DBNull takes the default for the target type via GetDefaultValue, e.g. 0 for
            // int and false for bool.
            if (value == null || value is DBNull)
            {
                value = GetDefaultValue(type);
                return true;
            }

            if (type == typeof (int))
            {
                if (value is double)
                {
                    // Convert.ToInt32 rounds to the nearest integer with ties to even, so 2.5
                    // gives 2 and 3.5 gives 4. Values outside int range throw OverflowException.
                    value = Convert.ToInt32(value);
                    return true;
                }

                if (value is decimal)
                {
                    value = Convert.ToInt32(value);
                    return true;
                }

                if (value is bool)
                {
                    // true maps to 1 and false to 0.
                    value = ((bool) value) ? 1 : 0;
                    return true;
                }
            }

            if (type == typeof (double))
            {
                if (value is int)
                {
                    value = Convert.ToDouble(value);
                    return true;
                }

                if (value is decimal)
                {
                    value = Convert.ToDouble(value);
                    return true;
                }
            }

            if (type == typeof (decimal))
            {
                if (value is double)
                {
                    // Doubles beyond decimal's range, and NaN, throw OverflowException from
                    // Convert.ToDecimal.
                    value = Convert.ToDecimal(value);
                    return true;
                }
            }
            // Any other pair fails.
            return false;
        }


        /// <summary>
        /// Checks from types alone whether from may be used where to is expected. With listable
        /// set, List&lt;T&gt; on either side is reduced to T. For example, List&lt;int&gt; against
        /// double reduces to int against double, which the table allows.
        /// </summary>
        internal static bool CompareTypes(Type from, Type to, bool listable = false)
        {
            if (from == to || to == typeof (object))
                return true;

            if (listable)
            {
                if (to.IsGenericType && to.GetGenericTypeDefinition() == typeof (List<>))
                    to = to.GetGenericArguments().Single();

                if (@from.IsGenericType && @from.GetGenericTypeDefinition() == typeof (List<>))
                    @from = @from.GetGenericArguments().Single();
            }

            if (to.IsGenericType && to.GetGenericTypeDefinition() == typeof (Nullable<>))
                to = to.GetGenericArguments().Single();

            if (@from.IsGenericType && @from.GetGenericTypeDefinition() == typeof (Nullable<>))
                @from = @from.GetGenericArguments().Single();

            // This is rechecked after unwrapping, so int? against int now matches.
            if (from == to || to == typeof (object))
                return true;

            // Otherwise only a listed pair passes; string to int is absent, so it gives false.
            return (ConvertTable.Any(x => x.Key == from && x.Value == to));
        }

        /// <summary>
        /// Accepts a trimmed string of Char.IsNumber characters with an optional leading minus, so
        /// "-42" passes and "4-2" fails. Null or empty gives false. Char.IsNumber also accepts
        /// digits from other scripts.
        /// </summary>
        internal static bool IsInteger(string checkString)
        {
            if (string.IsNullOrEmpty(checkString)) return false;
            checkString = checkString.Trim();
            bool success = true;
            int i = 0;
            foreach (char c in checkString)
            {
                if (!Char.IsNumber(c))
                {
                    if (c != '-' || i != 0)
                    {
                        success = false;
                        break;
                    }
                }
                i++;
            }
            return success;
        }

        /// <summary>
        /// Checks only the dd.MM.yyyy shape: exactly ten characters after trimming, with dots
        /// allowed only at positions 2 and 5 and digits everywhere else. Digits are also accepted
        /// at those two positions. Day and month values are not range-checked.
        /// </summary>
        internal static bool IsDate(string checkString)
        {
            if (string.IsNullOrEmpty(checkString)) return false;
            checkString = checkString.Trim();

            if (checkString.Length != 10) return false;

            for (int i = 0; i < checkString.Length; i++)
            {
                char c = checkString[i];
                if (!Char.IsDigit(c))
                {
                    if ((c == '.') && ((i == 2) || (i == 5)))
                        continue;

                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Like IsInteger, but '.' may appear anywhere, at most once. So "-3.14" passes and "1.2.3"
        /// fails. A comma separator is rejected.
        /// </summary>
        internal static bool IsDouble(string checkString)
        {
            if (string.IsNullOrEmpty(checkString)) return false;
            checkString = checkString.Trim();
            bool success = true;
            int pointCount = 0;
            int i = 0;
            foreach (char c in checkString)
            {
                if (!Char.IsNumber(c))
                {
                    if (c == '.')
                        pointCount++;
                    else if (c != '-' || i != 0)
                    {
                        success = false;
                        break;
                    }
                }
                i++;
            }
            if (success && pointCount <= 1)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Builds a SQL Server expression that turns input into an int via convert style 112
        /// (yyyymmdd). If its first four characters are digits, input is converted to datetime with
        /// default parsing; otherwise style 105 (dd-mm-yyyy) is used. The input text is inserted
        /// verbatim in all three places.
        /// </summary>
        internal static string SqlDatetimeToInt(string input)
        {
            return string.Format("(case when substring({0},1,4) LIKE '[0-9][0-9][0-9][0-9]' then convert(int,convert(varchar(8),convert(datetime,{0}),112)) else convert(int, convert(varchar(8), convert(datetime, {0}, 105), 112)) end)", input);
        }

        /// <summary>
        /// Matches on the upper-cased simple type name. Any type not listed, including string and
        /// Nullable&lt;T&gt; (whose Name is Nullable`1), gets string.Empty.
        /// </summary>
        internal static object GetDefaultValue(Type type)
        {
            switch (type.Name.ToUpper(CultureInfo.CurrentCulture))
            {
                case "INT32":
                    return 0;
                case "DOUBLE":
                    return Convert.ToDouble(0);
                case "DECIMAL":
                    return new decimal(0);
                case "BOOLEAN":
                    return false;
                case "DATETIME":
                    return new DateTime();
            }
            return string.Empty;
        }


        /// <summary>
        /// Gives defaults per database column type. Integral and bit types give 0, decimal gives
        /// 0m, Date a fixed integer, and SmallDateTime a quoted date string. Any other type gives
        /// the empty SQL literal ''.
        /// </summary>
        internal static object GetDefaultSqlValue(DbTypes type)
        {
            switch (type)
            {
                case DbTypes.Int:
                case DbTypes.Bit:
                case DbTypes.BigInt:
                    return 0;
                case DbTypes.Decimal:
                    return new decimal(0);
                case DbTypes.Date:
                    return 17540101;
                case DbTypes.SmallDateTime:
                    var dbDateZero = new DateTime(1900, 1, 1);
                    // The literal quotes in the format wrap the date in SQL quotes, e.g.
                    // '01.01.1900'.
                    return dbDateZero.ToString("\\'dd.MM.yyyy\\'", CultureInfo.InvariantCulture);
            }
            return "''";
        }


        /// <summary>
        /// List&lt;T&gt; recurses on T, so a nested list repeats the collection wrapper around the
        /// element's name. The three numeric CLR types share one name, and any unlisted type gets
        /// the fallback name.
        /// </summary>
        internal static string UserTypeString(Type type)
        {
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
                return string.Format("Множество<{0}>", UserTypeString(type.GetGenericArguments()[0]));
            switch (type.Name.ToUpper(CultureInfo.CurrentCulture))
            {
                case "DOUBLE":
                case "INT32":
                case "DECIMAL":
                    return "Числовой";
                case "STRING":
                    return "Строка";
                case "DATETIME":
                    return "Дата";
                case "BOOLEAN":
                    return "Логический";
            }
            return "Неизвестный тип";
        }

        /// <summary>
        /// A null type becomes typeof(void). Any other type besides Int32 and Decimal passes
        /// through unchanged, including Nullable&lt;int&gt;.
        /// </summary>
        internal static Type ResolveType(Type type)
        {
            if (type == null) return typeof(void);
            switch (type.Name.ToUpper(CultureInfo.CurrentCulture))
            {
                // целочисленные (~Number) понимаем как числовые с плавающей запятой
                case "INT32":
                case "DECIMAL":
                    return typeof(double);
            }
            return type;
        }
    }
}
