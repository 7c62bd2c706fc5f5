using System.Collections.Generic;

namespace Allabex.WebNext.Core.Dto.Request
{
    /// <summary>
    /// Request that names records of an object: the object's code, the records' links and values
    /// chosen with them.
    /// </summary>
    public class ObjCodeLinkValuesRequestDto
    {
        public string objCode { get; set; }

        public List<string> links { get; set; }

        /// <summary>
        /// The records chosen, a row of values each (e.g. a route's name and its link).
        /// </summary>
        public List<string[]> values { get; set; }
    }
}
