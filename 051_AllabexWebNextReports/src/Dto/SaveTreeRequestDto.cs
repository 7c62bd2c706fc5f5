/*
 * Tree save request: optional report, tree variant and target links, plus the navigation nodes
 * keyed by string.
 */
using System.Collections.Generic;
using Allabex.Core.DomainObjects.Nodes;

namespace Allabex.WebNext.Reports.Dto
{
    public class SaveTreeRequestDto
    {
        public int? linkReport { get; set; }
        public int? linkTreeVariant { get; set; }
        public int? linkForSave { get; set; }
        public Dictionary<string, NavigationItem> nodes { get; set; }
    }
}
