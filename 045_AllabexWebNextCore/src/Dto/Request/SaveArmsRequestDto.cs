using System.Collections.Generic;

namespace Allabex.WebNext.Core.Dto.Request
{
    /// <summary>
    /// The ARM (workplace profile) to set for the users of the links.
    /// </summary>
    public class SaveArmsRequestDto
    {
        public string armLink { get; set; }

        public List<string> userLinks { get; set; }
    }
}
