/*
 * Collects SQL condition fragments and joins them with the configured union keyword into one
 * string. The typed Add overload quotes the column name for the dialect, formats a fragment from
 * the filter type and the column's data type, and appends it only if it is not blank. Fragments
 * for unsupported combinations come back null and are dropped silently. String values are
 * upper-cased and have their quotes doubled, while numeric, date and Guid values are first checked
 * by parsing. Callers set the union with WithUnion, add fragments, and read the result with
 * ConvertToString.
 */
using System;
using System.Text;
using Allabex.DbClient;
using Allabex.DbClient.DataSchema;

namespace Allabex.WebNext.ListCache.SqlFilter
{
    public class SqlFilterStringBuilder
    {
        private readonly StringBuilder m_stringBuilder = new StringBuilder();

        /// <summary>
        /// This is read at each Add, so the union must be set before the second fragment is added.
        /// Changing it midway affects only later joins.
        /// </summary>
        private FilterUnion m_filterUnion;

        public SqlFilterStringBuilder WithUnion(FilterUnion union)
        {
            m_filterUnion = union;
            return this;
        }

        public void Add(DataSourceTypes dataSourceType, ColumnSchema column, FilterType type, string value)
        {
            var columnName = column.ColumnName;
            string sqlColumnName;

            switch (dataSourceType)
            {
                case DataSourceTypes.Oracle:
                    // On Oracle the column name is double-quoted and is not qualified by a table
                    // alias.
                    sqlColumnName = $"\"{columnName}\"";
                    break;

                case DataSourceTypes.Postgre:
                case DataSourceTypes.SQLite:
                    // For Postgre and SQLite the column is qualified with the alias t, so the
                    // surrounding query must name its source t.
                    sqlColumnName = $"t.{columnName}";
                    break;

                case DataSourceTypes.None:
                default:
                    // None or any unlisted source type throws before anything is appended.
                    throw new ArgumentException(dataSourceType.ToString());
            }

            var filterString = BuildFilter(dataSourceType, type, column, sqlColumnName, value);
            if (!string.IsNullOrWhiteSpace(filterString))
            {
                Add(filterString);
            }
        }

        public void Add(string filterString)
        {
            // The first fragment is appended bare and each later one is prefixed with the union.
            // For example, with AND, fragments a and b give "a AND b". The discard only drops the
            // builder that Append returns.
            _ = m_stringBuilder.Length == 0
                ? m_stringBuilder.Append(filterString)
                : m_stringBuilder.Append($" {m_filterUnion} {filterString}");
        }

        public string ConvertToString()
        {
            return m_stringBuilder.ToString();
        }

        private static string BuildFilter(DataSourceTypes dataSourceType, FilterType type, ColumnSchema column, string sqlColumnName, string value)
        {
            // The three check filters are handled first for any column type. They cast the column
            // to integer and compare it with 0, 1 or 2, with 2 also matching null.
            if (type is FilterType.CheckEmpty || type is FilterType.CheckNEmpty || type is FilterType.CheckIndeterminate)
            {
                return BuildCheckColumnFilter(sqlColumnName, type);
            }

            // The type tests run in this order and the first match wins. A column of any other
            // type yields null, so the filter is skipped.
            if (FilterUtils.IsStringColumnDataType(column))
            {
                return BuildStringColumnFilter(dataSourceType, sqlColumnName, type, value);
            }

            if (FilterUtils.IsNumericColumnDataType(column))
            {
                return BuildNumericColumnFilter(sqlColumnName, type, value);
            }

            if (FilterUtils.IsDateTimeColumnDataType(column))
            {
                return BuildDateTimeColumnFilter(dataSourceType, sqlColumnName, type, value);
            }

            if (FilterUtils.IsGuidColumnDataType(column))
            {
                return BuildGuidColumnFilter(dataSourceType, sqlColumnName, type, value);
            }

            return null;
        }

        private static string BuildCheckColumnFilter(string sqlColumnName, FilterType filterType)
        {
            return filterType switch
            {
                FilterType.CheckEmpty => $"(cast({sqlColumnName} as integer) = 0)",
                FilterType.CheckNEmpty => $"(cast({sqlColumnName} as integer) = 1)",
                FilterType.CheckIndeterminate => $"(cast({sqlColumnName} as integer) = 2 OR {sqlColumnName} is null)",
                _ => null
            };
        }

