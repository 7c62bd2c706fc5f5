/*
 * Request that carries several object links together with the object, mode and button codes for a
 * single print call.
 */
using System.Collections.Generic;

namespace Allabex.WebNext.Reports.Dto
{
    public class PrintMultiDocRequestDto
    {
        public List<string> links { get; set; }
        public string modeCodeOver { get; set; }
        public string objCode { get; set; }
        public string btCode { get; set; }
    }
}
