/*
 * Helpers that classify CLR types and values and render them as T-SQL text. They cover default
 * values per type, integer and floating-point checks, literal formatting for values and dates,
 * culture-dependent decimal separators, and column type names. ToSqlValue dispatches on a value's
 * runtime type through IsFloat and IsInteger. GetSqlType maps a type plus a facet dictionary to a
 * column declaration.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using Allabex.Core.Utils;


namespace Allabex.Smev.Utils.Utils
{
    public static class TypeUtils
    {
        /// <summary>
        /// Cache of default values per value type, shared across threads and guarded by lock.
        /// DateTime is pre-seeded with DBNull.Value instead of its zero value.
        /// </summary>
        private static readonly Dictionary<Type, object> DefaultValueTypes = new Dictionary<Type, object> {
		    { typeof(DateTime), DBNull.Value}
	    };

        public static T GetDefaultValue<T> ()
        {
		    var value = GetDefaultValue (typeof(T));
		    // For DateTime the cached DBNull is not a T, so this overload returns default(T) while
		    // the non-generic one returns DBNull.
		    return value is T ? (T) value : default(T);
	    }

	    public static object GetDefaultValue (Type type)
        {
		    if (!type.IsValueType) {
			    return null;
		    }

		    lock (DefaultValueTypes) {
			    object value;
			    if (DefaultValueTypes.TryGetValue (type, out value)) {
				    return value;
			    }
			    // On a cache miss the zero value is created with Activator.CreateInstance and
			    // stored, so each type is instantiated once.
			    value = Activator.CreateInstance (type);
			    DefaultValueTypes[type] = value;
			    return value;
		    }
	    }

        /// <summary>
        /// Accepts either a Type, which is tested as a type, or any other object, which is tested
        /// by its runtime type. Null gives false.
        /// </summary>
        public static bool IsInteger (this object o)
        {
		    var type = o as Type;
		    return type == null ? 
                o is sbyte || o is byte || o is short || o is ushort || o is int || o is uint || o is long || o is ulong :
                type == typeof(sbyte) || type == typeof(byte) || type == typeof(short) || type == typeof(ushort) || type == typeof(int) || type == typeof(uint) || type == typeof(long) || type == typeof(ulong);
	    }

	    public static bool IsFloat (this object o)
        {
		    var type = o as Type;
		    return type == null ? 
                o is decimal || o is float || o is double : 
                type == typeof(decimal) || type == typeof(float) || type == typeof(double);
	    }

	    public static string ToSqlValue (this object o)
        {
		    return o == null ? "null" : ToSqlValue (o, o.GetType ());
	    }

	    /// <summary>
	    /// When the value's runtime type equals type, it is formatted by kind. Otherwise a default
	    /// literal for type is returned; for example, DBNull requested as string gives '' and as
	    /// int gives 0.
	    /// </summary>
	    public static string ToSqlValue (this object o, Type type)
        {
		    if (o == null)
			    return "null";

		    if (o.GetType ().Equals (type)) {
			    if (o is char || o is string || o is Guid)
				    return string.Format ("'{0}'", o.ToString ().Trim ().Replace ("'", ""));
			    if (o is DateTime)
				    return ToSqlValue ((DateTime)o, false);
			    if (o is bool)
				    return ((bool)o) ? "1" : "0";
			    if (IsFloat (o))
				    return o.ToString ().Replace (',', '.');
			    if (IsInteger (o))
				    return o.ToString ();
			    if (o is DBNull)
				    return "null";
			    throw new ArgumentException (string.Format ("Не удалось получить значение в SQL формате для типа {0}", o.GetType ()), "o");
		    }

            if (type.Equals(typeof(string)))
			    return "''";
            if (type.Equals(typeof(bool)) || IsInteger (type))
			    return "0";
            if (IsFloat(type))
			    return "0.0";
		    return "null";
	    }

        /// <summary>
        /// Only the date is emitted, as eight digits year-month-day, so the time of day is dropped.
        /// With doubleQuote the value is wrapped in two apostrophes on each side, which is the
        /// escaped form when nested inside another quoted literal.
        /// </summary>
        public static string ToSqlValue(this DateTime date, bool doubleQuote)
        {
		    var quotes = doubleQuote ? "''" : "'";
		    return string.Format ("convert(DATETIME,{1}{0}{1},121)", date.ToString ("yyyyMMdd"), quotes);
	    }
    
        /// <summary>
        /// Rewrites every comma or dot to the current culture's decimal separator; for example, 1,5
        /// becomes 1.5 under a dot culture. Other separators leave the string unchanged.
        /// </summary>
        public static string CorrectNumberFormat (this string number)
        {
            if (number.IsNullOrEmpty())
                return number;
            switch (CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator)
            {
                case ".":
                    return number.Replace(",", ".");
                case ",":
                    return number.Replace(".", ",");
            }
            return number;

        }
        public static string GetSqlType(this Type type, Dictionary<string, object> definition)
        {
            if (type.Equals(typeof(byte)))
            {
                return "tinyint";
            }
            if (type.Equals(typeof(short)))
            {
                return "smallint";
            }
            if (type.Equals(typeof(int)))
            {
                return "int";
            }
            if (type.Equals(typeof(decimal)))
            {
                // Both TotalDigits and FractionDigits must be present; if either is missing the
                // declaration falls back to decimal(17,2).
                if (definition.ContainsKey("TotalDigits") && definition.ContainsKey("FractionDigits"))
                {
                    return string.Format("decimal({0},{1})", definition["TotalDigits"], definition["FractionDigits"]);
                }
                return "decimal(17,2)";
            }

            if (type.Equals(typeof(string)))
            {
                // A missing MaxLength means 8000, and larger values are capped; for example, 10000
                // gives varchar(8000).
                var length = definition.ContainsKey("MaxLength") ? Convert.ToInt32(definition["MaxLength"]) : 8000;
                if (length > 8000)
                    length = 8000;
                return string.Format("varchar({0})", length);
            }
            if (type.Equals(typeof(DateTime)))
            {
                return "datetime";
            }
            if (type.Equals(typeof(bool)))
            {
                return "bit";
            }
            if (type.Equals(typeof(Guid)))
            {
                return "uniqueidentifier";
            }

            // Any other type, including long and double, throws.
            throw new ArgumentException(string.Format("Невозможно привести тип {0} к SQL типу", type), "type");
        }
    }
}
