/*
 * Pairs an HTML result with the list of checked identifiers.
 */
using Allabex.Core.DomainObjects;
using System.Collections.Generic;

namespace Allabex.WebNext.Core.List
{
    public class ListCheckResult
    {
        public HtmlResult HtmlResult { get; set; }
        public List<string> Checked { get; set; }
    }
}
