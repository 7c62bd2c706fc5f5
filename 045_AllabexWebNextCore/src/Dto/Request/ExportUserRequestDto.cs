using System.Collections.Generic;

namespace Allabex.WebNext.Core.Dto.Request
{
    /// <summary>
    /// An export of users: their links, the mode of the export and its code.
    /// </summary>
    public class ExportUserRequestDto
    {
        public List<string> links { get; set; }

        public int mode { get; set; }

        public string code { get; set; }
    }
}
