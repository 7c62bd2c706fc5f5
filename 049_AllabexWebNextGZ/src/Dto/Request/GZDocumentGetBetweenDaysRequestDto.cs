/*
 * Request body with object parameters, an optional date, an integer day value and an integer flag.
 */
#nullable enable
using Allabex.Core.Collections;
using System;

namespace Allabex.WebNext.GZ.Dto.Request
{
    public class GZDocumentGetBetweenDaysRequestDto
    {
        public SerializableStringDictionary? objectParameters { get; set; }
        public DateTime? date { get; set; }
        public int day { get; set; }
        public int flag { get; set; }
    }
}
