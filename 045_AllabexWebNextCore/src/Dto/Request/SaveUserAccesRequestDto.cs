using System.Collections.Generic;

namespace Allabex.WebNext.Core.Dto.Request
{
    /// <summary>
    /// A user's access to save: the objects' pairs of link and access value, and the user (or group).
    /// </summary>
    public class SaveUserAccesRequestDto
    {
        public List<int[]> data { get; set; }

        public int uid { get; set; }
    }
}
