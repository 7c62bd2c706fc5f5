/*
 * Extends the tree request with what a tree printout uses: template name arguments, value rows as
 * string arrays, links, an object dictionary, a title and the navigation nodes.
 */
using System.Collections.Generic;
using Allabex.Core.Collections;
using Allabex.Core.DomainObjects.Nodes;
using Allabex.Core.WebNext.Dto.Request;
using Allabex.Reports.DomainObjects;

namespace Allabex.WebNext.Reports.Dto
{
    public class PrintTreeRequestDto : TreeRequestDto
    {
        public ShablonNameArgs reportTemplateArgs { get; set; }
        public List<string[]> values { get; set; }
        public List<string> links { get; set; }
        public SerializableStringDictionary objDictionary { get; set; }
        public string title { get; set; }
        public List<NavigationItem> nodes { get; set; }
    }
}
