/*
 * Request body with object parameters, two optional dates, date1 and date2, and an integer flag.
 */
#nullable enable
using Allabex.Core.Collections;
using System;

namespace Allabex.WebNext.GZ.Dto.Request
{
    public class GZDocumentGetDaysWithoutWKNDRequestDto
    {
        public SerializableStringDictionary? objectParameters { get; set; }
        public DateTime? date1 { get; set; }
        public DateTime? date2 { get; set; }
        public int flag { get; set; }
    }
}
