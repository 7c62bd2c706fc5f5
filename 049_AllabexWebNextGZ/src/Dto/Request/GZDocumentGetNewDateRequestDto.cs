/*
 * Request body with object parameters, an optional date, an integer day value and two integer
 * flags, flag and flag2.
 */
#nullable enable
using Allabex.Core.Collections;
using System;

namespace Allabex.WebNext.GZ.Dto.Request
{
    public class GZDocumentGetNewDateRequestDto
    {
        public SerializableStringDictionary? objectParameters { get; set; }
        public DateTime? date { get; set; }
        public int day { get; set; }
        public int flag { get; set; }
        public int flag2 { get; set; }
    }
}
