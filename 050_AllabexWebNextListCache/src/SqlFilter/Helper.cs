/*
 * Supplies data-type tests on a column's DataType2 and turns an array of list filters into a
 * single SQL condition string. BuildSqlFilterString looks up each filter's Property in the column
 * dictionary and skips filters with no matching column. A MultipleFilter becomes a parenthesized
 * group of its sub-filters, all applied to the parent's column, and every other filter type goes
 * straight to SqlFilterStringBuilder. The type tests decide which formatting
 * SqlFilterStringBuilder uses for a value.
 */
using Allabex.DbClient;
using Allabex.DbClient.DataSchema;
using Allabex.Utilities;

namespace Allabex.WebNext.ListCache.SqlFilter
{
    /// <summary>
    /// Вспомогательный класс для работы с фильтрами.
    /// </summary>
    public static class FilterUtils
    {
        /// <summary>
        /// Принадлежит ли столбец к числовому типу данных?
        /// </summary>
        /// <param name="column">Столбец</param>
        /// <returns>Результат проверки</returns>
        public static bool IsNumericColumnDataType(ColumnSchema column)
        {
            // Only these five CLR types count as numeric. A null DataType2 or any other type gives
            // false.
            return column.DataType2 is { } type
                && (type == typeof(short)
                || type == typeof(int)
                || type == typeof(long)
                || type == typeof(byte)
                || type == typeof(decimal));
        }

        /// <summary>
        /// Принадлежит ли столбец к строковому типу данных?
        /// </summary>
        /// <param name="column">Столбец</param>
        /// <returns>Результат проверки</returns>
        public static bool IsStringColumnDataType(ColumnSchema column)
        {
            // A null DataType2 gives false, because it is not equal to typeof(string).
            return column.DataType2 == typeof(string);
        }

        /// <summary>
        /// Принадлежит ли столбец к типу данных Дата-Время?
        /// </summary>
        /// <param name="column">Столбец</param>
        /// <returns>Результат проверки</returns>
        public static bool IsDateTimeColumnDataType(ColumnSchema column)
        {
            return column.DataType2 is { } type && type == typeof(System.DateTime);
        }

        /// <summary>
        /// Принадлежит ли столбец к типу данных Guid?
        /// </summary>
        /// <param name="column">Столбец</param>
        /// <returns>Результат проверки</returns>
        public static bool IsGuidColumnDataType(ColumnSchema column)
        {
            return column.DataType2 is { } type && type == typeof(System.Guid);
        }
    }

    public static class SqlFilterBuilder
    {
        public static string BuildSqlFilterString(
            DataSourceTypes dataSourceType,
            DocumentListSqlFilter[] filters,
            FilterUnion union,
            System.Collections.Generic.Dictionary<string, ColumnSchema> columns)
        {
            // A null or empty array yields an empty string, meaning no condition.
            if (filters.IsNullOrEmpty() || filters.Length == 0)
            {
                return string.Empty;
            }

            var filterUnion = SafeParseFilterUnion(union);
            var sqlFilterBuilder = new SqlFilterStringBuilder().WithUnion(filterUnion);
            foreach (var filter in filters)
            {
                // Dictionary lookup is by exact key under the dictionary's comparer. A null
                // Property would make ContainsKey throw.
                var column = columns.ContainsKey(filter.Property) ? columns[filter.Property] : null;
                if (column == null)
                {
                    continue;
                }

                var value = filter.Value;

                if (filter.Type == FilterType.MultipleFilter)
                {
                    var filterSubFilters = filter.SubFilters;
                    var filterSubFiltersUnion = SafeParseFilterUnion(filter.SubFiltersUnion);

                    if (filterSubFilters == null)
                    {
                        continue;
                    }

                    // The sub-filters' own Property values are not used; every sub-filter tests
                    // the parent's column. For example, on Oracle, Contains "A" OR Contains "B" on
                    // Name gives (UPPER("Name") like '%A%' OR UPPER("Name") like '%B%').
                    var subFilters = BuildSubFilters(dataSourceType, column, filterSubFilters, filterSubFiltersUnion);
                    // A group in which every sub-filter produced nothing is dropped rather than
                    // added as an empty "()".
                    if (string.IsNullOrWhiteSpace(subFilters))
                    {
                        continue;
                    }

                    sqlFilterBuilder.Add($"({subFilters})");
                }
                else
                {
                    sqlFilterBuilder.Add(dataSourceType, column, filter.Type, value);
                }
            }

            // This is empty when every filter was skipped.
            return sqlFilterBuilder.ConvertToString();
        }

        private static string BuildSubFilters(
            DataSourceTypes dataSourceType,
            ColumnSchema column,
            System.Collections.Generic.List<DocumentListSqlFilter> filters,
            FilterUnion filterUnion)
        {
            var sqlFilterBuilder = new SqlFilterStringBuilder().WithUnion(filterUnion);
            foreach (var filter in filters)
            {
                sqlFilterBuilder.Add(dataSourceType, column, filter.Type, filter.Value);
            }

            return sqlFilterBuilder.ConvertToString();
        }

        private static FilterUnion SafeParseFilterUnion(FilterUnion union)
        {
            // When the utility extension reports the union as empty, AND is used for joining.
            if (union.IsNullOrEmpty())
            {
                union = FilterUnion.AND;
            }

            return union;
        }
    }
}
