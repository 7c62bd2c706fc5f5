/*
 * Reports the errors from applying a filter and the resulting row count.
 */
using System.Collections.Generic;

namespace Allabex.WebNext.Core.List
{
    public class DocumentListFilterResultDto
    {
        public List<string> errors;
        public int rowsCount;
    }
}
