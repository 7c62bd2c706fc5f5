/*
 * Holds one filter condition, and nests further conditions through subFilters, which are joined by
 * subFiltersUnion.
 */
using System.Collections.Generic;

namespace Allabex.WebNext.Core.List
{
    public class DocumentListFilterDto
    {
        public string property;
        public string @operator;
        public string value;
        public List<DocumentListFilterDto> subFilters;
        public string subFiltersUnion;
    }
}
