/*
 * Plain data holder with only settable properties and no logic; each value stays as assigned until
 * a caller changes it, and nothing here validates or relates them.
 */
using System.Collections.Generic;
using System.Web;

namespace Allabex.WebNext.Core.List
{
    public class CheckedOptions
    {
        public string allLinks { get; set; }
        public long recId { get; set; }
        public string assertEmpty { get; set; }
        public string clCode { get; set; }
        public string objField { get; set; }
        public bool useDocLink { get; set; }
        public string Link { get; set; }
        public bool useDocObject { get; set; }
        public string objectLink { get; set; }
        public string ObjCode { get; set; }
    }
}