        private static string BuildStringColumnFilter(DataSourceTypes dataSourceType, string sqlColumnName, FilterType filterType, string filterValue)
        {
            // Holds the name of the upper-casing function for the dialect. Every pattern compares
            // the upper-cased column with a value that is also upper-cased below.
            string upper;
            switch (dataSourceType)
            {
                case DataSourceTypes.Oracle:
                    upper = "UPPER";
                    break;

                case DataSourceTypes.Postgre:
                case DataSourceTypes.SQLite:
                    upper = "toupper";
                    break;

                case DataSourceTypes.None:
                default:
                    throw new ArgumentException(dataSourceType.ToString());
            }

            // The value is upper-cased and then escaped. Single quotes are doubled and backslashes
            // are doubled, so O'Neil becomes O''NEIL inside the literal.
            filterValue = filterValue?.ToUpper();
            filterValue = filterValue?.Replace("'", "''").Replace(@"\", @"\\");

            // A null value with any type other than Empty or NEmpty turns into an Empty check.
            // This is also why the Like branches can call Replace without a null check.
            if ((filterType != FilterType.Empty && filterType != FilterType.NEmpty) && (filterValue is null))
            {
                filterType = FilterType.Empty;
            }

            return filterType switch
            {
                FilterType.Match => dataSourceType == DataSourceTypes.Oracle
                    ? $"{upper}({sqlColumnName}) ~* '{filterValue}'"
                    : $" ismatch(''||'{filterValue}'||'', {sqlColumnName})",
                FilterType.DoesNotMatch => dataSourceType == DataSourceTypes.Oracle
                    ? $"{upper}({sqlColumnName}) !~* '{filterValue}'"
                    : " not ismatch(''||'" + filterValue + "'||'', " + sqlColumnName + ")",
                FilterType.Contains => $"{upper}({sqlColumnName}) like '%{filterValue}%'",
                FilterType.DoesNotContains => $"({upper}({sqlColumnName}) not like '%{filterValue}%' OR {sqlColumnName} is null)",
                FilterType.DoesNotEndsWith => $"({upper}({sqlColumnName}) not like '%{filterValue}' OR {sqlColumnName} is null)",
                FilterType.EndsWith => $"{upper}({sqlColumnName}) like '%{filterValue}'",
                FilterType.StartsWith => $"{upper}({sqlColumnName}) like '{filterValue}%'",
                FilterType.DoesNotStartsWith => $"({upper}({sqlColumnName}) not like '{filterValue}%' OR {sqlColumnName} is null)",
                FilterType.Like => $"{upper}({sqlColumnName}) like '{filterValue.Replace("*", "%").Replace("?", "_")}'",
                FilterType.NotLike => $"({upper}({sqlColumnName}) not like '{filterValue.Replace("*", "%").Replace("?", "_")}' OR {sqlColumnName} is null)",
                FilterType.Equals => $"{upper}({sqlColumnName}) = '{filterValue}'",
                FilterType.NotEquals => $"{upper}({sqlColumnName}) <> '{filterValue}'",
                FilterType.Empty => $"({sqlColumnName} IS NULL OR {sqlColumnName} = '')",
                FilterType.NEmpty => $"({sqlColumnName} IS NOT NULL AND coalesce(trim({sqlColumnName}), '') != '')",
                _ => null
            };
        }

        private static string BuildDateTimeColumnFilter(DataSourceTypes dataSourceType, string sqlColumnName, FilterType filterType, string filterValue)
        {
            // Empty and NEmpty need no value and are returned before any parsing.
            if (filterType is FilterType.Empty)
            {
                return $"({sqlColumnName}) IS NULL";
            }

            if (filterType is FilterType.NEmpty)
            {
                return $"({sqlColumnName}) IS NOT NULL";
            }

            // DateTime.TryParse uses the current culture. Only the date part is kept, so the time
            // of day is ignored in every comparison.
            if (DateTime.TryParse(filterValue, out var dateTime))
            {
                var shortValue = dateTime.ToString("yyyy-MM-dd");
                string format;

                switch (dataSourceType)
                {
                    case DataSourceTypes.Oracle:
                        format = "date({0}) {1} to_date('{2}','yyyy-MM-dd')";
                        break;

                    case DataSourceTypes.Postgre:
                case DataSourceTypes.SQLite:
                        format = "date({0}) {1} date('{2}')";
                        break;

                    case DataSourceTypes.None:
                    default:
                        throw new ArgumentException(dataSourceType.ToString());
                }

                return filterType switch
                {
                    FilterType.Contains => string.Format(format, sqlColumnName, "=", shortValue),
                    FilterType.GreaterThan => string.Format(format, sqlColumnName, ">", shortValue),
                    FilterType.GreaterThanOrEqualTo => string.Format(format, sqlColumnName, ">=", shortValue),
                    FilterType.Equals => string.Format(format, sqlColumnName, "=", shortValue),
                    FilterType.NotEquals => $"({string.Format(format, sqlColumnName, "<>", shortValue)} OR {sqlColumnName} IS NULL)",
                    FilterType.LessThan => string.Format(format, sqlColumnName, "<", shortValue),
                    FilterType.LessThanOrEqualTo => string.Format(format, sqlColumnName, "<=", shortValue),
                    _ => null
                };
            }

            // Values that do not parse as a date fall back to a text match on the formatted
            // timestamp, whatever the filter type. A null value gives '%%'.
            return string.Format(" to_char({0},'DD.MM.YYYY HH24:MI:SS') {1} '%{2}%'", sqlColumnName, "like", filterValue?.Replace("'", "''"));
        }

        private static string BuildGuidColumnFilter(DataSourceTypes dataSourceType, string sqlColumnName, FilterType filterType, string filterValue)
        {
            if (filterType is FilterType.Empty)
            {
                return $"({sqlColumnName} IS NULL)";
            }

            if (filterType is FilterType.NEmpty)
            {
                return $"({sqlColumnName} IS NOT NULL)";
            }

            // Blank or non-Guid values produce no fragment. Because of this, Contains only ever
            // receives a complete Guid.
            if (string.IsNullOrEmpty(filterValue))
            {
                return null;
            }

            if (!Guid.TryParse(filterValue, out var guid))
            {
                return null;
            }

            switch (dataSourceType)
            {
                case DataSourceTypes.Oracle:
                    // The text the user typed is lower-cased and inserted; the parsed Guid is used
                    // only to validate it.
                    return filterType switch
                    {
                        FilterType.Contains => $"{sqlColumnName}::text like '%{filterValue.ToLower()}%'",
                        FilterType.Equals => $"{sqlColumnName}::text = '{filterValue.ToLower()}'",
                        FilterType.NotEquals => $"{sqlColumnName}::text <> '{filterValue.ToLower()}'",
                        _ => null
                    };

                case DataSourceTypes.Postgre:
                case DataSourceTypes.SQLite:
                    return filterType switch
                    {
                        FilterType.Contains => $"{sqlColumnName} like '%{filterValue.ToLower()}%'",
                        FilterType.Equals => $"{sqlColumnName} = '{filterValue.ToLower()}'",
                        FilterType.NotEquals => $"{sqlColumnName} != '{filterValue.ToLower()}'",
                        _ => null
                    };
            }

            // Any other source type yields no fragment here instead of throwing.
            return null;
        }

        private static string BuildNumericColumnFilter(string sqlColumnName, FilterType filterType, string filterValue)
        {
            if (filterType is FilterType.Empty)
            {
                // Empty treats zero and null alike, and NEmpty requires a non-zero, non-null
                // value.
                return $"({sqlColumnName}=0 OR {sqlColumnName} IS NULL)";
            }

            if (filterType is FilterType.NEmpty)
            {
                return $"({sqlColumnName}<>0 AND {sqlColumnName} IS NOT NULL)";
            }

            if (string.IsNullOrEmpty(filterValue))
            {
                return null;
            }

            // The dot is swapped for a comma before parsing and swapped back afterwards. For
            // example, 1.5 becomes 1,5 for the check and is written as 1.5 in the SQL.
            if (filterValue.IndexOf(".", StringComparison.Ordinal) > -1)
                filterValue = filterValue.Replace(".", ",");

            // The current-culture parse only validates the value; the number is inserted as text,
            // not as the parsed decimal.
            if (!decimal.TryParse(filterValue, out _))
            {
                return null;
            }

            filterValue = filterValue.Replace(',', '.');

            return filterType switch
            {
                FilterType.GreaterThan => sqlColumnName + " > " + filterValue,
                FilterType.GreaterThanOrEqualTo => sqlColumnName + " >= " + filterValue,
                FilterType.LessThan => sqlColumnName + " < " + filterValue,
                FilterType.LessThanOrEqualTo => sqlColumnName + " <= " + filterValue,
                FilterType.Equals => sqlColumnName + " = " + filterValue,
                FilterType.NotEquals => $"({sqlColumnName} <> {filterValue} OR {sqlColumnName} is null)",
                FilterType.Contains => sqlColumnName + "::text like '%" + filterValue + "%'",
                _ => null
            };
        }
    }
}
