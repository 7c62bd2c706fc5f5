/*
 * Converts document-list filter DTOs into SQL filter objects, keeping input order. A filter whose
 * operator does not parse as a FilterType is dropped. A Union filter also gets a join mode and one
 * level of child filters converted the same way.
 */
using Allabex.WebNext.Core.List;
using System;
using System.Collections.Generic;
using Allabex.WebNext.ListCache.SqlFilter;

namespace Allabex.WebNext.Core.Models.List
{
    /// <summary>
    /// Вспомогательные методы для фильтров списка документов
    /// </summary>
    public static class FilterBuilderHelper
    {
        /// <summary>
        /// Конвертирует фильтры из DocumentListFilterDto в DocumentListSqlFilter
        /// </summary>
        /// <param name="filtersDto">Массив фильтров документного списка</param>
        /// <returns>Массив фильтров Sql</returns>
        public static DocumentListSqlFilter[] ConvertFilters(
            DocumentListFilterDto[] filtersDto)
        {
            var docListFilters = new List<DocumentListSqlFilter>();
            foreach (var filter in filtersDto)
            {
                // Parsing ignores case; Enum.TryParse also accepts numeric strings, even values
                // with no named member.
                var isFilterType = Enum.TryParse(filter.@operator, true, out FilterType type);
                if (!isFilterType)
                    continue;

                var doclistFilter = new DocumentListSqlFilter
                {
                    Value = filter.value,
                    Property = filter.property,
                    Type = type
                };

                if (type == FilterType.Union)
                {
                    var subFilters = filter.subFilters;
                    // An unrecognised or null join mode becomes AND.
                    doclistFilter.SubFiltersUnion = SafeParseFilterUnion(filter.subFiltersUnion);

                    // The continue skips the Add below, so a Union filter with null subFilters is
                    // left out of the result altogether.
                    if (subFilters == null)
                        continue;

                    //Подфильтры
                    foreach (var subFilter in subFilters)
                    {
                        // Child filters with an unparseable operator are skipped, and only their
                        // value, type and property are copied, so any deeper nesting is not
                        // converted.
                        var isFilterType2 = Enum.TryParse(subFilter.@operator, true, out FilterType type2);
                        if (!isFilterType2)
                            continue;

                        var doclistFilter2 =
                            new DocumentListSqlFilter
                            {
                                Value = subFilter.value,
                                Type = type2,
                                Property = subFilter.property
                            };
                        doclistFilter.SubFilters.Add(doclistFilter2);
                    }
                }

                docListFilters.Add(doclistFilter);
            }
            return docListFilters.ToArray();
        }

        private static FilterUnion SafeParseFilterUnion(string union)
        {
            var isUnion = Enum.TryParse(union, true, out FilterUnion filterUnion);
            if (!isUnion)
                filterUnion = FilterUnion.AND;

            return filterUnion;
        }
    }
}
